/*
 * Holds the current player's data and the loaded balance values, and builds the level object for
 * campaign, horde and arena modes. SetUser picks the user (the one passed in, the saved offline
 * file, or a bundled default) and then loads enemies, towers, spells and arena skills, either by
 * an online request or from bundled JSON resources. The offline path sets the network helper's
 * completed flag and OpenMain state, which MainThreads.Update acts on to open the main menu.
 * Choosing a campaign level or an arena bundle stores it and clears the other. CreateCampaignLevel
 * dispatches on gameMode; each mode fetches its values online when logged in with a connection,
 * otherwise from bundled JSON, and then instantiates the prefab indexed by the selection's enum
 * value. Online steps show the loading view, wait until the network helper reports completion, and
 * then reset its responses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Net;
using UnityEngine;

public class GameManager : Singleton<GameManager>
{
    public GameManager()
    {
    }
    public GameObject background;
    /// <summary>
    /// Current player's data; it is null after LogOutUser and until SetUser runs, so anything that
    /// dereferences it, such as GetUserPendingRewards or MainThreads.OpenMainMenu, needs SetUser
    /// first.
    /// </summary>
    public UserGame UserGame;
    /// <summary>
    /// Set true by MainThreads.LoginUser and false by LogOutUser; together with the connection it
    /// decides whether values and levels are requested online or read from bundled JSON.
    /// </summary>
    public bool LoggedIn;
    /// <summary>
    /// Indexed by the numeric value of CampaignLevel, so the array order must follow the enum
    /// order; arenaModePrefab is indexed the same way by ArenaBundle.
    /// </summary>
    public GameObject[] levelCampaignPrefabs;
    public GameObject hordeModePrefab;
    public GameObject[] arenaModePrefab;
    /// <summary>
    /// The one live level instance; DestroyCurrentLevel removes it, and RestartCurrentLevel acts
    /// only while it is set.
    /// </summary>
    public GameObject currentLevel;
    public GameMode gameMode;
    public Campaign currentCampaign;
    public Difficulty currentDificulty;
    public object PlayersSettings { get; private set; }
    public Enemies Enemies;
    public Towers Towers;
    public Spells Spells;
    public LevelMap currentCampaignLevelValues;
    public LevelHordeController hordeLevelValues;
    public LevelMapArena CurrentArenaLevelValues;
    /// <summary>
    /// Only one of these two selections is kept at a time: choosing either one resets the other to
    /// None through ChangeLevelSelected.
    /// </summary>
    public CampaignLevel currentCampaignLevel = CampaignLevel.None;
    public ArenaBundle CurrentArenaLevel = ArenaBundle.None;
    public ArenaSkills currentArenaSkills;
    public SocialPoints SocialPoints;
    public YoutubeUrlAddresses YoutubeUrls;
    public bool IsShowTutorialFirst = false;

    private void Start()
    {
        // Looked up by tag once; DestroyCurrentLevel and RestartCurrentLevel toggle it, so an
        // object tagged background must exist in the scene when Start runs.
        background = GameObject.FindGameObjectWithTag("background");
    }

    public void SetUser(UserGame user, bool isOffline)
    {
        // Saved offline user, stored under persistentDataPath followed by /offlineUser.json.
        var filePath = Application.persistentDataPath + offlineFileName;

        // Online, the passed user is taken as is; offline, the saved file is used, and a first
        // offline run with no file starts from the bundled default user.
        UserGame = isOffline == false ? user : File.Exists(filePath) ? OfflineUser() : CreateUser();

        // Runs after UserGame is set; loads the balance values online or offline and, on the
        // offline path, signals MainThreads to open the main menu.
        GameValues();
    }

    public UserGame CreateUser()
    {
        var dataUser = Resources.Load<TextAsset>("JSON/User/user");
        var user = JsonUtility.FromJson<UserGame>(dataUser.text);
        // The bundled user gets a freshly parsed default arena skill set, so every new user starts
        // with the default skill values.
        user.ArenaSkills = MainThreads.Instance.GetArenaSkills();
        return user;
    }

    public static string offlineFileName = "/offlineUser.json";

    public UserGame OfflineUser()
    {
        var filePath = Application.persistentDataPath + offlineFileName;
        var dataAsJson = File.ReadAllText(filePath);
        var userLocal = JsonUtility.FromJson<UserGame>(dataAsJson);
        // Saved users with no defense skill, or with an empty poison damage list, get the default
        // arena skills loaded from resources.
        if (userLocal.ArenaSkills.defenseSkill == null || userLocal.ArenaSkills.defenseSkill.PoisonSkill.DamageSkill.Count < 1)
        {
            userLocal.ArenaSkills = MainThreads.Instance.GetArenaSkills();
        }
        // A saved user with exactly 22 achievements gets the 28 entries below appended, giving 50;
        // the count then no longer equals 22, so the extension happens once per saved file. List
        // positions must match index lookups such as the social achievement in
        // MainThreads.LoginUser.
        if (userLocal.AchievementsUser.Achievements.Count == 22)
        {
            var achievementList = new[]
            {
                    AchievementName.One_Down,
                    AchievementName.Three_Down,
                    AchievementName.Five_Down,
                    AchievementName.Ten_Pieces,
                    AchievementName.Twenty_Pieces,
                    AchievementName.Thirty_Pieces,
                    AchievementName.Production_Line,
                    AchievementName.Ten_Waves,
                    AchievementName.Twenty_Waves,
                    AchievementName.Thirty_Waves,
                    AchievementName.Fourty_Waves,
                    AchievementName.Fifty_Waves,
                    AchievementName.Sixty_Waves,
                    AchievementName.Build_Them_All,
                    AchievementName.Full_Decked,
                    AchievementName.Economic_Way,
                    AchievementName.Control_Yourself,
                    AchievementName.Just_Once,
                    AchievementName.Ant_Lover,
                    AchievementName.Archer_Master,
                    AchievementName.Flawless,
                    AchievementName.Scottish_Descent,
                    AchievementName.Top_100_Weekly ,
                    AchievementName.Top_30_Weekly,
                    AchievementName.Top_10_Weekly,
                    AchievementName.Top_100_Monthly,
                    AchievementName.Top_30_Monthly,
                    AchievementName.Top_10_Monthly
            };
            for (int i = 0; i < achievementList.Length; i++)
            {
                var achievment = new AchievementUser();
                achievment.Name = achievementList[i];
                userLocal.AchievementsUser.Achievements.Add(achievment);
            }
        }
        return userLocal;
    }

    public void LogOutUser()
    {
        // Ends the Facebook session and deletes the stored username and session token, so
        // LoginSignupController.Start finds nothing and skips its automatic login.
        Facebook.Unity.FB.LogOut();
        PlayerPrefs.DeleteKey("username");
        PlayerPrefs.DeleteKey("sessionToken");
        PlayerPrefs.Save();
        // Clears both the game user and the network helper's user, so nothing from this account
        // stays loaded.
        UserGame = null;
        Net.Net.Instance.userParse = null;
        LoggedIn = false;
    }

    #region LEVELS
    public void CreateCampaignLevel()
    {
        // Dispatch on the mode chosen beforehand; GameMode.None and any other value create nothing
        // and leave currentLevel as it was.
        switch (gameMode)
        {
            case GameMode.CampaignMode:
                GetCampaignLevel();
                break;
            case GameMode.HordeMode:
                GetHordeLevel();
                break;
            case GameMode.ArenaMode:
                GetArenaLevel();
                break;
            case GameMode.None:
                break;
            default:
                break;
        }
    }

    public void RestartCurrentLevel()
    {
        // Restart applies only while a level is running. The old level is destroyed before the new
        // one is built, and the background is hidden again because DestroyCurrentLevel has just
        // shown it. On the online path the new level appears only after the coroutine's request
        // completes.
        if (currentLevel != null)
        {
            DestroyCurrentLevel();
            CreateCampaignLevel();
            background.SetActive(false);
        }
    }

    public void DestroyCurrentLevel()
    {
        // Inside the game window the tutorial toggle is switched off whenever a level is
        // destroyed.
        if (GUIManager.Instance.currWindow == Windows.GameWindow)
        {
            GUIManager.GameMenuWindowViewController.tutorialToggle.isOn = false;
        }
        if (currentLevel != null)
        {
            // DestroyImmediate removes the level at once rather than at the end of the frame, so
            // RestartCurrentLevel can build the new one in the same frame without two levels
            // existing.
            DestroyImmediate(currentLevel);
        }
        // Every way out of a level comes here first: the next window's views look for the background when built.
        background.SetActive(true);
    }

    public void SetCampaignLevel(CampaignLevel campaignLevelValue)
    {
        // The named argument leaves arena at its default, so choosing a campaign level also resets
        // CurrentArenaLevel to None.
        SelectLevel(campaign: campaignLevelValue);
    }

    public void SetArenaLevel(ArenaBundle arenaLevelValue)
    {
        SelectLevel(arena: arenaLevelValue);
    }

    public void SetDefaultCampaignLevel()
    {
        // The asset is the enum name of currentCampaignLevel under JSON/Levels. With no such
        // asset, Resources.Load returns null and reading its text throws, so a real level must be
        // selected first.
        var tempLevelJson = Resources.Load<TextAsset>("JSON/Levels/" + currentCampaignLevel.ToString());
        currentCampaignLevelValues = JsonUtility.FromJson<LevelMap>(tempLevelJson.text);
    }

    public void SetDefaultHordeLevel()
    {
        var tempLevelJson = Resources.Load<TextAsset>("JSON/Levels/levelHorde");
        hordeLevelValues = JsonUtility.FromJson<LevelHordeController>(tempLevelJson.text);
    }

    public void SetDefaultArenaLevel()
    {
        // Same scheme as the campaign: the ArenaBundle enum name picks a file under
        // JSON/LevelsArena.
        var tempLevelJson = Resources.Load<TextAsset>("JSON/LevelsArena/" + CurrentArenaLevel.ToString());
        CurrentArenaLevelValues = JsonUtility.FromJson<LevelMapArena>(tempLevelJson.text);
    }

    public void YoutubeUrlsDefault()
    {
        var tempUrlsJson = Resources.Load<TextAsset>("JSON/Social/youtubeUrls");
        YoutubeUrls = JsonUtility.FromJson<YoutubeUrlAddresses>(tempUrlsJson.text);
    }

    public string GetYoutubeLevelUrl()
    {
        // Looks up the video link for the selected campaign level in the YoutubeUrls object filled
        // by YoutubeUrlsDefault or by the online request.
        return YoutubeUrls.GetYoutubeUrl(currentCampaignLevel);
    }

    #endregion LEVELS

    #region DEFAULT

    /// <summary>
    /// Each of these default loaders replaces its field with a new object parsed from a bundled
    /// JSON resource, discarding whatever values the field held before.
    /// </summary>
    public void EnemiesValueDefault()
    {
        var tempEnemiesJson = Resources.Load<TextAsset>("JSON/Enemies/enemies");
        Enemies = JsonUtility.FromJson<Enemies>(tempEnemiesJson.text);
    }

    public void TowersValueDefault()
    {
        var tempTowersJson = Resources.Load<TextAsset>("JSON/Towers/towers");
        Towers = JsonUtility.FromJson<Towers>(tempTowersJson.text);
    }

    public void SpellsValueDefault()
    {
        var tempSpellsJson = Resources.Load<TextAsset>("JSON/Spells/spells");
        Spells = JsonUtility.FromJson<Spells>(tempSpellsJson.text);
    }
    public void ArenaSkillsValueDefault()
    {
        var tempSkillsJson = Resources.Load<TextAsset>("JSON/Arena/arenaSkills");
        currentArenaSkills = JsonUtility.FromJson<ArenaSkills>(tempSkillsJson.text);
    }

    #endregion DEFAULT

    #region LEVEL
    private void GetCampaignLevel()
    {
        // The level is fetched online only when logged in and connected; otherwise the bundled
        // values are loaded and the prefab is built right away.
        if (LoggedIn && Net.Net.Instance.HasInternet)
        {
            StartCoroutine(GetOnlineCampaignLevel());
        }
        else
        {
            SetDefaultCampaignLevel();
            // The enum value is the prefab index: a level whose numeric value is 3 uses
            // levelCampaignPrefabs[3].
            currentLevel = Instantiate(levelCampaignPrefabs[(int)currentCampaignLevel]);
            currentLevel.SetActive(true);
        }
    }

    private IEnumerator GetOnlineCampaignLevel()
    {
        // The loading view stays up while the request runs; WaitUntil checks the network helper's
        // IsCompleted flag once per frame.
        LoadingController.Instance.IsLoading(createLoading: true, activate: false);
        Net.Net.Instance.GetOnlineCampaignLevel(currentCampaignLevel);
        yield return new WaitUntil(() =>
        {
            return Net.Net.Instance.IsCompleted;
        });
        // Bundled values are loaded here only when the helper reports an error. The level is built
        // in either case, then the loading view is hidden and the responses are reset for the next
        // request.
        if (Net.Net.Instance.IsErrorGettingBalacing)
        {
            SetDefaultCampaignLevel();
        }
        currentLevel = Instantiate(levelCampaignPrefabs[(int)currentCampaignLevel]);
        currentLevel.SetActive(true);
        LoadingController.Instance.IsLoading(createLoading: false, activate: true);
        Net.Net.Instance.ResetResponses();
    }

    private void GetHordeLevel()
    {
        // Horde mode uses neither a campaign level nor an arena bundle, so both selections are
        // cleared.
        ChangeLevelSelected(campaign: CampaignLevel.None, arena: ArenaBundle.None);
        if (LoggedIn && Net.Net.Instance.HasInternet)
        {
            StartCoroutine(GetOnlineHordeLevel());
        }
        else
        {
            SetDefaultHordeLevel();
            currentLevel = Instantiate(hordeModePrefab);
            currentLevel.SetActive(true);
        }
    }

    private IEnumerator GetOnlineHordeLevel()
    {
        LoadingController.Instance.IsLoading(createLoading: true, activate: false);
        Net.Net.Instance.GetOnlineHordeLevel();
        yield return new WaitUntil(() =>
        {
            return Net.Net.Instance.IsCompleted;
        });
        if (Net.Net.Instance.IsErrorGettingBalacing)
        {
            SetDefaultHordeLevel();
        }
        currentLevel = Instantiate(hordeModePrefab);
        currentLevel.SetActive(true);
        LoadingController.Instance.IsLoading(createLoading: false, activate: true);
        Net.Net.Instance.ResetResponses();
    }

    private void GetArenaLevel()
    {
        gameMode = GameMode.ArenaMode;
        if (LoggedIn && Net.Net.Instance.HasInternet)
        {
            StartCoroutine(GetOnlineArenaLevel());
        }
        else
        {
            SetDefaultArenaLevel();
            currentLevel = Instantiate(arenaModePrefab[(int)CurrentArenaLevel]);
            currentLevel.SetActive(true);
        }
    }

    private IEnumerator GetOnlineArenaLevel()
    {
        LoadingController.Instance.IsLoading(createLoading: true, activate: false);
        // Requests the selected bundle's values; the rest of the steps match
        // GetOnlineCampaignLevel, using the arena prefab array.
        Net.Net.Instance.GetOnlineArenaLevel(CurrentArenaLevel);
        yield return new WaitUntil(() =>
        {
            return Net.Net.Instance.IsCompleted;
        });
        if (Net.Net.Instance.IsErrorGettingBalacing)
        {
            SetDefaultArenaLevel();
        }
        currentLevel = Instantiate(arenaModePrefab[(int)CurrentArenaLevel]);
        currentLevel.SetActive(true);
        LoadingController.Instance.IsLoading(createLoading: false, activate: true);
        Net.Net.Instance.ResetResponses();
    }
    private void SelectLevel(CampaignLevel campaign)
    {
        ChangeLevelSelected(campaign: campaign);
    }

    private void SelectLevel(ArenaBundle arena)
    {
        ChangeLevelSelected(campaign: CampaignLevel.None, arena: arena);
    }

    /// <summary>
    /// Both parameters default to None, so any argument left out is cleared rather than kept.
    /// </summary>
    private void ChangeLevelSelected(CampaignLevel campaign = CampaignLevel.None, ArenaBundle arena = ArenaBundle.None)
    {
        currentCampaignLevel = campaign;
        CurrentArenaLevel = arena;
    }
    #endregion LEVEL
    #region SERVER
    private void GameValues()
    {
        // MainThreads.LoginUser sets LoggedIn before calling SetUser, so a login with a connection
        // takes the online branch here.
        if (LoggedIn && Net.Net.Instance.HasInternet)
        {
            StartCoroutine(GetOnlineGameValues());
        }
        else
        {
            GetOfflineGameValues();
        }
    }

    private void GetOfflineGameValues()
    {
        EnemiesValueDefault();
        TowersValueDefault();
        SpellsValueDefault();
        ArenaSkillsValueDefault();
        // GetYoutubeUrls checks the same login and connection condition, so here it normally falls
        // back to the bundled links.
        GetYoutubeUrls();
        // No request runs on this path, so the completion flag and OpenMain state are set here;
        // MainThreads.Update sees them on a later frame and opens the main menu.
        Net.Net.Instance.IsCompleted = true;
        Net.Net.Instance.State = Net.Net.States.OpenMain;
    }

    private IEnumerator GetOnlineGameValues()
    {
        LoadingController.Instance.IsLoading(createLoading: true, activate: true);
        // The request runs as its own coroutine on the network helper, and this one only waits on
        // IsCompleted before hiding the loading view. ResetResponses is not called here, which
        // leaves the completed state for MainThreads.Update to handle.
        StartCoroutine(Net.Net.Instance.GetOnlineGameValues());
        yield return new WaitUntil(() =>
        {
            return Net.Net.Instance.IsCompleted;
        });
        LoadingController.Instance.IsLoading(createLoading: false, activate: true);
    }

    #endregion SERVER

    #region YOUTUBE_URLS_REQUESTS
    private void GetYoutubeUrls()
    {
        if (LoggedIn && Net.Net.Instance.HasInternet)
        {
            StartCoroutine(GetOnlineYoutubeUrls());
        }
        else
        {
            YoutubeUrlsDefault();
        }
    }

    private IEnumerator GetOnlineYoutubeUrls()
    {
        LoadingController.Instance.IsLoading(createLoading: true, activate: false);
        Net.Net.Instance.GetYoutubeLinksValue();
        yield return new WaitUntil(() =>
        {
            return Net.Net.Instance.IsCompleted;
        });
        LoadingController.Instance.IsLoading(createLoading: false, activate: true);
        Net.Net.Instance.ResetResponses();
    }
    #endregion YOUTUBE_URLS_REQUESTS

    public void GetUserPendingRewards()
    {
        // Needs a user, since UserGame is null after LogOutUser; the coroutine runs on this
        // component.
        StartCoroutine(UserGame.CheckOnlinePendingRewards());
    }
}


[Serializable]
public class SocialPoints
{
    public SocialPoints()
    {
    }
    /// <summary>
    /// Plain serializable defaults; as a public GameManager field, the values set on the component
    /// override these initial values.
    /// </summary>
    public int InvitePoint = 3;
    public int SharePoint = 1;
    public int OnePointToMedallions = 5;
    public float HordeSlider = 0.2f;
}
