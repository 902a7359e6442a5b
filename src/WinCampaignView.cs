/*
 * Campaign win screen. Awake finds the background Animator by tag and wires the restart, continue
 * and main menu buttons, each of which also plays a click sound. Enabling pauses the game and
 * hides the base close button. Open shows a sprite picked by difficulty and the 1-based mission
 * number. Continue and main menu destroy the level first, then open the campaign map or the main
 * menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinCampaignView : GenericViews 
{
     #region PROPERTIES

	public GameObject TopPanel;
	public GameObject WinLosePanel;
	public Text nrMission;
	public Image winLoseImage;
	public Button restartButton,continueButton,mainMenuButton;
	public Sprite[] winLoseSprites;

	Animator anim;
	string BackgroundTagAnimation = "background";

	#endregion

	#region GenericUnity_Methods

    public override void Open()
    {
		TopPanel.SetActive(false);
		WinLosePanel.SetActive(true);
		// Difficulty is treated as 1-based: difficulty 1 picks sprite 0, so the array needs one
		// sprite for each difficulty from 1 up.
		winLoseImage.sprite = winLoseSprites[(int)GameManager.Instance.currentDificulty -1];
		// Level index 0 is shown as mission 1.
		nrMission.text = ((int)GameManager.Instance.currentCampaignLevel + 1).ToString();

		base.Open();
    }

	protected override void Awake()
	{
		anim = GameObject.FindGameObjectWithTag(BackgroundTagAnimation).GetComponentInChildren<Animator>();

		#region INFO: Add buttons listeners
		restartButton.onClick.AddListener(() => {
			OnRestart();
		});
		continueButton.onClick.AddListener(() => {
			ToContinue();
		});
		mainMenuButton.onClick.AddListener(() => {
			ToMainMenu();
		});
		#endregion
		restartButton.onClick.AddListener(()=>{SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);});
		continueButton.onClick.AddListener(()=>{SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);});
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


		// Resuming first undoes the pause set when the screen was enabled.
		GameSpeeds.Instance.GameMenuResumeGame();

		GameManager.Instance.RestartCurrentLevel();

		GUIManager.GameMenuWindowViewController.Open((int)GameViewsEnums.GameView);
	}

	void ToContinue()
	{
		GameManager.Instance.DestroyCurrentLevel();

		GUIManager.CampaignMenuWindowViewController.Open((int)CampaignViewsEnum.MapView);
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
