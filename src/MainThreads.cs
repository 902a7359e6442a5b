/*
 * Hands finished network work to the game from Update. Each frame it checks the network helper's
 * IsCompleted flag and acts on its State: it shows a notification, opens the main menu, or
 * completes a login. Completing a login builds the game user from the Parse account. The stored
 * JSON is read through two decryption routines with fallbacks, gaps are filled with defaults, and
 * the result goes to GameManager.SetUser. Every handler ends with ResetResponses, and the object
 * survives scene loads so polling continues.
 */
using System.Linq;
using UnityEngine;
using Net;
using Parse;

public class MainThreads : Singleton<MainThreads>
{
    public Animator BackgroundAnimator;
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        if (Net.Net.Instance.IsCompleted)
        {
            switch (Net.Net.Instance.State)
            {
                case Net.Net.States.Notification:
                    AddNotification(Net.Net.Instance.title, Net.Net.Instance.message);
                    break;
                case Net.Net.States.OpenMain:
                    // While the background animator's base layer is in the parallax state, this
                    // case returns before ResetResponses. The same state is then checked again
                    // next frame, and the menu opens once the animation has moved on.
                    if (BackgroundAnimator.GetCurrentAnimatorStateInfo(0).IsName("parallax"))
                    {
                        return;
                    }
                    OpenMainMenu();
                    break;
                case Net.Net.States.LoginUser:
                    LoginUser();
                    break;
                default:
                    break;
            }
        }
    }

    public void AddNotification(string title, string message)
    {
        NotificationController.Instance.MessageNotification(message, title);
        Net.Net.Instance.ResetResponses();
    }

    public void OpenMainMenu()
    {
        // Reloads the default arena skills into GameManager before applying them to the user's
        // skills; UserGame must already be set.
        GameManager.Instance.ArenaSkillsValueDefault();
        GameManager.Instance.UserGame.ArenaSkills.SetArenaValues();
        LoadingController.Instance.IsLoading(createLoading: false, activate: true);

        // With a connection the main menu view opens; without one, offline mode is entered
        // instead.
        if (Net.Net.Instance.HasInternet)
        {
            GUIManager.MainMenuWindowViewController.Open((int) MainMenuScreenIndex.MainMenuView);
        }
        else
        {
            GUIManager.Instance.GoToOfflineMode(false);
        }
        Net.Net.Instance.ResetResponses();
    }

    private void LoginUser()
    {
        Net.Net.Instance.SaveUserCredentials();
        // LoggedIn is set before SetUser so GameValues takes the online branch. The lines after
        // SetUser run in the same frame, before any online values arrive.
        GameManager.Instance.LoggedIn = true;
        GameManager.Instance.SetUser(GetUserDatabase(), false);
        if (GameManager.Instance.UserGame.ProgressHorde.HighPosition.Score > 10)
        {

            Security.SetBijectiveValue(0, ref GameManager.Instance.UserGame.ProgressHorde.HighPosition.Score);
        }

        if (Net.Net.Instance.IsFBLogin)
        {
            Net.Net.Instance.SaveFBToken();
            // The social achievement is found by its enum value used as a list index, so the
            // achievement list order must match the AchievementName order.
            GameManager.Instance.UserGame.AchievementsUser.Achievements[(int)AchievementName.social].IsUnlocked = true;

        }
        Net.Net.Instance.ResetResponses();
        // Saving comes last, after the credential, token and achievement changes have been
        // applied.
        GameManager.Instance.UserGame.Save();
    }

    private UserGame GetUserDatabase()
    {
        var currentUser = ParseUser.CurrentUser;
        UserGame userGame;
        string temp;
        // A missing invitedIDs field is added to the Parse user as an empty string.
        if (!currentUser.TryGetValue("invitedIDs", out temp))
        {
            currentUser["invitedIDs"] = string.Empty;
        }
        try
        {
            string rawJson;
            // The Security result is kept unless SecurityNew succeeds and overwrites it. If
            // SecurityNew fails and Security produced nothing, the rethrow reaches the catch
            // below, which reads the field as plain text. A value only Security can read keeps its
            // result; one neither routine can read is taken as stored.
            try
            {
                rawJson = string.Empty;
                try
                {
                    rawJson = Security.DecryptText(currentUser.Get<string>("usergame"));
                }
                catch
                {
                }
                try
                {
                    rawJson = SecurityNew.DecryptText(currentUser.Get<string>("usergame"));
                }
                catch
                {
                    if (string.IsNullOrEmpty(rawJson))
                    {
                        throw;
                    }
                }
            }
            catch
            {
                currentUser.TryGetValue("usergame", out rawJson);
            }
            if (string.IsNullOrEmpty(rawJson))
            {
                // A user from the old sign-up has only its legacy progress, which is converted.
                string progress;
                userGame = currentUser.TryGetValue("progress", out progress) ? TransferUsers.NewUser(progress) : GameManager.Instance.CreateUser();
            }
            else
            {
                userGame = JsonUtility.FromJson<UserGame>(rawJson);
            }
        }
        catch (System.Exception)
        {
            // Any failure in reading, converting or parsing falls back to the bundled default user
            // instead of stopping the login.
            userGame = GameManager.Instance.CreateUser();
        }
        var usernameVerification = string.Empty;
        Parse.ParseUser.CurrentUser.TryGetValue<string>("usernameUniqueVerification", out  usernameVerification);
        // The network helper's username is copied in only when the account has no
        // usernameUniqueVerification value.
        if (string.IsNullOrEmpty(usernameVerification) && !string.IsNullOrEmpty(Net.Net.Instance.usernameUser))
        {
            userGame.Username = Net.Net.Instance.usernameUser;
        }
        // Users without a defense skill set, or with an empty Tesla speed list, get a fresh
        // default skill set.
        if (userGame.ArenaSkills.defenseSkill == null || userGame.ArenaSkills.defenseSkill.TeslaSkill.SpeedSkill.Count < 1)
        {
            userGame.ArenaSkills = GetArenaSkills();
        }
        var progessHorde = userGame.ProgressHorde;
        // Each empty leaderboard name is filled with the matching LeaderboardType name; names
        // already stored are kept.
        progessHorde.HighPosition.Leaderboard = string.IsNullOrEmpty(progessHorde.HighPosition.Leaderboard) ? LeaderboardType.hordeHighscore.ToString() : progessHorde.HighPosition.Leaderboard;
        progessHorde.WeeklyPosition.Leaderboard = string.IsNullOrEmpty(progessHorde.WeeklyPosition.Leaderboard) ? LeaderboardType.hordeHighscoreWeekly.ToString() : progessHorde.WeeklyPosition.Leaderboard;
        progessHorde.MonthlyPosition.Leaderboard = string.IsNullOrEmpty(progessHorde.MonthlyPosition.Leaderboard) ? LeaderboardType.hordeHighscoreMonthly.ToString() : progessHorde.MonthlyPosition.Leaderboard;
        progessHorde.SeasonalPosition.Leaderboard = string.IsNullOrEmpty(progessHorde.SeasonalPosition.Leaderboard) ? LeaderboardType.hordeHighscoreSeasonal.ToString() : progessHorde.SeasonalPosition.Leaderboard;

        // Same one-time extension as GameManager.OfflineUser: exactly 22 achievements get 28 more
        // appended, giving 50, after which this check no longer matches.
        if (userGame.AchievementsUser.Achievements.Count == 22)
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
                userGame.AchievementsUser.Achievements.Add(achievment);
            }
        }
        return userGame;
    }

    public ArenaSkills GetArenaSkills()
    {
        var tempSkillsJson = Resources.Load<TextAsset>("JSON/Arena/arenaSkills");
        // Parses a new object on every call, so each user gets its own skill instance rather than
        // a shared one.
        return JsonUtility.FromJson<ArenaSkills>(tempSkillsJson.text);
    }
}
