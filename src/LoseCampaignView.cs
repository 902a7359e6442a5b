/*
 * Lose screen for campaign levels, showing the mission number and offering restart, campaign map
 * or main menu. On Hard difficulty Open hides the three buttons and shows the
 * HardAndYouTubeChannel text instead. A coroutine started from Update waits TimerMessage seconds
 * of real time and then shows the buttons again. OnEnable pauses the game, so only a real-time
 * wait lets that timer run. OnDisable brings back WinColor and hides the panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LoseCampaignView : GenericViews
{
    public GameObject TopPanel;
    public GameObject WinLosePanel;
    public Text nrMission;
    public Text HardAndYouTubeChannel;
    public Image winLoseImage;
    public Button restartButton;
    public Button campaignButton;
    public Button mainMenuButton;
    public Color LoseColor = new Color32(255, 72, 0, 255);
    public Color WinColor = new Color32(255, 151, 28, 255);
    public Sprite loseSprite;

    private Animator anim;
    private string BackgroundTagAnimation = "background";

    private float TimerMessage = 2.5f;

    #region Activate RestartView Campaign

    /// <summary>
    /// Shows the message or the buttons, never both: true hides the message and shows the parents
    /// of the three buttons, false does the reverse.
    /// </summary>
    public void ActivateRestartMenuCampaign(bool ActivateMenu)
    {
        HardAndYouTubeChannel.gameObject.SetActive(!ActivateMenu);
        restartButton.transform.parent.gameObject.SetActive(ActivateMenu);
        campaignButton.transform.parent.gameObject.SetActive(ActivateMenu);
        mainMenuButton.transform.parent.gameObject.SetActive(ActivateMenu);

    }
    #endregion
    public void OpenYouTubeChannel()
    {
        Application.OpenURL(GameManager.Instance.GetYoutubeLevelUrl());
    }

    public override void Open()
    {
        viewTextName.color = LoseColor;
        TopPanel.SetActive(false);
        WinLosePanel.SetActive(true);
        winLoseImage.sprite = loseSprite;
        // currentCampaignLevel is zero-based, so a value of 0 shows as mission "1".
        nrMission.text = ((int)GameManager.Instance.currentCampaignLevel + 1).ToString();
        SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.LoseGame);

        if (GameManager.Instance.currentDificulty == Difficulty.Hard)
        {
            ActivateRestartMenuCampaign(false);
            HardAndYouTubeChannel.gameObject.SetActive(true);
        }
        else
        {
            ActivateRestartMenuCampaign(true);
        }

        base.Open();

      
    }
    void Update()
    {
        StartCoroutine(CoolDownMessageYouTube());
    }

    /// <summary>
    /// WaitForSecondsRealtime ignores timeScale, so the 2.5 seconds pass even while the pause from
    /// OnEnable holds; after it the buttons reappear whatever the difficulty.
    /// </summary>
    private IEnumerator CoolDownMessageYouTube()
    {
        yield return new WaitForSecondsRealtime(TimerMessage);
        ActivateRestartMenuCampaign(true);
    }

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
    private void ToCampaignView()
    {
        // The level is destroyed before the campaign map (MapView) opens.
        Singleton<GameManager>.Instance.DestroyCurrentLevel();
        GUIManager.CampaignMenuWindowViewController.Open((int)CampaignViewsEnum.MapView);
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

    #region Enable Disable
    protected override void Awake()
    {
        // Needs an object tagged "background" with an Animator beneath it for ToMainMenu; each
        // button gets its action listener before the button sound.
        anim = GameObject.FindGameObjectWithTag(BackgroundTagAnimation).GetComponentInChildren<Animator>();
        restartButton.onClick.AddListener(() => OnRestart());
        campaignButton.onClick.AddListener(() => ToCampaignView());
        mainMenuButton.onClick.AddListener(() => ToMainMenu());

        restartButton.onClick.AddListener(() => SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons));
        campaignButton.onClick.AddListener(() => SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons));
        mainMenuButton.onClick.AddListener(() => SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons));

        base.Awake();
    }

    protected override void OnEnable()
    {
        // Pauses gameplay while the screen is visible; OnRestart resumes it, leaving the level restores the speed.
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
