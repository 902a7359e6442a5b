/*
 * Shows the horde high-score leaderboards in four variants (all-time, weekly, monthly, seasonal)
 * as rows under a scroll view, and lets the player share a screenshot of them. Choosing a variant
 * sets LeaderboardController.Instance.leaderboardType, and every later step reads that value. If
 * the local cache for the type is empty, the view clears the rows, asks the controller to update,
 * waits for usersDownload and builds rows from LeaderboardController.LeaderboardUsers(). Otherwise
 * it rebuilds the rows at once. Sharing hides the buttons, captures the screen, uploads it through
 * Net, waits for IsCompleted, hands a link to NativeShare or FacebookController and then
 * deactivates the view.
 */
using Invader.Net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardsView : Singleton<LeaderboardsView>
{ 
    /// <summary>
    /// Per-type copy of the last list built into rows; CreateLeaderboardContaint overwrites it from
    /// the controller, so OpenLeaderboardType mostly uses it to tell whether a type was loaded yet
    /// (Count 0 means fetch).
    /// </summary>
    private Dictionary<LeaderboardType,List<UserView>> leaderboardUsers = new Dictionary<LeaderboardType, List<UserView>>()
    {
        { LeaderboardType.hordeHighscore,  new List<UserView>() },
        { LeaderboardType.hordeHighscoreWeekly, new List<UserView>() },   
        { LeaderboardType.hordeHighscoreMonthly, new List<UserView>() },
        { LeaderboardType.hordeHighscoreSeasonal, new List<UserView>() }
    };
    /// <summary>
    /// Set by OpenLeaderBoard; OnDisable only undoes the menu chains when this is true, then clears
    /// it.
    /// </summary>
    private bool playAnimation;
    /// <summary>
    /// Variant chosen by the side buttons; PostLeaderboardFB casts it to int to index its score and
    /// label arrays, so those arrays must keep the same order as the enum values.
    /// </summary>
    private LeaderboardType leaderboardPanel;

    [Header("Prefabs")]
    public GameObject linePrefabLeaderboard;
    public GameObject dotsPrefabLeaderboard;

    [Header("Views")]
    public RectTransform containtScrollView;
    public int nrOfPlayers = 10;
    public Sprite[] starsImages;
    public Button refreshButton;
    public Button closeButton;
    public Button shareFacebookButton;
    public Button shareOnDifferentPlatformButton;

    public Button[] leftButtons;

    public bool IsFake;

    public Text leaderboardText;
    public string[] leaderboardTitles;
    public Image[] imageButtons;

    void Start()
    {
        // Starts on the all-time variant, so a Facebook share before any side button is pressed
        // uses the all-time score.
        leaderboardPanel = LeaderboardType.hordeHighscore;
        DontDestroyOnLoad(this.gameObject);

        refreshButton.onClick.AddListener(() => StartCoroutine(GetUsersLeaderboard()));
        closeButton.onClick.RemoveAllListeners();
        closeButton.onClick.AddListener(ToBackButtonPressed);

        shareFacebookButton.onClick.RemoveAllListeners();
        shareFacebookButton.onClick.AddListener(() => StartCoroutine(PostLeaderboardFB()));

        shareOnDifferentPlatformButton.onClick.RemoveAllListeners();
        shareOnDifferentPlatformButton.onClick.AddListener(() => StartCoroutine(PostLeaderboardOnAnyPlatform()));
        
        // OpenPanel maps these to variants as 0 weekly, 1 monthly, 2 all-time, 3 seasonal; the
        // fixed indexes need leftButtons to hold at least four entries.
        leftButtons[0].onClick.AddListener(() => OpenPanel(0));
        leftButtons[1].onClick.AddListener(() => OpenPanel(1));
        leftButtons[2].onClick.AddListener(() => OpenPanel(2));
        leftButtons[3].onClick.AddListener(() => OpenPanel(3));

        for (int i = 0; i < leftButtons.Length; i++)
        {
            // Each side button gets a second listener for the page sound; the lambda does not use
            // i, so no loop variable is captured.
            leftButtons[i].onClick.AddListener(() => SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.ChangePageBook));
        }
    }

    public void UserLogoutCleanUp()
    {
        // Only the controller's list for the current type is cleared here, while the local cache
        // is reset for every type below.
        LeaderboardController.Instance.users[Singleton<LeaderboardController>.Instance.leaderboardType].Clear();

        // Casts 0 to count-1 to LeaderboardType, which relies on the enum values running
        // consecutively from 0; assigning through the indexer also adds any key the initial
        // dictionary lacks.
        for (int i = 0; i < Enum.GetNames(typeof(LeaderboardType)).Length; i++)
        {
            leaderboardUsers[(LeaderboardType)i] = new List<UserView>();
        }
        DeleteLeaderboard();
    }

    public void OpenLeaderBoard(bool playAnim)
    {
        playAnimation = playAnim;
        // Chains and drop-down play only on request; the flag is kept so OnDisable can reverse
        // them.
        if (playAnimation)
        {
            GUIManager.CampaignMenuWindowViewController.ActivateChains(true);
            GUIManager.CampaignMenuWindowViewController.PlayDropDownAnimation();
        }
        if (!GameManager.Instance.LoggedIn)
        {
            shareFacebookButton.gameObject.SetActive(false);
        }


        gameObject.SetActive(true);
    }


    private IEnumerator GetUsersLeaderboard()
    {
        LoadingController.Instance.IsLoading(true, true);

        // Old rows are removed before the download so stale entries never sit beside new ones.
        DeleteLeaderboard();
        LeaderboardController.Instance.UpdateUsers();

        // Time scale is forced to 1 during the wait and put back afterwards, so a caller paused at
        // timeScale 0 returns to 0.
        float prevTimescale = Time.timeScale;
        Time.timeScale = 1f;
        yield return new WaitUntil(() => LeaderboardController.Instance.usersDownload == true);
        Time.timeScale = prevTimescale;

        // Without internet no rows are built, leaving the list empty after the delete above.
        if (Net.Net.Instance.HasInternet)
            CreateLeaderboardContaint();

        LoadingController.Instance.IsLoading(false, true);
        // After each refresh the rate-app prompt appears until UserGame.RateApp is set.
        if (!GameManager.Instance.UserGame.RateApp)
        {
            NotificationController.Instance.RateAppNotification();
        }
    }

   

    #region [   SCREEN SHOT, MULTI PLATFORMS, FB  ]
    private IEnumerator PostLeaderboardOnAnyPlatform()
    {
        string fileName = "ShareLeaderBoardImage.png";

        // Buttons are hidden so they do not appear in the captured image, and are shown again once
        // the upload completes.
        shareFacebookButton.gameObject.SetActive(false);
        shareOnDifferentPlatformButton.gameObject.SetActive(false);
        closeButton.gameObject.SetActive(false);
        refreshButton.gameObject.SetActive(false);

        yield return StartCoroutine(ScreenShot(fileName));
        // ScreenShot only starts the upload; this waits for Net to report completion, and
        // ResetResponses clears that state so the next upload waits again.
        yield return new WaitUntil(() => Net.Net.Instance.IsCompleted == true);

        Net.Net.Instance.ResetResponses();
        NativeShare.Instance.ShareOnMultiplePlatforms(Net.Net.Instance.amazonStorageURL + fileName);

        LoadingController.Instance.IsLoading(false, true);
        shareFacebookButton.gameObject.SetActive(true);
        shareOnDifferentPlatformButton.gameObject.SetActive(true);
        closeButton.gameObject.SetActive(true);
        refreshButton.gameObject.SetActive(true);

        // Deactivating the view triggers OnDisable; GameObject.Find only finds active objects, so
        // the view must still be shown here.
        GameObject.Find("LeaderboardsView").SetActive(false);
    }

    private IEnumerator PostLeaderboardFB()
    {
        
        double highPositionScore = GameManager.Instance.UserGame.ProgressHorde.HighPosition.Score;
        double highPositionWeeklyScore = GameManager.Instance.UserGame.ProgressHorde.WeeklyPosition.Score;
        double highPositionMonthlyScore = GameManager.Instance.UserGame.ProgressHorde.MonthlyPosition.Score;
        double highPositionSeasonalScore = GameManager.Instance.UserGame.ProgressHorde.SeasonalPosition.Score;

        double[] userScores = { highPositionScore, highPositionWeeklyScore, highPositionMonthlyScore, highPositionSeasonalScore };
        string[] scoreTexts = { string.Empty, "Weekly ", "Monthly ", "Seasonal " };

        // The time-stamped name (yyyy-MM-dd-HHmmss plus .png) gives each Facebook share its own
        // upload.
        string fileName = DateTime.Now.ToString("yyyy-MM-dd-HHmmss")+".png";

        shareFacebookButton.gameObject.SetActive(false);
        shareOnDifferentPlatformButton.gameObject.SetActive(false);
        closeButton.gameObject.SetActive(false);
        refreshButton.gameObject.SetActive(false);

        yield return StartCoroutine(ScreenShot(fileName));
        yield return new WaitUntil(() => Net.Net.Instance.IsCompleted == true);

        LoadingController.Instance.IsLoading(false, true);
        Net.Net.Instance.ResetResponses();
        // The site link uses the name without its extension: splitting "X.png" on '.' gives "X",
        // and the timestamp format contains no dots.
        string fileNameModified = fileName.Split('.')[0];
        
        // Picks the stored score for the current variant, e.g. with leaderboardPanel at 2 the
        // third entries, MonthlyPosition.Score and "Monthly ", are used; the int cast below drops
        // any fraction.
        double userScore = Security.GetBijectiveValue(userScores[(int)leaderboardPanel]);

        FacebookController.Instance.FBShareLeaderboard((int)userScore, Net.Net.Instance.hoomansWebSiteUrl + fileNameModified, scoreTexts[(int)leaderboardPanel]);

        shareFacebookButton.gameObject.SetActive(true);
        shareOnDifferentPlatformButton.gameObject.SetActive(true);
        closeButton.gameObject.SetActive(true);
        refreshButton.gameObject.SetActive(true);

        GameObject.Find("LeaderboardsView").SetActive(false);
    }

    private IEnumerator ScreenShot(string fileName)
    {
        // Waiting for the end of the frame lets ReadPixels copy the fully rendered screen with the
        // buttons already hidden.
        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;
        // Screen-sized texture without mipmaps; EncodeToJPG at quality 30 keeps the upload small,
        // and Destroy frees the texture once the bytes exist.
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        // read screen contents into the texture
        tex.Apply();
        byte[] bytes = tex.EncodeToJPG(30);

        Destroy(tex);

        // Loading is switched on here and switched off by the calling share coroutine after
        // IsCompleted.
        LoadingController.Instance.IsLoading(true, true);
        Net.Net.Instance.PostObject(fileName, bytes);
    }
    #endregion

    #region[   ANIMATIONS ENABLE / DISABLE  ]
    private void OnEnable()
    {
        // Every activation reopens the controller's current type, so the last chosen variant is
        // reloaded or rebuilt.
        OpenLeaderboardType(LeaderboardController.Instance.leaderboardType);
    }

    protected void OnDisable()
    {
        if (playAnimation)
        {
            GUIManager.CampaignMenuWindowViewController.ActivateChains(false);
            GUIManager.CampaignMenuWindowViewController.SetToggleToFalse();
        }
        playAnimation = false;
    }
    #endregion

    #region[   OPEN LEADERBOARD TYPES  ]
    /// <summary>
    /// Open user leaderboard type: Default, Weekly, Monthly, Seasonal
    /// </summary>
    private void OpenLeaderboardType(LeaderboardType type)
    {
        // Set first because GetUsersLeaderboard, CreateLeaderboardContaint and UpdateTexts all
        // read the type from the controller.
        LeaderboardController.Instance.leaderboardType = type;

        if (leaderboardUsers[LeaderboardController.Instance.leaderboardType].Count <= 0)
        {
            StartCoroutine(GetUsersLeaderboard());
           
        }
        else
        {
            DeleteLeaderboard();
            CreateLeaderboardContaint();
        }

    }
    #endregion
    #region[   BUTTONS  ]

    private void ToBackButtonPressed()
    {
        gameObject.SetActive(false);
    }
    #endregion

    #region [    CREATE LEADERBOARD    ]
    private void CreateLeaderboardContaint()
    {
        
        leaderboardUsers[LeaderboardController.Instance.leaderboardType] = LeaderboardController.Instance.LeaderboardUsers();

        // An empty result gets one placeholder row: all texts are blanked, the hint goes in the
        // third text, and index 50 makes SetStarImage hide the star and keep the background.
        if (leaderboardUsers[LeaderboardController.Instance.leaderboardType].Count <= 0)
        {
            GameObject leaderboardLine = Instantiate(linePrefabLeaderboard);
            leaderboardLine.transform.SetParent(containtScrollView.transform, false);
            Text[] texts = leaderboardLine.GetComponentsInChildren<Text>();
            for (int t = 0; t < texts.Length; t++)
            {
                texts[t].text = string.Empty;   
            }
            texts[2].text = "Press Refresh to get top 10 users and your score.";
            SetStarImage(50, leaderboardLine);
        }

        for (int i = 0; i < leaderboardUsers[LeaderboardController.Instance.leaderboardType].Count; i++)
        {
            // The eleventh entry (i == 10) ends the list for guests; for logged-in users a dots
            // row is inserted before it to separate the top ten from later entries.
            if (i == 10)
            {
                if (!GameManager.Instance.LoggedIn)
                    break;
                   
                GameObject leaderboardLine = Instantiate(dotsPrefabLeaderboard);
                leaderboardLine.transform.SetParent(containtScrollView.transform,false);
            }

            GameObject leaderboardLineUsers = Instantiate(linePrefabLeaderboard);
            leaderboardLineUsers.transform.SetParent(containtScrollView.transform, false);
            Text[] texts = leaderboardLineUsers.GetComponentsInChildren<Text>();
            // Only rows whose prefab yields exactly five Text components are filled, matching the
            // five columns UpdateTexts writes.
            if(texts.Length == 5)
            {
                UpdateTexts(texts, i);
                SetStarImage(i, leaderboardLineUsers);
            }
            
        }

    }

    private void DeleteLeaderboard()
    {
        // The count is read once, and Destroy is deferred to the end of the frame, so childCount
        // and GetChild(i) stay valid for the whole loop.
        int childrens = containtScrollView.transform.childCount;

        for (int i = 0; i < childrens; i++)
        {
            Transform child = containtScrollView.GetChild(i);
            Destroy(child.gameObject);
        }
    }

    private void SetStarImage(int indexCurrent, GameObject prefabLeaderboardLine)
    {
        // images[0] is the row background and images[1] the star; ranks 0, 1 and 2 take
        // starsImages 2, 1 and 0, and any other rank hides the star.
        Image[] images = prefabLeaderboardLine.GetComponentsInChildren<Image>();

        switch (indexCurrent)
        {
            case 0:

                images[1].sprite = starsImages[2];
                break;

            case 1:

                images[1].sprite = starsImages[1];
                break;

            case 2:

                images[1].sprite = starsImages[0];
                break;

            default:

                images[1].gameObject.SetActive(false);
                break;
        }

        // Odd rows lose their background, which gives stripes: rows 0, 2 and 4 keep it, rows 1, 3
        // and 5 do not.
        if (indexCurrent % 2 != 0)
            images[0].enabled = false;

    }

    private void UpdateTexts(Text[] texts, int indexCurrent)
    {
        // Columns are rank, username, invaders slain, waves survived and score; indexCurrent must
        // be below the cached list's count.
        texts[0].text = leaderboardUsers[LeaderboardController.Instance.leaderboardType][indexCurrent].Index.ToString();
        texts[1].text = leaderboardUsers[LeaderboardController.Instance.leaderboardType][indexCurrent].Username;
        texts[2].text = leaderboardUsers[LeaderboardController.Instance.leaderboardType][indexCurrent].InvadersSlain.ToString();
        texts[3].text = leaderboardUsers[LeaderboardController.Instance.leaderboardType][indexCurrent].WavesSurvived.ToString();
        texts[4].text = leaderboardUsers[LeaderboardController.Instance.leaderboardType][indexCurrent].Score.ToString();

        // The top row's score, and every text of the row whose username matches the player's, are
        // tinted (208, 29, 0); an empty player name matches no row.
        if (indexCurrent == 0)
        {
            texts[4].color = new Color32(208, 29, 0, 255);
        }

        if (!string.IsNullOrEmpty(GameManager.Instance.UserGame.Username) && GameManager.Instance.UserGame.Username == leaderboardUsers[LeaderboardController.Instance.leaderboardType][indexCurrent].Username)
        {
            for (byte i = 0; i < texts.Length; i++)
            {
                texts[i].color = new Color32(208, 29, 0, 255);
            }
                      
        }

    }
    #endregion

    private void OpenPanel(byte index)
    {
        // leaderboardTitles is indexed by button index, not by LeaderboardType.
        leaderboardText.text = leaderboardTitles[index];
        switch (index)
        {   
            case 0:
                OpenLeaderboardType(LeaderboardType.hordeHighscoreWeekly);
                // Stored after the rows are opened; the Facebook share reads this to pick its
                // score and label.
                leaderboardPanel = LeaderboardType.hordeHighscoreWeekly;
                break;
                         
            case 1:
                OpenLeaderboardType(LeaderboardType.hordeHighscoreMonthly);
                leaderboardPanel = LeaderboardType.hordeHighscoreMonthly;
                break;
                        
            case 2:
                OpenLeaderboardType(LeaderboardType.hordeHighscore);
                leaderboardPanel = LeaderboardType.hordeHighscore;
                break;
                 
            case 3:
                OpenLeaderboardType(LeaderboardType.hordeHighscoreSeasonal);
                leaderboardPanel = LeaderboardType.hordeHighscoreSeasonal;
                break;
        }

        ChangeImageButon(index);
    }

    private void ChangeImageButon(byte index)
    {
        // The selected button shows its overlay from imageButtons and hides its own image, and the
        // rest do the reverse; leftButtons is indexed with the same i, so it needs at least as
        // many entries as imageButtons.
        for (byte i = 0; i < imageButtons.Length; i++)
        {
            if (i == index)
            {
                imageButtons[i].enabled = true;
                leftButtons[i].image.enabled = false;
            }
            else
            {
                imageButtons[i].enabled = false;
                leftButtons[i].image.enabled = true;
            }

        }

    }
}
