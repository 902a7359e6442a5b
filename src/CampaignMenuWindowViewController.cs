/*
 * Drives the campaign screen's top menu. Each toggle opens one numbered view through the campaign
 * window controller that GUIManager holds. Turning a toggle off returns to the map for the current
 * game mode, unless another tracked toggle is still on. Awake wires the toggle handlers, gives
 * each toggle a button sound as well, and resets the tutorials for the campaign window. The
 * leaderboards toggle works differently: it needs an internet connection and shows its panel over
 * the map. The class also handles the chain objects, the drop-down animation and the medallion
 * counter.
 */
using UnityEngine;
using UnityEngine.UI;

public class CampaignMenuWindowViewController : GenericViewController 
{
	public GameObject RightChain;
	public GameObject LeftChain;

	public Toggle menuToggle, shopToggle, orcopediaViewToggle, spellViewToggle, achievementsViewToggle, leaderboardsViewToggle, tutorialsViewToggle, talentsToggle;
	public GenericViews leaderboard;
	public Text medalionText;

	private bool isPlayAnimation = true;

	public Animation Anim;
	
	protected override void Start()
	{
		// base.Start runs only when online, but the medallion count is shown either way.
		if(Singleton<Net.Net>.Instance.HasInternet)
		{
			base.Start();
		}

		UpdateMedalionText(Singleton<GameManager>.Instance.UserGame.Medallions);
	}

	protected override void Awake()
	{
		base.Awake(); 

		// Each handler receives the toggle's new state. The same toggles get a sound listener
		// further down, added after these.
		menuToggle.onValueChanged.AddListener((bool arg)=>{OnOpenMenuView(arg);});
		shopToggle.onValueChanged.AddListener((bool arg)=>{OnOpenShopView(arg);});
		orcopediaViewToggle.onValueChanged.AddListener((bool arg)=>{GoToLoreView(arg);});
		spellViewToggle.onValueChanged.AddListener((bool arg)=>{OnOpenSpellView(arg);});
		achievementsViewToggle.onValueChanged.AddListener((bool arg)=>{OnOpenAchievementsView(arg);});
		leaderboardsViewToggle.onValueChanged.AddListener((bool arg)=>{OnOpenLeaderboardsView(arg);});
		tutorialsViewToggle.onValueChanged.AddListener((bool arg)=>{OnOpenTutorialsView(arg);});
		talentsToggle.onValueChanged.AddListener((bool arg)=>{OnOpenTalentsView(arg);});

		// Tutorial state is reset and positioned for the campaign window before its buttons are
		// hooked. A touch then moves to the next element, and close hides the tutorial elements.
		Singleton<TutorialsController>.Instance.ResetTutorials();
		Singleton<TutorialsController>.Instance.SetPosition(Windows.CampainWindow);

		Singleton<TutorialsController>.Instance.TutorialTouchScreen.onClick.AddListener((()=>{Singleton<TutorialCampaignMap>.Instance.GetNextElement();}));
		Singleton<TutorialsController>.Instance.TutorialClose.onClick.AddListener((()=>{Singleton<TutorialCampaignMap>.Instance.SetTutorialElements(false);}));
		
		menuToggle.onValueChanged.AddListener((bool arg)=>{Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);});
		shopToggle.onValueChanged.AddListener((bool arg)=>{Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);});
		orcopediaViewToggle.onValueChanged.AddListener((bool arg)=>{Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);});
		spellViewToggle.onValueChanged.AddListener((bool arg)=>{Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);});
		achievementsViewToggle.onValueChanged.AddListener((bool arg)=>{Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);});
		leaderboardsViewToggle.onValueChanged.AddListener((bool arg)=>{Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);});
		tutorialsViewToggle.onValueChanged.AddListener((bool arg)=>{Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);});
		talentsToggle.onValueChanged.AddListener((bool arg)=>{Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);});
	}

	void OnOpenMenuView(bool value)
	{
		// This pattern is shared by the view handlers below. When on, the handler hides the
		// leaderboards panel and opens the view if it is not already current. When off, it goes
		// back to the map only if this view is still current and IsToggleOn is false. Example:
		// menu goes off with curreViewID 6 and no tracked toggle on, so GetMap picks the map,
		// which in HordeMode is MapHordeMode.
		if(value)
        {
            GUIManager.Instance.LeaderboardsView.gameObject.SetActive(false);
			// GUIManager's static property creates the campaign window if its cached controller is
			// null.
			if(GUIManager.CampaignMenuWindowViewController.curreViewID != 6)
				GUIManager.CampaignMenuWindowViewController.Open(6);
		}
		else
		{
			if(GUIManager.CampaignMenuWindowViewController.curreViewID == 6 && !IsToggleOn())
			{
				CampaignViewsEnum campaignMenuCurrent = GetMap();
				GUIManager.CampaignMenuWindowViewController.Open((int)campaignMenuCurrent);
			}
		}
	}

	void OnOpenShopView(bool value)
	{
		if(value)
        {
            GUIManager.Instance.LeaderboardsView.gameObject.SetActive(false);
			if(GUIManager.CampaignMenuWindowViewController.curreViewID != 3)
				GUIManager.CampaignMenuWindowViewController.Open(3);
		}
		else
		{
			if(GUIManager.CampaignMenuWindowViewController.curreViewID == 3 && !IsToggleOn())
			{
				CampaignViewsEnum campaignMenuCurrent = GetMap();
				GUIManager.CampaignMenuWindowViewController.Open((int)campaignMenuCurrent);
			}
		}
	}

	/// <summary>
	/// This handler is public and is not wired in Awake; it follows the same pattern with view 10.
	/// </summary>
	public void OnOpenTowerView(bool value)
	{
		if(value)
        {
            GUIManager.Instance.LeaderboardsView.gameObject.SetActive(false);
			if(GUIManager.CampaignMenuWindowViewController.curreViewID != 10)
				GUIManager.CampaignMenuWindowViewController.Open(10);
		}
		else
		{
			if(GUIManager.CampaignMenuWindowViewController.curreViewID == 10 && !IsToggleOn())
			{
				CampaignViewsEnum campaignMenuCurrent = GetMap();
				GUIManager.CampaignMenuWindowViewController.Open((int)campaignMenuCurrent);
			}
		}
	}

	void GoToLoreView(bool value)
	{
		if(value)
        {
            GUIManager.Instance.LeaderboardsView.gameObject.SetActive(false);
			if(GUIManager.CampaignMenuWindowViewController.curreViewID != (int)CampaignMenuWindows.Orcopedia)
				GUIManager.CampaignMenuWindowViewController.Open((int)CampaignMenuWindows.Orcopedia);
		}
		else
		{
			if(GUIManager.CampaignMenuWindowViewController.curreViewID == (int)CampaignMenuWindows.Orcopedia && !IsToggleOn())
			{
				CampaignViewsEnum campaignMenuCurrent = GetMap();
				GUIManager.CampaignMenuWindowViewController.Open((int)campaignMenuCurrent);
			}
		}
	}

	void OnOpenSpellView(bool value)
	{
		if(value)
        {
            GUIManager.Instance.LeaderboardsView.gameObject.SetActive(false);
			if(GUIManager.CampaignMenuWindowViewController.curreViewID != 5)
				GUIManager.CampaignMenuWindowViewController.Open(5);
		}
		else
		{
			if(GUIManager.CampaignMenuWindowViewController.curreViewID == 5 && !IsToggleOn())
			{
				CampaignViewsEnum campaignMenuCurrent = GetMap();
				GUIManager.CampaignMenuWindowViewController.Open((int)campaignMenuCurrent);
			}
		}
	}

	void OnOpenAchievementsView(bool value)
	{
		if(value)
        {
            GUIManager.Instance.LeaderboardsView.gameObject.SetActive(false);
			if(GUIManager.CampaignMenuWindowViewController.curreViewID != 9)
				GUIManager.CampaignMenuWindowViewController.Open(9);
		}
		else
		{
			if(GUIManager.CampaignMenuWindowViewController.curreViewID == 9 && !IsToggleOn())
			{
				CampaignViewsEnum campaignMenuCurrent = GetMap();
				GUIManager.CampaignMenuWindowViewController.Open((int)campaignMenuCurrent);
			}
		}
	}

	void OnOpenLeaderboardsView(bool value)
	{
		// The offline check comes first and covers both the on and off events. Setting isOn to
		// false unchecks the toggle before returning, so no view changes.
		if(!Singleton<Net.Net>.Instance.HasInternet)
		{
			var message = Messages.errorMessages[EnumType.ErrorMessages.NotInternet];
			Singleton<NotificationController>.Instance.MessageNotification(message, string.Empty);
			leaderboardsViewToggle.isOn = false;
			return;
		}
		if(value)
		{
            // The leaderboard is an overlay: the map for the current mode opens first, then the
            // panel over it. This happens only when the panel is not already active in the
            // hierarchy.
            if (!GUIManager.Instance.LeaderboardsView.gameObject.activeInHierarchy)
            {
                CampaignViewsEnum campaignMenuCurrent = GetMap();
                GUIManager.CampaignMenuWindowViewController.Open((int)campaignMenuCurrent);
                GUIManager.Instance.LeaderboardsView.OpenLeaderBoard(true);
            }
        }
        else
		{
            // Closing reopens the map and hides the panel, but only if the panel is showing and no
            // other tracked toggle is on.
            if (GUIManager.Instance.LeaderboardsView.gameObject.activeInHierarchy && !IsToggleOn())
            {
                CampaignViewsEnum campaignMenuCurrent = GetMap();
                GUIManager.CampaignMenuWindowViewController.Open((int)campaignMenuCurrent);
                GUIManager.Instance.LeaderboardsView.gameObject.SetActive(false);
            }
        }
	}

	void OnOpenTutorialsView(bool value)
	{
		// The tutorial toggle opens no view; it only shows or hides the tutorial elements.
		Singleton<TutorialCampaignMap>.Instance.SetTutorialElements(value);
	}

	void OnOpenTalentsView(bool value)
	{
		if(value)
        {
            GUIManager.Instance.LeaderboardsView.gameObject.SetActive(false);
			if(GUIManager.CampaignMenuWindowViewController.curreViewID != 11)
				GUIManager.CampaignMenuWindowViewController.Open(11);
		}
		else
		{
			if(GUIManager.CampaignMenuWindowViewController.curreViewID == 11 && !IsToggleOn())
			{
				CampaignViewsEnum campaignMenuCurrent = GetMap();
				GUIManager.CampaignMenuWindowViewController.Open((int)campaignMenuCurrent);
			}
		}
	}

	public CampaignViewsEnum GetMap()
	{
		switch (Singleton<GameManager>.Instance.gameMode)
		{
			case GameMode.CampaignMode:
				return CampaignViewsEnum.MapView;
			case GameMode.HordeMode:
				return CampaignViewsEnum.MapHordeMode;
			case GameMode.ArenaMode:
				return CampaignViewsEnum.MapArenaView;
			// Any mode not listed falls back to the campaign map.
			default:
				return CampaignViewsEnum.MapView;
		}
	}

	public bool IsToggleOn()
	{
		// menuToggle and shopToggle are left out of this check, so having either of them on does
		// not stop another toggle from returning to the map when it goes off.
		return
		(
		orcopediaViewToggle.isOn || spellViewToggle.isOn ||
		achievementsViewToggle.isOn || leaderboardsViewToggle.isOn ||
		tutorialsViewToggle.isOn ||
		talentsToggle.isOn 
		);
	}

	public void SetToggleToFalse()
	{
		// Setting isOn raises onValueChanged for each toggle whose state changes. Toggles that
		// were on therefore run their handlers with false, in this order.
		menuToggle.isOn = false;
		shopToggle.isOn = false;
		orcopediaViewToggle.isOn = false;
		spellViewToggle.isOn = false;
		achievementsViewToggle.isOn = false;
		leaderboardsViewToggle.isOn = false;
		tutorialsViewToggle.isOn = false;
		talentsToggle.isOn = false;
	}

	public void ActivateChains(bool value)
	{
		// SetActive is called only when the requested state differs from activeInHierarchy. A
		// chain that is inactive only because of its parent still gets SetActive(true).
		if((RightChain.activeInHierarchy && !value) || (!RightChain.activeInHierarchy && (value)))
			RightChain.SetActive(value);
			
		if((LeftChain.activeInHierarchy && !value) || (!LeftChain.activeInHierarchy && (value)))
			LeftChain.SetActive(value);
	}

	public void PlayDropDownAnimation()
	{
		Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Chains);
		// The clip plays on this object's Animation component, which is looked up on each call
		// after the chain sound starts.
		Animation anim =  GetComponent<Animation>();
		anim.Play("CampaignMenu_DropDown");
	}

    public void UpdateMedalionText(int medallions)
    {
        medalionText.text = medallions.ToString();
    }

    public void ResetMap()
    {
        // Returns to the map for the current game mode without touching any toggle.
        CampaignViewsEnum campaignMenuCurrent = GetMap();

        GUIManager.CampaignMenuWindowViewController.Open((int)campaignMenuCurrent);
    }
}
