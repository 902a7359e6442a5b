/*
 * Serves as the main menu screen: its buttons open the game mode, account and options views
 * through the main menu window controller, and each of those routes first swaps the top panel to
 * the classic background. OnEnable restores the main-menu background and shows the account-link
 * button only when the network singleton reports internet. The link button opens a confirmation
 * panel whose confirm button hides it and asks the account view to link Facebook. Open hides the
 * standard view prefab and plays the drop-down animation before the base class opens the view.
 */
using UnityEngine;
using UnityEngine.UI;
using Net;

public class MainMenuView : GenericViews {

	public Button playButton;
	public Button loreButton;
	public Button optionButton;
	public Button confirmLinkButton;
	public Button closeConfirmLinkButton;
	public Button linkAccountButton;
	public GameObject leftChainPosition;
	public GameObject rightChainPosition;
	public GameObject leftChainForMainMenu;
	public GameObject rightChainForMainMenu;
	public GameObject notificationPanelForLinkingUser;
	public Sprite topPanelBackgroundClasic;
	public Sprite topPanelBackgroundForMainMenu;
	public Image topPanelBackground;
	[SerializeField]
	private AccountView accountScript;

	/// <summary>
	/// Opens the main window.
	/// </summary>
	public override void Open()
	{
		if (standardViewPrefab != null)
		{
			standardViewPrefab.SetActive(false);
		}

		GUIManager.MainMenuWindowViewController.PlayMainMenuDropDownAnination();

		base.Open();
	}
	
	protected override void Awake()
	{
		playButton.onClick.AddListener(GoToPlayView);
		// The lore button is routed to the account view.
		loreButton.onClick.AddListener(GoToAccountView);
		optionButton.onClick.AddListener(GoOptionsView);
		// The panel is hidden before linking starts, so it is gone whatever the link call does.
		confirmLinkButton.onClick.AddListener (()=>{
			notificationPanelForLinkingUser.SetActive(false); accountScript.LinkFacebook();});
		linkAccountButton.onClick.AddListener (ActivateNotificationToConfrimLinking);
		closeConfirmLinkButton.onClick.AddListener (DeactivateNotificationToConfrimLinking);
		// These sound listeners are added after the navigation ones, so each click switches the
		// view first and then plays the sound.
		playButton.onClick.AddListener(()=>{Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);});
		loreButton.onClick.AddListener(()=>{Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);});
		optionButton.onClick.AddListener(()=>{Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);});
		base.Awake ();
	}

	public void ActivateNotificationToConfrimLinking(){
		notificationPanelForLinkingUser.SetActive (true);
	}

	public void DeactivateNotificationToConfrimLinking(){
		notificationPanelForLinkingUser.SetActive (false);
	}

	protected void ChangeTopBackground(bool IsMainMenu) {
		if (IsMainMenu) {
			topPanelBackground.sprite = topPanelBackgroundForMainMenu;
		} else {
			topPanelBackground.sprite = topPanelBackgroundClasic;
		}
	}


	protected override void OnEnable()
	{
		// Internet state is checked only on enable, so the button keeps this visibility until the
		// view is enabled again.
		if (!Singleton<Net.Net>.Instance.HasInternet) {
			linkAccountButton.gameObject.SetActive (false);
		}else {
			linkAccountButton.gameObject.SetActive (true);
		}

		// Undoes the classic background set by the navigation methods when the menu was left.
		ChangeTopBackground (true);
		base.OnEnable ();
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
	}
	
	/// <summary>
	/// Raises the go to account view event.
	/// </summary>
	private void GoToAccountView()
	{
		ChangeTopBackground (false);
		GUIManager.MainMenuWindowViewController.Open((int)MainMenuViewsEnum.AccountView);
	}
	
	/// <summary>
	/// Raises the go to singleplayer view event.
	/// </summary>
	private void GoToPlayView()
	{
		ChangeTopBackground (false);
		GUIManager.MainMenuWindowViewController.Open((int)MainMenuViewsEnum.GameModeView);
	}
	
	/// <summary>
	/// Raises the go to options view event.
	/// </summary>
	private void GoOptionsView()
	{
		ChangeTopBackground (false);
		GUIManager.MainMenuWindowViewController.Open((int)MainMenuViewsEnum.OptionView);
	}
}
