/*
 * Spell selection view: Open plays the campaign menu's chain drop-down, and each enable rebinds
 * the close button. Closing hides the standard view prefab and always returns to the campaign map
 * view, whatever the game mode.
 */
using Facebook.Unity;
using Parse;
using UnityEngine;
using UnityEngine.UI;

public class SelectSpellsView : GenericViews
{
	public Button playButton;
	
	
	public override void Open()
	{
        GUIManager.CampaignMenuWindowViewController.ActivateChains(true);
        GUIManager.CampaignMenuWindowViewController.PlayDropDownAnimation();

        base.Open();
	}
	

	protected override void Awake()
	{
		base.Awake();
	}
	
	protected override void OnEnable()
	{
		
		if (closeButton != null) {
			// Cleared before rebinding so repeated enables don't stack handlers.
			closeButton.onClick.RemoveAllListeners();
			
			closeButton.onClick.AddListener(()=>ToBackButtonPressed());
			closeButton.onClick.AddListener(()=> Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons));
		}
		
		base.OnEnable();
	}
	
	protected override void OnDisable()
	{
		
		base.OnDisable ();
	}

	void ToBackButtonPressed()
	{

		standardViewPrefab.SetActive (false);
		GUIManager.CampaignMenuWindowViewController.Open ((int)CampaignViewsEnum.MapView);
        
    }
	
}
