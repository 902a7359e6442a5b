/*
 * In-game pause menu. Open tints the title and pauses the game. The restart, settings, map and
 * main-menu buttons each get an action listener followed by a click sound. Awake picks the map
 * button's sprites and label from the current game mode. The back button is rewired on each
 * enable, resumes play and reopens the game menu. The map and main-menu paths destroy the current
 * level before switching windows.
 */
using UnityEngine;
using UnityEngine.UI;
using ShopInfo;
using Facebook.Unity;

public class MenuGameView : GenericViews {

    public Sprite[] CampainToggleSprite;
    public Sprite[] HordeToggleSprite;
    public Sprite[] ArenaToggleSprite;
    public Button restartButton;
    public Button settingsButton;
    public Button campaignButton;
    public Button mainMenuButton;
    public Color colorTitle;

    private Animator anim;

    // Тэг объекта на менюшке у которого нужно проверить анимацию
    string BackgroundTagAnimation = "background";

    public override void Open() {
        viewTextName.color = colorTitle;
        // The back button path resumes it through GameMenuResumeGame.
        Singleton<GameSpeeds>.Instance.GameMenuPauseGame();
        base.Open();
    }

    protected override void Awake() {
        base.Awake();

        // Found by the "background" tag; both ToMainMenu and the back button check its layer 0
        // state.
        anim = GameObject.FindGameObjectWithTag(BackgroundTagAnimation).GetComponentInChildren<Animator>();

        // Runs once here, so the map button shows the mode that was current when this view woke.
        SetCampaignToggleSprite();

        restartButton.onClick.AddListener(() => OnRestart());

        settingsButton.onClick.AddListener(() => ToSettings());

        campaignButton.onClick.AddListener(() => ToCampaignMap());

        mainMenuButton.onClick.AddListener(() => ToMainMenu());

        restartButton.onClick.AddListener(() => Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons));
        settingsButton.onClick.AddListener(() => Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons));
        campaignButton.onClick.AddListener(() => Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons));
        mainMenuButton.onClick.AddListener(() => Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons));
    }

    protected override void OnEnable() {
        this.closeButton.gameObject.SetActive(true);
        if (closeButton != null) {
            // All listeners are removed before re-adding, so repeated enables leave exactly one
            // back handler.
            closeButton.onClick.RemoveAllListeners();
            closeButton.onClick.AddListener(() => ToBackButtonPressed());
        }
        base.OnEnable();
    }

    protected override void OnDisable() {
        base.OnDisable();
    }


    void OnRestart() {
        // Toggles are cleared before the level restarts and the game menu window is opened again.
        GUIManager.GameMenuWindowViewController.SetToggleFalse();
        Singleton<GameManager>.Instance.RestartCurrentLevel();

        GUIManager.GameMenuWindowViewController.Open((byte)GameMenuWindows.MenuGame);
    }

    void ToSettings() {

        GUIManager.GameMenuWindowViewController.Open((byte)GameMenuWindows.Settings);

    }

    void ToCampaignMap() {
        // The level is destroyed first, then the map window is chosen by gameMode; an unlisted
        // mode destroys the level without changing window.
        Singleton<GameManager>.Instance.DestroyCurrentLevel();

        switch (Singleton<GameManager>.Instance.gameMode) {
            case GameMode.CampaignMode:
                GUIManager.CampaignMenuWindowViewController.Open((byte)CampaignMenuWindows.Map);
                break;
            case GameMode.HordeMode:
                GUIManager.CampaignMenuWindowViewController.Open((byte)CampaignMenuWindows.HordeMap);
                break;
            case GameMode.ArenaMode:
                GUIManager.CampaignMenuWindowViewController.Open((byte)CampaignMenuWindows.ArenaMap);
                break;
            default:
                break;
        }
    }

    void ToMainMenu() {
        Singleton<GameManager>.Instance.DestroyCurrentLevel();

        GUIManager.MainMenuWindowViewController.Open((byte)MainMenuWindows.TapScreenForStart);

        if (anim.GetCurrentAnimatorStateInfo(0).IsName("parallax")) {
            anim.Play("ParallaxBackground");
        }
    }

    void ToBackButtonPressed() {
        // Resumes speed first, then resets toggles, hides the standard view and reopens the game
        // menu; SetActualSpeedGUI runs last, after the resume.
        Singleton<GameSpeeds>.Instance.GameMenuResumeGame();
        GUIManager.GameMenuWindowViewController.SetToggleFalse();
        standardViewPrefab.SetActive(false);
        GUIManager.GameMenuWindowViewController.Open((byte)GameMenuWindows.MenuGame);

        if (anim.GetCurrentAnimatorStateInfo(0).IsName("parallax")) {
            anim.Play("ParallaxBackground");
        }

        Singleton<GameSpeeds>.Instance.SetActualSpeedGUI();
    }

    void SetCampaignToggleSprite() {

        var state = new SpriteState();
        // The label is the first Text under the campaign button's parent, not under the button
        // itself.
        var texCampaing = campaignButton.transform.parent.GetComponentInChildren<Text>();

        switch (Singleton<GameManager>.Instance.gameMode) {

            case GameMode.CampaignMode:
                // Each sprite array uses index 0 for the normal sprite and 1 for the pressed one,
                // so it needs at least two entries.
                campaignButton.image.sprite = CampainToggleSprite[0];
                state.pressedSprite = CampainToggleSprite[1];
                campaignButton.spriteState = state;
                texCampaing.text = "Campaign Map";
                break;
            case GameMode.HordeMode:
                campaignButton.image.sprite = HordeToggleSprite[0];
                state.pressedSprite = HordeToggleSprite[1];
                campaignButton.spriteState = state;
                texCampaing.text = "Horde Map";
                break;
            case GameMode.ArenaMode:
                campaignButton.image.sprite = ArenaToggleSprite[0];
                state.pressedSprite = ArenaToggleSprite[1];
                campaignButton.spriteState = state;
                texCampaing.text = "Arena Map";
                break;
            default:
                break;
        }
    }
}
