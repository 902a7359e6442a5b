/*
 * In-campaign options menu with a main-menu button and sound and music toggles. Toggle changes are
 * saved to UserGame, shown in label text and sprites, and passed to the sound and music managers.
 * The back button returns to the map for the current game mode. Open restores the toggles from the
 * saved settings each time the view is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using ShopInfo;
using Facebook.Unity;
using Parse;

public class MenuCampaignView : GenericViews {

    public Button mainMenuBUtton;
    public Text musicText;
    public Text soundText;
    public Toggle soundToggle;
    public Toggle musicToggle;

    public Sprite soundImagePressedOff;
    public Sprite soundImagePressedOn;
    public Sprite soundImageNormalOff;
    public Sprite soundImageNormalOn;
    public Sprite musicImagePressedOff;
    public Sprite musicImagePressedOn;
    public Sprite musicImageNormalOff;
    public Sprite musicImageNormalOn;
    private Animator anim;

    // Тэг объекта на менюшке у которого нужно проверить анимацию
    string BackgroundTagAnimation = "background";

    public override void Open() {
        // The chains and drop-down run before base.Open. The toggles are synced from the saved
        // settings once the view is active, where their Images are found.
        GUIManager.CampaignMenuWindowViewController.ActivateChains(true);
        GUIManager.CampaignMenuWindowViewController.PlayDropDownAnimation();
        base.Open();
        ActivateSound();
    }

    protected override void Awake() {
        // Takes the Animator under the object tagged "background"; ToMainMenu checks its state.
        anim = GameObject.FindGameObjectWithTag(BackgroundTagAnimation).GetComponentInChildren<Animator>();
        mainMenuBUtton.onClick.AddListener(() => ToMainMenu());
        mainMenuBUtton.onClick.AddListener(() => Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons));

        // Each toggle gets its settings handler first and then a click sound, so the sound plays
        // on every value change, including ones made from code.
        soundToggle.onValueChanged.AddListener((arg0) => IsSoundPlay(arg0));
        musicToggle.onValueChanged.AddListener((arg0) => isMusicPlay(arg0));
        this.closeButton.onClick.AddListener(ToBackButtonPressed);

        soundToggle.onValueChanged.AddListener((lis) => Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons));
        musicToggle.onValueChanged.AddListener((lis) => Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons));
        base.Awake();
    }

    protected void ActivateSound() {
        // Setting isOn fires onValueChanged only when the value actually changes, so the handlers,
        // and with them the text and sprite updates, run only then.
        musicToggle.isOn = Singleton<GameManager>.Instance.UserGame.MusicOn;
        soundToggle.isOn = Singleton<GameManager>.Instance.UserGame.SoundOn;
    }

    protected override void OnEnable() {
        base.OnEnable();
    }

    protected override void OnDisable() {
        base.OnDisable();
    }

    void ToOrcopedia() {
        GUIManager.CampaignMenuWindowViewController.Open((byte)CampaignMenuWindows.Orcopedia);
    }

    void ToMainMenu() {
        GUIManager.MainMenuWindowViewController.Open((byte)MainMenuWindows.TapScreenForStart);

        // Switches the background to "ParallaxBackground" only while layer 0 is in the "parallax"
        // state.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("parallax")) {
            anim.Play("ParallaxBackground");
        }
    }

    void ToBackButtonPressed() {
        // Hides the standard view and clears the menu toggles before the map for the current mode
        // opens; any other mode does only these two steps.
        standardViewPrefab.SetActive(false);
        GUIManager.CampaignMenuWindowViewController.SetToggleToFalse();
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

    void isMusicPlay(bool value) {

        Singleton<GameManager>.Instance.UserGame.MusicOn = value;


        // The first Image returned, which is the toggle's own if it has one, shows the normal
        // sprite.
        var img0 = musicToggle.gameObject.GetComponentsInChildren<Image>()[0];
        // SpriteState is a struct, so the copy must be assigned back for the pressed sprite to
        // take effect; the copy keeps the toggle's other state sprites.
        var state = musicToggle.spriteState;

        if (value) {
            //ON
            musicText.text = "Music ON";
            img0.sprite = musicImageNormalOn;
            state.pressedSprite = musicImagePressedOn;
            musicToggle.spriteState = state;
        }
        else {
            //OFF
            musicText.text = "Music OFF";
            img0.sprite = musicImageNormalOff;
            state.pressedSprite = musicImagePressedOff;
            musicToggle.spriteState = state;
        }

        // The manager receives the toggle value itself, true for on.
        Singleton<MusicManager>.Instance.DisableMusic(value);
    }

    void IsSoundPlay(bool value) {

        Singleton<GameManager>.Instance.UserGame.SoundOn = value;

        Image img = soundToggle.gameObject.GetComponentsInChildren<Image>()[0];
        // Starts from a new SpriteState, so after assignment only the pressed sprite is set on the
        // sound toggle.
        var state = new SpriteState();

        if (value) {
            //ON

            soundText.text = "Sounds ON";
            img.sprite = soundImageNormalOn;
            state.pressedSprite = soundImagePressedOn;
            soundToggle.spriteState = state;
        }
        else {
            //OFF

            soundText.text = "Sounds OFF";
            img.sprite = soundImageNormalOff;
            state.pressedSprite = soundImagePressedOff;
            soundToggle.spriteState = state;
        }
        Singleton<SoundManager>.Instance.DisableSound(value);
    }
}
