/*
 * Shop view. On open it hides the standard view prefab, plays the campaign menu's chain drop-down
 * and shows the shop panel with the win panel hidden. Its share and invite buttons reach the
 * Facebook controller only after an internet check, and show a no-internet notification when
 * offline. Closing resets the menu toggle and returns to the campaign or horde map by game mode;
 * in any other mode it opens no view.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopView : GenericViews
{
	public Button shareThisGameButton;

	public Button inviteAFriendButton;
	public GameObject ShopViewPanel;
	public GameObject WinPanelView;

	public RavensWin RavensWins;
	public GameObject chainPrefab;
	public GameObject leftChainPosition;
	public GameObject rightChainPosition;

	public int exchangeRate = 5;
	public Text medalionsText;
	[SerializeField] int currentMedalions;
	[SerializeField] int ravensToExchange;	
	
	public override void Open()
	{
		if (standardViewPrefab != null)
		{
			standardViewPrefab.SetActive (false);
		}

        GUIManager.CampaignMenuWindowViewController.ActivateChains(true);
        GUIManager.CampaignMenuWindowViewController.PlayDropDownAnimation();

        base.Open();

		// Each open resets to the shop panel, whatever panel was showing last time.
		ShopViewPanel.gameObject.SetActive(true);
		WinPanelView.gameObject.SetActive(false);
	}
	

	protected override void Awake()
	{

		// Bound once in Awake and never cleared in this class, unlike the close button, which is
		// rebound on every enable.
		shareThisGameButton.onClick.AddListener(()=>FacebookShareGame());
		inviteAFriendButton.onClick.AddListener(()=>FacebookAppRequest());
		
		shareThisGameButton.onClick.AddListener(()=>Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.ButtonExit)); 
		inviteAFriendButton.onClick.AddListener(()=>Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.ButtonExit)); 
		
		base.Awake();
	}
	
	protected override void OnEnable()
	{
		
		if (closeButton != null) {
			closeButton.onClick.RemoveAllListeners();
			
			// Only the back handler is bound here; this close button plays no click sound.
			closeButton.onClick.AddListener(()=>ToBackButtonPressed());

		}	

		base.OnEnable ();
	}

	
	protected override void OnDisable()
	{
		
		base.OnDisable ();
	}
	
	void ToBackButtonPressed()
	{
		// The toggle is reset before the view switch.
		GUIManager.CampaignMenuWindowViewController.SetToggleToFalse();
		standardViewPrefab.SetActive (false);

		switch (Singleton<GameManager>.Instance.gameMode)
		{
			case GameMode.CampaignMode:
				GUIManager.CampaignMenuWindowViewController.Open ((int)CampaignViewsEnum.MapView);
				break;
			case GameMode.HordeMode:
				GUIManager.CampaignMenuWindowViewController.Open ((int)CampaignViewsEnum.MapHordeMode);
				break;
		}
	}

    #region Facebook
    void FacebookShareGame()
    {
        if (!Singleton<Net.Net>.Instance.HasInternet)
        {
            // Returning after the notification keeps the Facebook call from running while offline.
            Singleton<NotificationController>.Instance.MessageNotification(Messages.errorMessages[EnumType.ErrorMessages.NotInternet], string.Empty);
            return;
        }

        Singleton<FacebookController>.Instance.FBShareGame();
    }

    void FacebookAppRequest()
    {
        if (!Singleton<Net.Net>.Instance.HasInternet)
        {
            // Same online check as sharing; the app request is sent only when connected.
            Singleton<NotificationController>.Instance.MessageNotification(Messages.errorMessages[EnumType.ErrorMessages.NotInternet], string.Empty);
            return;
        }

        Singleton<FacebookController>.Instance.FBAppRequest();
    }
    #endregion Facebook
}
