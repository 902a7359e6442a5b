/*
 * Controls the in-game window: while it exists the shared menu background stays hidden, and it is
 * shown again when the component is disabled. Awake sets up tutorials, the tutorial and menu
 * toggles with their click sounds, and starts game music; OnDestroy switches back to menu music.
 * OpenNotification fills the level notice from the manager of the current game mode and lets the
 * continue button close it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMenuWindowViewController : GenericViewController {
    public GameObject NotificationPanel;
    public Text TitleLevel;
    public Text DescriptionLevel;
    public Button ContinuuDescription;
	public Toggle tutorialToggle;
	public Toggle menuToggle;

	private bool isPlayAnimation = true;

    protected override void Start() {
        // The base start runs only when the network reports internet access.
        if (Singleton<Net.Net>.Instance.HasInternet) { base.Start(); }

		Singleton<GameManager>.Instance.background.SetActive (false);
    }
	

    protected override void Awake() {

        base.Awake();

		Singleton<TutorialsController>.Instance.ResetTutorials();
		Singleton<TutorialsController>.Instance.SetPosition(Windows.GameWindow);
		// Turning tutorialToggle off also raises its onValueChanged when the value changes, so the
		// toggle listeners below run as well.
		Singleton<TutorialsController>.Instance.TutorialClose.onClick.AddListener (delegate { 
			Singleton<TutorialsController>.Instance.NewActionsLevel (false);
			tutorialToggle.isOn = false;
		});

		// Touching the screen steps the tutorial forward in every level except the Prologue.
		if (Singleton<GameManager>.Instance.currentCampaignLevel != CampaignLevel.Prologue) {
			Singleton<TutorialsController>.Instance.TutorialTouchScreen.onClick.AddListener (delegate {
				Singleton<TutorialsController>.Instance.SetTutorialLevelSteps ();
			});
		}

		tutorialToggle.onValueChanged.AddListener (delegate {
			Singleton<TutorialsController>.Instance.NewActionsLevel (tutorialToggle.isOn);
		});
		// Any change, on or off, asks to open the menu view.
		menuToggle.onValueChanged.AddListener (delegate {
			OnOpenMenuView ();
		});

		// Sound listeners are separate from the action listeners, so each toggle change plays the
		// button sound in addition to its action.
		tutorialToggle.onValueChanged.AddListener (delegate {
			Singleton<SoundManager>.Instance.PlayInterfaceSound (InterfaceSoundCollection.Buttons);
		});
		menuToggle.onValueChanged.AddListener (delegate {
			Singleton<SoundManager>.Instance.PlayInterfaceSound (InterfaceSoundCollection.Buttons);
		});
		Singleton<MusicManager>.Instance.PlayMusic (MusicManager.MusicCollection.GameMusic);
    }

    protected void OnDisable() {
		try{
			// Any exception here, or in the try blocks below, is caught and ignored.
			Singleton<GameManager>.Instance.background.SetActive (true);
		}catch (System.Exception ex) {}
    }

    public void OpenNotification() {
		try{
			NotificationPanel.SetActive (true);
			GetGameModeNotification ();

			// Listeners are reset so repeated notifications attach only one close handler.
			ContinuuDescription.onClick.RemoveAllListeners ();
			ContinuuDescription.onClick.AddListener (CloseNotification);
		}catch (System.Exception ex){}
    }

    void GetGameModeNotification() {
        switch (Singleton<GameManager>.Instance.gameMode) {
            case GameMode.CampaignMode:
                LevelManager levelManager = Singleton<LevelManager>.Instance;
                TitleLevel.text = levelManager.TitleNotification;
                DescriptionLevel.text = levelManager.DescriptionLevel;
                break;
            case GameMode.HordeMode:
                HordeManager hordeManager = Singleton<HordeManager>.Instance;
                TitleLevel.text = hordeManager.TitleNotification;
                DescriptionLevel.text = hordeManager.DescriptionLevel;
                break;
            case GameMode.ArenaMode:
                ArenaManager arenaManager = Singleton<ArenaManager>.Instance;
                TitleLevel.text = arenaManager.TitleNotification;
                DescriptionLevel.text = arenaManager.DescriptionLevel;
                break;
        }
    }

    void CloseNotification() {
        NotificationPanel.SetActive(false);
    }
   
	/// <summary>
	/// The menu view is opened only when it is not already the current view, so toggling while it
	/// is shown changes nothing.
	/// </summary>
	private void OnOpenMenuView() {
		if (GUIManager.GameMenuWindowViewController.curreViewID != (int)GameViewsEnums.MenuGameView) {
			GUIManager.GameMenuWindowViewController.Open ((int)GameViewsEnums.MenuGameView);
		}
	}

	/// <summary>
	/// Setting a toggle raises its listeners when the value changes, so clearing menuToggle here
	/// also runs OnOpenMenuView.
	/// </summary>
	public void SetToggleFalse(){
		tutorialToggle.isOn = false;
		menuToggle.isOn = false;
	}

	public void OnDestroy(){
		try{
			Singleton<MusicManager>.Instance.PlayMusic (MusicManager.MusicCollection.MenuMusic);
		}catch(System.Exception ex){}
	}
}
