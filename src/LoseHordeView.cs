/*
 * Shows the horde-mode defeat screen. Each enable pays out medallions for the waves reached,
 * pauses the game and wires the share button. Open tints the title, hides the top panel and logs
 * the result. In Awake the restart, leaderboard and main-menu buttons each get an action listener
 * and then a click sound. Restart resumes game speed before reloading the level, because enabling
 * this view paused it.
 */
using UnityEngine;
using UnityEngine.UI;
using ShopInfo;
using Facebook.Unity;
using Net;

public class LoseHordeView : GenericViews {

    public GameObject TopPanel;
    public Button leaderboardButton;
    public Button restartButton;
    public Button mainMenuButton;
    public Button shareButton;
    public Color colorTitle;
    private Animator anim;

    // Тэг объекта на менюшке у которого нужно проверить анимацию
    string BackgroundTagAnimation = "background";


    public override void Open() {
        base.Open();
        viewTextName.color = colorTitle;
        TopPanel.SetActive(false);
        // The share button is shown only for a logged-in player; OnEnable decides whether it gets
        // a listener.
        shareButton.gameObject.SetActive(Singleton<GameManager>.Instance.LoggedIn);

        // Sound and analytics errors are swallowed so they cannot break the opening, which
        // base.Open has already done.
        try {
            Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.LoseGame);
            // The logged label uses Wave - 1, the same value the medallion reward uses, e.g. Wave
            // 12 logs "Waves 11".
            Singleton<FacebookHandler>.Instance.googleAnalytics.LogEvent(Singleton<GameManager>.Instance.gameMode.ToString(), "Waves " + (Singleton<HordeManager>.Instance.Wave - 1).ToString(), string.Empty, 1L);
        }
        catch (System.Exception) {
        }
    }

    protected override void Awake() {
        base.Awake();
        anim = GameObject.FindGameObjectWithTag(BackgroundTagAnimation).GetComponentInChildren<Animator>();
        leaderboardButton.onClick.AddListener(() => ToLeaderboard());
        restartButton.onClick.AddListener(() => OnRestart());
        mainMenuButton.onClick.AddListener(() => ToMainMenu());
        leaderboardButton.onClick.AddListener(() => Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons));
        restartButton.onClick.AddListener(() => Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons));
        mainMenuButton.onClick.AddListener(() => Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons));
    }

    protected override void OnDisable() {
        if (this.TopPanel.activeInHierarchy) {
            this.TopPanel.SetActive(false);
        }
        shareButton.gameObject.SetActive(false);
        base.OnDisable();
    }

    protected override void OnEnable() {
        // The saved high score goes through Security.GetBijectiveValue and is cast to int when
        // shared.
        double userScore = Security.GetBijectiveValue(Singleton<GameManager>.Instance.UserGame.ProgressHorde.HighPosition.Score);

        // Listeners are cleared first so repeated enables do not stack share handlers.
        shareButton.onClick.RemoveAllListeners();
        if (Singleton<GameManager>.Instance.LoggedIn) {
            shareButton.onClick.AddListener(() => Singleton<FacebookController>.Instance.FBShare((int)userScore));

        }

        // Runs on every enable, so each showing of this view adds the reward again.
        RewardHordeModeAccordingToLastWaveDone();

        Singleton<GameSpeeds>.Instance.GameMenuPauseGame();

        this.closeButton.gameObject.SetActive(false);
        base.OnEnable();
    }

    private void RewardHordeModeAccordingToLastWaveDone()
    {
        // Tiers use Wave - 1: below 10 gives nothing, 10–19 gives 5, 20–29 gives 10, 30–39 gives
        // 15, 40 and above gives 20. For example Wave 25 gives wave 24 and 10 medallions.
        int wave = Singleton<HordeManager>.Instance.Wave - 1;

        if (wave >= 10 && wave < 20)
        {
            Singleton<GameManager>.Instance.UserGame.Medallions += 5;
        }
        else if (wave >= 20 && wave < 30)
        {
            Singleton<GameManager>.Instance.UserGame.Medallions += 10;
        }
        else if (wave >= 30 && wave < 40)
        {
            Singleton<GameManager>.Instance.UserGame.Medallions += 15;
        }
        else if (wave >= 40)
        {
            Singleton<GameManager>.Instance.UserGame.Medallions += 20;
        }

    }

    void OnRestart() {

        // Unpauses first, undoing the pause from OnEnable, then rebuilds the level and opens the
        // in-game menu.
        Singleton<GameSpeeds>.Instance.GameMenuResumeGame();
        Singleton<GameManager>.Instance.RestartCurrentLevel();

        GUIManager.GameMenuWindowViewController.Open((byte)GameMenuWindows.MenuGame);
    }

    void ToLeaderboard() {
        if (!Singleton<Net.Net>.Instance.HasInternet) {
            //Net is off
            string message = Messages.errorMessages[EnumType.ErrorMessages.NotInternet];

            Singleton<NotificationController>.Instance.MessageNotification(message, string.Empty);
            return;
        }

        // Opens the leaderboard only when it is not already active, so a second tap does nothing.
        if (!GUIManager.Instance.LeaderboardsView.gameObject.activeInHierarchy) {
            GUIManager.Instance.LeaderboardsView.OpenLeaderBoard(false);
        }

    }

    void ToMainMenu() {
        Singleton<GameManager>.Instance.DestroyCurrentLevel();

        GUIManager.MainMenuWindowViewController.Open((byte)MainMenuWindows.TapScreenForStart);

        // Only when layer 0 is in the "parallax" state is the background switched to
        // "ParallaxBackground".
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("parallax")) {
            anim.Play("ParallaxBackground");
        }
    }
}
