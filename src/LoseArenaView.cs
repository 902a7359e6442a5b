/*
 * Lose screen for arena play. Open tints the title with LoseColor, shows the win/lose panel with
 * the lose sprite and plays the lose sound. OnEnable pauses the game and hides the close button,
 * so the player has to pick restart, arena map or main menu. OnDisable brings back WinColor and
 * hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoseArenaView : GenericViews
{
    public GameObject TopPanel;
    public GameObject WinLosePanel;
    public Text nrMission;
    public Image winLoseImage;
    public Button restartButton;
    public Button campaignButton;
    public Button mainMenuButton;
    /// <summary>
    /// The title tints, given as 0-255 bytes (Color32) since Color itself takes 0 to 1 components.
    /// </summary>
    public Color LoseColor = new Color32(255, 72, 0, 255);
    public Color WinColor = new Color32(255, 151, 28, 255);
    public Sprite loseSprite;

    private Animator anim;
    private string BackgroundTagAnimation = "background";


    public override void Open()
    {
        viewTextName.color = LoseColor;
        TopPanel.SetActive(false);
        WinLosePanel.SetActive(true);
        winLoseImage.sprite = loseSprite;
        // Arena losses show no mission number.
        nrMission.text = string.Empty;
        SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.LoseGame);
        base.Open();
    }

    #region Activate RestartView Campaign


    /// <summary>
    /// When pressed Restart
    /// </summary>
    private void OnRestart()
    {
        // Resumes the speed paused in OnEnable before restarting the level.
        Singleton<GameSpeeds>.Instance.GameMenuResumeGame();
        Singleton<GameManager>.Instance.RestartCurrentLevel();
        GUIManager.GameMenuWindowViewController.Open((int)GameViewsEnums.GameView);
    }

    /// <summary>
    /// When pressed Campaign
    /// </summary>
    private void ToArenaView()
    {
        Singleton<GameManager>.Instance.DestroyCurrentLevel();
        GUIManager.CampaignMenuWindowViewController.Open((int)CampaignViewsEnum.MapArenaView);
    }

    /// <summary>
    /// When pressed Main Menu
    /// </summary>
    private void ToMainMenu()
    {
        Singleton<GameManager>.Instance.DestroyCurrentLevel();
        GUIManager.MainMenuWindowViewController.Open((int)MainMenuViewsEnum.MainMenuView);
        // If the background animator is in its "parallax" state, it is switched to
        // "ParallaxBackground" on the way back to the main menu.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("parallax"))
        {
            anim.Play("ParallaxBackground");
        }
    }
    #endregion

    #region Enable Disable
    protected override void Awake()
    {
        // Needs an object tagged "background" with an Animator beneath it, used later by
        // ToMainMenu; each button gets its action listener first and the button sound second.
        anim = GameObject.FindGameObjectWithTag(BackgroundTagAnimation).GetComponentInChildren<Animator>();
        restartButton.onClick.AddListener(() => OnRestart());
        campaignButton.onClick.AddListener(() => ToArenaView());
        mainMenuButton.onClick.AddListener(() => ToMainMenu());

        restartButton.onClick.AddListener(() => SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons));
        campaignButton.onClick.AddListener(() => SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons));
        mainMenuButton.onClick.AddListener(() => SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons));

        base.Awake();
    }

    protected override void OnEnable()
    {
        Singleton<GameSpeeds>.Instance.GameMenuPauseGame();
        closeButton.gameObject.SetActive(false);
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        if (TopPanel.activeInHierarchy)
        {
            TopPanel.SetActive(false);
        }

        // Undoes Open: the title goes back to WinColor and the win/lose panel is hidden.
        viewTextName.color = WinColor;
        WinLosePanel.SetActive(false);
        base.OnDisable();
    }
    #endregion
}
