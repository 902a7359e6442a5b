/*
 * Tower selection view with the same open and close behaviour as the spell selection view: Open
 * plays the campaign menu's chain drop-down, and close always returns to the campaign map view.
 * The play button is bound once in Awake, while close is rebound on every enable after its old
 * listeners are cleared.
 */
using Facebook.Unity;
using Parse;
using UnityEngine;
using UnityEngine.UI;

public class SelectTowersView : GenericViews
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
		playButton.onClick.AddListener(()=>GoToSelectSpellsView());
		playButton.onClick.AddListener(()=>Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons)); 

		
		base.Awake();
	}
	
	protected override void OnEnable()
	{
		
		if (closeButton != null) {
			// Without this clear, each re-enable would add another back handler and sound.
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

	void GoToSelectSpellsView()
	{
		
	}
}
