/*
 * Drives the game from a cold start through its start-up and log-in paths and checks the results
 * on screen and on disk. Each test builds a fresh data folder, usually through Server or
 * WithAlice, which write a parse-server.json from the seed file. It then starts the game on that
 * folder and clicks or types through Driver. Afterwards it reads the server file, PlayerPrefs.json
 * or offlineUser.json back from the same folder. Tests that start twice pass the folder returned
 * by the first Game.Start, so stored credentials and saves carry over to the second start.
 */
using System.Text.Json.Nodes;
using Example;
using UnityEngine;
using Xunit;

namespace Tests;

/// <summary>Start-up and login jobs (J1-J10, J12, J16, J17), run from the start as a player.</summary>
public class StartTests
{
    /// <summary>
    /// Exact on-screen texts that several tests match: the offline-mode notice and the reset
    /// confirmation, which both a known and an unknown email must get.
    /// </summary>
    const string Offline = "You are now in Offline mode", CheckEmail = "Please check your email for password reset instructions!";

    // A data folder whose server file is the seed with the given changes.
    static string Server(Action<JsonObject> edit)
    {
        // Each call gets its own folder, so tests share no server state.
        var data = Game.NewDataPath();
        var db = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "stubs", "Parse", "seed.json"))).AsObject();
        // The edit mutates the parsed seed in place before it is written, so the game sees the
        // changed copy at its first read.
        edit(db);
        File.WriteAllText(Path.Combine(data, "parse-server.json"), db.ToJsonString());
        return data;
    }

    /// <summary>
    /// Re-reads the file on every call, so the result reflects whatever the game has written since
    /// the test set it up.
    /// </summary>
    static JsonObject Db(string data) => JsonNode.Parse(File.ReadAllText(Path.Combine(data, "parse-server.json"))).AsObject();
    static JsonObject UserRow(string data, string name) => Db(data)["_User"].AsArray().Single(u => (string)u["username"] == name).AsObject();
    static UserGame SavedGame(string data, string name) => JsonUtility.FromJson<UserGame>(SecurityNew.DecryptText((string)UserRow(data, name)["usergame"]));
    static string Template() => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "JSON", "User", "user.json"));

    // A server holding "alice" (password "secret1"), who agreed to the policy; her save is the template with these changes (plain: unencrypted, as the sign-up stores it).
    static string WithAlice(Action<UserGame> game = null, bool policy = true, string pendingRewards = null, bool plain = false) => Server(db =>
    {
        var user = JsonUtility.FromJson<UserGame>(Template());
        user.Username = "alice";
        game?.Invoke(user);
        // When plain is set, the save is stored as unencrypted JSON, the form
        // PlainSaveIsReadAtTheLogIn needs.
        var row = new JsonObject { ["objectId"] = "0000000100", ["username"] = "alice", ["password"] = "secret1", ["email"] = "alice@example.com",
            ["privacyPolicyAgreement"] = policy, ["usergame"] = plain ? JsonUtility.ToJson(user) : SecurityNew.EncryptText(JsonUtility.ToJson(user)) };
        if (pendingRewards != null) row["pendingRewards"] = pendingRewards;
        // Replaces the whole user table, so the server holds exactly one user; Assert.Single in
        // SignUpMessages relies on that count.
        db["_User"] = new JsonArray(row);
    });

    static void LogIn(string name, string password)
    {
        Driver.Type("usernameInputField", name);
        Driver.Type("passwordInputField", password);
        Driver.Click("loginWithMailButton", 2f);
    }

    /// <summary>
    /// Needs both the window state and a live MainMenuView, so a menu that is only flagged but not
    /// built does not pass.
    /// </summary>
    static bool InMainMenu => GUIManager.Instance.currWindow == Windows.MainMenuWindow && Game.Find<MainMenuView>() != null;
    static bool OnLoginScreen => Game.Find<LogIn>() != null;
    /// <summary>
    /// True when at least one object with that name or path exists.
    /// </summary>
    static bool PopUp(string name) => Driver.Find(name).Any();

    [Theory] // J1: the version and server check
    [InlineData("1.0", true, null)]
    [InlineData("2.0", true, "You are missing a new update, please visit the App store")]
    [InlineData("1.0", false, "Server is undergoing maintenance, please try again later")]
    public void VersionCheckShowsUpdateOrMaintenance(string version, bool up, string message)
    {
        // Only the first VersionApp entry is changed. Cases: version 1.0 with the server up gives
        // no pop-up, 2.0 gives the update message, and a server marked down gives the maintenance
        // message.
        Game.Start(data: Server(db => { db["VersionApp"][0]["VersionAndroid"] = version; db["VersionApp"][0]["ServerUp"] = up; }));
        Assert.True(OnLoginScreen);
        if (message == null) Assert.False(PopUp("MessageNotification"));
        else Assert.True(Driver.Shows(message) && Driver.Shows("OUPS..."));
        // The loading overlay must be hidden whichever message appears.
        Assert.False(LoadingController.Instance.loadingController.activeSelf);
    }

    [Fact] // J3 + J12: log in, balancing data loaded, main menu; the name and a session stored, no password (an older install's is dropped)
    public void LogInOpensMainMenuAndStoresCredentials()
    {
        var data = WithAlice(g => g.Medallions = 7);
        File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), "{\"strings\":{\"password\":\"secret1\"}}");
        Game.Start(data: data);
        LogIn("alice", "secret1");
        Assert.True(InMainMenu);
        Assert.True(GameManager.Instance.LoggedIn);
        Assert.Equal(7, GameManager.Instance.UserGame.Medallions);
        Assert.NotNull(GameManager.Instance.Enemies);
        Assert.NotNull(GameManager.Instance.YoutubeUrls);
        Assert.Equal("alice", PlayerPrefs.GetString("username"));
        Assert.NotEqual("", PlayerPrefs.GetString("sessionToken"));
        Assert.DoesNotContain("secret1", File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")));
        Assert.False(LoadingController.Instance.loadingController.activeSelf);
    }

    [Fact] // J3: a malformed social value on the server keeps the default points; the log-in still ends in the main menu
    public void LogInWithMalformedSocialValue()
    {
        var data = WithAlice();
        var db = Db(data);
        // Turns a numeric field into text, so the game has to fall back rather than fail.
        db["Social"][0]["ravens"] = "oops";
        File.WriteAllText(Path.Combine(data, "parse-server.json"), db.ToJsonString());
        Game.Start(data: data);
        LogIn("alice", "secret1");
        Assert.True(InMainMenu);
        // 3 is the default invite value this test expects when the server value cannot be read.
        Assert.Equal(3, GameManager.Instance.SocialPoints.InvitePoint);
        Assert.False(LoadingController.Instance.loadingController.activeSelf);
    }

    [Theory] // J3, J4: the log-in messages
    [InlineData("", "secret1", true, "Please enter username and password!")]
    [InlineData("alice", "secret1", false, "No internet connection!")]
    [InlineData("alice", "wrong", true, "Wrong username/password")]
    [InlineData(null, null, false, "No internet connection!")]
    public void LogInMessages(string name, string password, bool internet, string message)
    {
        Game.Start(data: WithAlice());
        EngineHost.Internet = internet;
        // A null name selects the Facebook button instead of the form; its case runs without
        // internet.
        if (name == null) Driver.Click("loginWithFaceBookButton", 2f);
        else LogIn(name, password);
        Assert.True(Driver.Shows(message) && Driver.Shows("OUPS..."));
        Assert.True(OnLoginScreen);
        // Concatenating the two keys checks both at once: the result is empty only if neither a
        // username nor a Facebook id was stored.
        Assert.Equal("", PlayerPrefs.GetString("username") + PlayerPrefs.GetString("fbID"));
        Assert.False(LoadingController.Instance.loadingController.activeSelf);
    }

    [Fact] // J2: the next start logs in with the stored credentials
    public void NextStartLogsInAutomatically()
    {
        // Keeps the returned folder, so the second start reads the PlayerPrefs.json and server
        // file written by the first log-in.
        var data = Game.Start(data: WithAlice());
        LogIn("alice", "secret1");
        Game.Start(data: data);
        Assert.True(InMainMenu);
        Assert.Equal("alice", GameManager.Instance.UserGame.Username);
    }

    [Fact] // J5: a user who never agreed sees the policy; accepting records it and logs in
    public void PolicyAcceptedAtLogIn()
    {
        var data = Game.Start(data: WithAlice(policy: false));
        LogIn("alice", "secret1");
        // Driver.Screen() is the failure message, to show what was on screen when the assertion
        // fails.
        Assert.True(PopUp("PolicyNotification") && !InMainMenu, Driver.Screen());
        Driver.Click("PolicyNotification/confirmButton", 2f);
        Assert.True(InMainMenu);
        Assert.False(PopUp("PolicyNotification"));
        Assert.True((bool)UserRow(data, "alice")["privacyPolicyAgreement"]);
    }

    [Theory] // J5: refusing the policy forgets the credentials: login screen online, offline mode without internet
    [InlineData(true)]
    [InlineData(false)]
    public void PolicyRefused(bool internet)
    {
        Game.Start(data: WithAlice(policy: false));
        LogIn("alice", "secret1");
        // Internet is cut only after the log-in succeeded, so only the refusal path runs offline.
        EngineHost.Internet = internet;
        Driver.Click("PolicyNotification/closeButton", 2f);
        Assert.False(PopUp("PolicyNotification"));
        Assert.Equal("", PlayerPrefs.GetString("username"));
        Assert.Equal(internet, OnLoginScreen);
        // Without internet the refusal must fall through to the main menu with the offline notice;
        // with internet it must not.
        Assert.Equal(!internet, InMainMenu && Driver.Shows(Offline));
        Assert.False(GameManager.Instance.LoggedIn);
    }

    /// <summary>
    /// Confirms the policy before the result is checked, so in SignUpMessages the validation
    /// messages are expected only after that confirmation.
    /// </summary>
    static void SignUp(string name, string password, string email, string confirm)
    {
        Driver.Click("signupButton");
        Driver.Type("usernameInput", name);
        Driver.Type("passwordInput", password);
        Driver.Type("emailInput", email);
        Driver.Type("confirmPasswordInput", confirm);
        Driver.Click("createAccountButton");
        // The pop-up must appear even for invalid input.
        Assert.True(PopUp("PolicyNotification"));
        Driver.Click("PolicyNotification/confirmButton", 2f);
    }

    [Fact] // J6: sign up through the policy pop-up
    public void SignUpCreatesAccountAndLogsIn()
    {
        // A fresh folder has no server file, so the sign-up must create the user table itself.
        var data = Game.Start(data: Game.NewDataPath());
        SignUp("carol_1", "pw123", "carol@example.com", "pw123");
        Assert.True(InMainMenu, Driver.Screen());
        var row = UserRow(data, "carol_1");
        Assert.Equal("carol@example.com", (string)row["email"]);
        Assert.True((bool)row["privacyPolicyAgreement"]);
        Assert.Equal("carol_1", GameManager.Instance.UserGame.Username);
        Assert.Equal("carol_1", SavedGame(data, "carol_1").Username);
        Assert.Equal("carol_1", PlayerPrefs.GetString("username")); // kept for the next start's log-in
    }

    [Theory] // J6: the sign-up checks, first failure only; nothing is created
    [InlineData("", "pw", "d@example.com", "pw", "Please fill all the fields!")]
    [InlineData("d d", "pw", "d@example.com", "pw", "Please use only letters and numbers!")]
    [InlineData("dave", "", "d@example.com", "", "Please fill all the fields!")]
    [InlineData("dave", "pw", "", "pw", "Email address is invalid!")]
    [InlineData("dave", "pw", "d@example.com", "pW", "Passwords do not match!")]
    [InlineData("alice", "pw", "d@example.com", "pw", "This account is already used!")]
    public void SignUpMessages(string name, string password, string email, string confirm, string message)
    {
        var data = Game.Start(data: WithAlice());
        // Only the first failing check is shown. For example, an empty name gives the fill-all
        // message although the other fields are valid, and "pW" against "pw" shows that the
        // password comparison is case-sensitive.
        SignUp(name, password, email, confirm);
        Assert.True(Driver.Shows(message));
        Assert.Single(Db(data)["_User"].AsArray());
        Assert.False(GameManager.Instance.LoggedIn);
        Assert.False(LoadingController.Instance.loadingController.activeSelf);
        Driver.Click("MessageNotification/closeButton");
        // Closing the message must leave the registration form open so the user can correct it.
        Assert.True(Game.Find<RegistrationView>() != null && !InMainMenu);
    }

    [Fact] // J6: no internet stops the sign-up after the policy
    public void SignUpWithoutInternet()
    {
        var data = Game.Start(data: Game.NewDataPath());
        EngineHost.Internet = false;
        SignUp("erin", "pw", "e@example.com", "pw");
        Assert.True(Driver.Shows("No internet connection!"));
        // Passes when there is no server file or the file has no user table; the short-circuit
        // avoids reading a file that does not exist.
        Assert.False(File.Exists(Path.Combine(data, "parse-server.json")) && Db(data).ContainsKey("_User"));
    }

    [Theory] // J7: reset password; A2: the "Password Reset" title does not stick to later messages
    [InlineData("", "Please fill all the fields!", "OUPS...")]
    [InlineData("alice@", "Email address is invalid!", "OUPS...")]
    [InlineData("alice@example.com", CheckEmail, "Password Reset")]
    [InlineData("nobody@example.com", CheckEmail, "Password Reset")]
    public void ResetPassword(string email, string message, string title)
    {
        Game.Start(data: WithAlice());
        Driver.Click("resetPasswordButton");
        Driver.Type("emailInputField", email);
        Driver.Click("resetMyPasswordButton", 1f);
        // An unknown email gets the same confirmation as a known one.
        Assert.True(Driver.Shows(message) && Driver.Shows(title));
        Assert.False(LoadingController.Instance.loadingController.activeSelf);
        Driver.Click("MessageNotification/closeButton");
        // The wrong-password log-in that follows checks that the reset title does not carry over
        // to the next error.
        Driver.Click("loginButton");
        LogIn("alice", "wrong");
        Assert.True(Driver.Shows("Wrong username/password") && Driver.Shows("OUPS...") && !Driver.Shows("Password Reset"));
    }

    [Fact] // J8: moving between the login screens (each shows its title, A14); terms of use
    public void LoginScreensNavigate()
    {
        Game.Start();
        Driver.Click("signupButton");
        Assert.True(Game.Find<RegistrationView>() != null && Driver.Shows("SIGN UP"));
        // The terms link is seen only as an "OpenURL:" line written to the console, so console
        // output is captured while the click runs.
        var output = new StringWriter();
        var stdout = Console.Out;
        Console.SetOut(output);
        Driver.Click("termsOfUse");
        // Restores the real console before asserting, so later output is not captured.
        Console.SetOut(stdout);
        Assert.Contains("OpenURL: https://game.example/privacy.html", output.ToString());
        Driver.Click("logInButton");
        Assert.True(OnLoginScreen && Game.Find<RegistrationView>() == null && Driver.Shows("LOG IN"));
        Driver.Click("resetPasswordButton");
        Assert.True(Game.Find<ResetPasswordView>() != null && Driver.Shows("RESET PASSWORD"));
        Driver.Click("loginButton");
        Assert.True(OnLoginScreen);
    }

    [Fact] // keyboard focus: Tab picks the login view's default button, then moves down its buttons and fields, and wraps
    public void TabMovesTheFocusDownTheLoginView()
    {
        Game.Start();
        // Presses Tab, advances one frame and returns the name of the selected object.
        string Tab() { EngineHost.PressKey(KeyCode.Tab); EngineHost.Frame(); return UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name; }
        Assert.Equal("offlineButton", Tab());
        Assert.Equal("loginWithFaceBookButton", Tab());
        // These four stops are passed without checking; nine presses make a full cycle that
        // returns to offlineButton.
        for (int i = 0; i < 4; i++) Tab();
        Assert.Equal("usernameInputField", Tab());
        Tab();
        Assert.Equal("closeButton", Tab());
        Assert.Equal("offlineButton", Tab());
    }

    [Fact] // J4: Facebook log-in (new account: policy first), the social achievement; the stored token at the next start
    public void FacebookLogIn()
    {
        var data = Game.Start(data: Game.NewDataPath());
        Driver.Click("loginWithFaceBookButton", 2f);
        // A new Facebook account must accept the policy before it reaches the menu.
        Driver.Click("PolicyNotification/confirmButton", 2f);
        Assert.True(InMainMenu);
        Assert.Equal("10000000000001", PlayerPrefs.GetString("fbID"));
        Assert.NotEqual("", PlayerPrefs.GetString("fbToken"));
        Assert.Equal("Stand-in Player", GameManager.Instance.UserGame.Username);
        // The server row is looked up by "fb" followed by the Facebook id asserted above.
        var saved = SavedGame(data, "fb10000000000001");
        Assert.True(saved.AchievementsUser.Achievements[(int)AchievementName.social].IsUnlocked);

        // Starting again on the same folder logs in with the stored token.
        Game.Start(data: data);
        Assert.True(InMainMenu);
        Assert.True(GameManager.Instance.UserGame.AchievementsUser.Achievements[0].IsUnlocked);
        // A single row shows the second log-in reused the account instead of creating a new one.
        Assert.Single(Db(data)["_User"].AsArray());
    }

    [Fact] // J10: starting without internet opens the main menu in offline mode, once with the message
    public void OfflineStart()
    {
        // Game.Start returns the data folder here as well; offline progress is read back from
        // offlineUser.json in it.
        var data = Game.Start(online: false);
        Assert.True(InMainMenu && Driver.Shows(Offline) && Driver.Shows("Offline Mode"));
        Assert.False(GameManager.Instance.LoggedIn);
        // The wait comes before the PotatoObj click; its unlock is checked in the offline save.
        EngineHost.Wait(20f);
        Driver.Click("PotatoObj");
        var saved = JsonUtility.FromJson<UserGame>(File.ReadAllText(Path.Combine(data, "offlineUser.json")));
        Assert.True(saved.AchievementsUser.Achievements[(int)AchievementName.gag9].IsUnlocked);

        Game.Start(online: false, data: data);
        Assert.True(InMainMenu && Driver.Shows(Offline));
        Assert.True(GameManager.Instance.UserGame.AchievementsUser.Achievements[21].IsUnlocked);
        // Offline play must not create any server user.
        Assert.False(File.Exists(Path.Combine(data, "parse-server.json")) && Db(data).ContainsKey("_User"));
    }

    [Fact] // J10: the login screen's offline button
    public void PlayOfflineFromLoginScreen()
    {
        var data = Game.NewDataPath();
        File.WriteAllText(Path.Combine(data, "offlineUser.json"), Template().Replace("\"Medallions\":0", "\"Medallions\":9"));
        Game.Start(data: data);
        Driver.Click("offlineButton", 2f);
        Assert.True(InMainMenu && Driver.Shows(Offline));
        Assert.False(GameManager.Instance.LoggedIn);
        Assert.Equal(9, GameManager.Instance.UserGame.Medallions);
    }

    [Fact] // J16 (+ J26 potato): online progress goes to _User.usergame through SecurityNew and comes back at the next log-in
    public void OnlineProgressSavedAndRestored()
    {
        var data = Game.Start(data: WithAlice());
        LogIn("alice", "secret1");
        EngineHost.Wait(20f);
        Assert.True(Driver.Click("PotatoObj", 1f));
        // Parsing the raw column must fail, which shows the online save is not stored as plain
        // JSON.
        Assert.ThrowsAny<Exception>(() => JsonUtility.FromJson<UserGame>((string)UserRow(data, "alice")["usergame"]));
        Assert.True(SavedGame(data, "alice").AchievementsUser.Achievements[(int)AchievementName.gag9].IsUnlocked);
        // Online saves must not write the offline file.
        Assert.False(File.Exists(Path.Combine(data, "offlineUser.json")));

        // Clears the stored credentials so the second start does not log in by itself; the log-in
        // is done by hand.
        PlayerPrefs.DeleteAll();
        Game.Start(data: data);
        LogIn("alice", "secret1");
        Assert.True(InMainMenu && GameManager.Instance.UserGame.AchievementsUser.Achievements[21].IsUnlocked);
        EngineHost.Wait(20f);
        // Once its achievement is unlocked, PotatoObj must not appear again after the same wait.
        Assert.Empty(Driver.Find("PotatoObj"));
    }

    [Fact] // J16: a save kept as plain JSON, which neither cipher reads, is loaded as it is and not replaced by a fresh user
    public void PlainSaveIsReadAtTheLogIn()
    {
        var data = Game.Start(data: WithAlice(g => g.Medallions = 7, plain: true));
        LogIn("alice", "secret1");
        Assert.True(InMainMenu);
        Assert.Equal(7, GameManager.Instance.UserGame.Medallions);
        EngineHost.Wait(1f);
        Assert.Equal(7, SavedGame(data, "alice").Medallions);
    }

    [Fact] // J16: a user of the old sign-up, with only legacy progress, logs in to that progress converted
    public void LegacyProgressIsConvertedAtTheLogIn()
    {
        // This row has only a "progress" string and no usergame column, the form the conversion
        // reads.
        Game.Start(data: Server(db => db["_User"] = new JsonArray(new JsonObject { ["objectId"] = "0000000101", ["username"] = "carol",
            ["password"] = "secret1", ["email"] = "carol@example.com", ["privacyPolicyAgreement"] = true,
            ["progress"] = "{\"storySeen\":true,\"maxUnlockedLevel\":3,\"levels\":{\"level1\":{\"difficulty\":3},\"level2\":{\"difficulty\":1}},\"achievements\":{\"social\":true,\"paladinSlayer\":true}}" })));
        LogIn("carol", "secret1");
        var user = GameManager.Instance.UserGame;
        Assert.True(InMainMenu && user.CampaignStorySeen);
        Assert.Equal(3, user.ProgressCampain.MaxLevelUnlocked);
        // Difficulties 3 and 1 become the first two levels' stars, and the third level keeps 0.
        Assert.Equal(new byte[] { 3, 1, 0 }, user.ProgressCampain.Levels.Take(3).Select(l => l.Stars));
        // The asserted 4 equals the sum of the two difficulties, 3 + 1.
        Assert.Equal(4, user.Medallions);
        // Exactly these two achievements are unlocked, listed in the order they appear in the
        // list.
        Assert.Equal(new[] { AchievementName.social, AchievementName.paladinSlayer }, user.AchievementsUser.Achievements.Where(a => a.IsUnlocked).Select(a => a.Name));
    }

    [Theory] // J17: pending leaderboard rewards paid once, with the notice; only the best flag counts
    [InlineData("{\"Weekly\":{\"First\":true,\"Third\":true},\"Monthly\":{}}", 15)]
    [InlineData("{\"Weekly\":{\"Remaining\":true},\"Monthly\":{\"Second\":true}}", 17)]
    public void PendingRewardsPaidOnce(string rewards, int medallions)
    {
        // The starting balance is 1, so the cases expect 16 and 18 after the rewards.
        var data = Game.Start(data: WithAlice(g => g.Medallions = 1, pendingRewards: rewards));
        LogIn("alice", "secret1");
        Assert.True(Driver.Shows("Well done! You've received medallions for your leaderboard rank"));
        Assert.Equal(1 + medallions, GameManager.Instance.UserGame.Medallions);
        EngineHost.Wait(1f);
        Assert.Equal(1 + medallions, SavedGame(data, "alice").Medallions);
        // The pending key is removed from the row, which is why the second start below shows no
        // notice.
        Assert.False(UserRow(data, "alice").ContainsKey("pendingRewards"));

        Game.Start(data: data);
        Assert.True(InMainMenu);
        Assert.False(Driver.Shows("Well done!"));
        Assert.Equal(1 + medallions, GameManager.Instance.UserGame.Medallions);
    }

    [Fact] // A12: linking keeps the higher horde score when the Facebook account wins on medallions
    public void MergeKeepsHigherHordeScore()
    {
        // This local function shadows the Game class inside this method.
        UserGame Game(string name, int medallions, double score)
        {
            var g = JsonUtility.FromJson<UserGame>(Template());
            g.Username = name;
            g.Medallions = medallions;
            Security.SetBijectiveValue(score, ref g.ProgressHorde.HighPosition.Score);
            return g;
        }
        var parse = Game("parse", 0, 100);
        // Facebook wins on medallions (50 against 0), but the higher score, 100, and the username
        // are kept on the account passed by reference.
        CompareUsersProgress.CompareUsers(ref parse, Game("facebook", 50, 10));
        Assert.Equal(("parse", 50, 100d), (parse.Username, parse.Medallions, Security.GetBijectiveValue(parse.ProgressHorde.HighPosition.Score)));
        var other = Game("parse", 0, 10);
        // Reversed scores: the Facebook side's 100 must win here, so the higher score is kept
        // whichever side holds it.
        CompareUsersProgress.CompareUsers(ref other, Game("facebook", 50, 100));
        Assert.Equal(100d, Security.GetBijectiveValue(other.ProgressHorde.HighPosition.Score));
    }
}
