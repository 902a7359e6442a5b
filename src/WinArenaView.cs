/*
 * Arena win screen. Awake finds the background Animator by tag and gives each of the three buttons
 * its action plus a click sound. Enabling pauses the game and hides the base close button, and
 * Open shows the win panel with its single sprite and an empty mission number. Restart resumes and
 * reloads the level, while the other buttons tear the level down before opening the arena map or
 * the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinArenaView : GenericViews 
{

	#region PROPERTIES

	public GameObject TopPanel;
	public GameObject WinLosePanel;
	public Text nrMission;
	public Image winLoseImage;
	public Button restartButton,arenaButton,mainMenuButton;
	public Sprite winLoseSprites;

	Animator anim;
	string BackgroundTagAnimation = "background";

	#endregion

	#region GenericUnity_Methods

    public override void Open()
    {
		TopPanel.SetActive(false);
		WinLosePanel.SetActive(true);
		winLoseImage.sprite = winLoseSprites;
		nrMission.text = string.Empty;

		base.Open();
    }

	protected override void Awake()
	{
		// Expects an object tagged "background" whose Animator sits on that object or on a child.
		anim = GameObject.FindGameObjectWithTag(BackgroundTagAnimation).GetComponentInChildren<Animator>();

		#region INFO: Add buttons listeners
		restartButton.onClick.AddListener(() => {
			OnRestart();
		});
		arenaButton.onClick.AddListener(() => {
			ToArenaMenu();
		});
		mainMenuButton.onClick.AddListener(() => {
			ToMainMenu();
		});
		#endregion
		restartButton.onClick.AddListener(()=>{SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);});
		arenaButton.onClick.AddListener(()=>{SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);});
		mainMenuButton.onClick.AddListener(()=>{SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);});
		base.Awake();
	}

	protected override void OnEnable()
	{
		// The game pauses when this screen is shown; Restart resumes it, leaving the level restores the speed.
		GameSpeeds.Instance.GameMenuPauseGame();

		closeButton.gameObject.SetActive(false);//INFO: need to deactivate this
		base.OnEnable();
	}

	protected override void OnDisable()
	{
		// The top panel is hidden along with the win panel when the screen closes.
		if (TopPanel.activeInHierarchy)
		{
			TopPanel.SetActive(false);
		}
		WinLosePanel.SetActive(false);
		base.OnDisable();
	}
	#endregion

	#region LocalMethods

	void OnRestart()
	{


		// The speed is resumed before the restart, which undoes the pause set on enable.
		GameSpeeds.Instance.GameMenuResumeGame();

		GameManager.Instance.RestartCurrentLevel();

		GUIManager.GameMenuWindowViewController.Open((int)GameViewsEnums.GameView);
	}

	void ToArenaMenu()
	{
		// The level is torn down (its GameSpeeds restores the time scale) before the arena menu opens.
		GameManager.Instance.DestroyCurrentLevel();

		GUIManager.CampaignMenuWindowViewController.Open((int)CampaignViewsEnum.MapArenaView);
	}

	void ToMainMenu()
	{
		GameManager.Instance.DestroyCurrentLevel();

		GUIManager.MainMenuWindowViewController.Open((int)MainMenuViewsEnum.MainMenuView);

		//Main Menu cloud parallax 
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("parallax"))
		{
			// The ParallaxBackground state is played only when layer 0 is currently in the
			// "parallax" state.
			anim.Play("ParallaxBackground");
		}
	}

	#endregion

}
