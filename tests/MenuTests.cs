/*
 * Main-menu and account tests drive the game through named UI elements and check the visible text,
 * the view controller, GameManager state, PlayerPrefs and the stored server file. Each online test
 * first builds a data directory whose parse-server.json seeds the users and a leaderboard row,
 * then starts the game on it; offline tests start without a server. The constructor and Dispose
 * bracket every test: stderr is swapped for a buffer, and each test also fails if anything was
 * written there during its run.
 */
using System.Text.Json.Nodes;
using Example;
using Parse;
using UnityEngine;
using Xunit;

namespace Tests;

/// <summary>Main-menu and account jobs (J11, J13-J15, J18, J27, J28, J30), run from the start as a player.</summary>
public class MenuTests : IDisposable
{
    // Nothing may go wrong in the frame loop: exceptions and refused coroutines go to stderr.
    readonly StringWriter errors = new();
    /// <summary>
    /// The real stderr is kept before the constructor replaces it, so Dispose can put it back.
    /// </summary>
    readonly TextWriter stderr = Console.Error;
    public MenuTests() => Console.SetError(errors);
    /// <summary>
    /// Stderr is restored before the assertion, so a failing check still leaves Console.Error
    /// pointing at the real stream for later tests; the buffer's text becomes the failure message.
    /// </summary>
    public void Dispose() { Console.SetError(stderr); Assert.True(errors.ToString() == "", errors.ToString()); }

    /// <summary>
    /// The duplicate user carries this Facebook id, and the link tests expect the first user's
    /// authData to hold it after linking.
    /// </summary>
    const string FbId = "10000000000001";

    // A server holding "alice" (password "secret1", policy agreed), optionally a Facebook-linked duplicate and bob's leaderboard row.
    static string Server(bool fbDuplicate = false)
    {
        // Each call gets its own data path, and only _User and Leaderboard in the seed are
        // replaced, so the other seeded collections stay as shipped.
        var data = Game.NewDataPath();
        var db = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "stubs", "Parse", "seed.json"))).AsObject();
        JsonObject User(string id, string name)
        {
            // Every user's game record starts from the bundled default user.json and is stored
            // encrypted with SecurityNew, the same form RenameMessages later decrypts.
            var game = JsonUtility.FromJson<UserGame>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "JSON", "User", "user.json")));
            game.Username = name;
            // Alice gets 5 medallions and any other user 50, so a value of 50 after a merge can
            // only have come from the duplicate.
            game.Medallions = name == "alice" ? 5 : 50;
            return new JsonObject { ["objectId"] = id, ["username"] = name, ["password"] = "secret1", ["privacyPolicyAgreement"] = true,
                ["invitedIDs"] = "", ["usergame"] = SecurityNew.EncryptText(JsonUtility.ToJson(game)) };
        }
        // Alice is always the first element; the tests read Users(data)[0] as her record.
        var users = new JsonArray(User("0000000100", "alice"));
        if (fbDuplicate)
        {
            var fb = User("0000000101", "fbPlayer");
            fb["authData"] = new JsonObject { ["facebook"] = new JsonObject { ["id"] = FbId, ["access_token"] = "t" } };
            // The invited lists are newline-terminated, so after a merge the expected text is
            // alice's entry followed by the duplicate's.
            users[0]["invitedIDs"] = "10000000000002\n";
            fb["invitedIDs"] = "10000000000003\n";
            users.Add(fb);
        }
        db["_User"] = users;
        // Bob exists only as a leaderboard row whose userId matches no seeded user, yet renaming
        // to "bob" must report a taken name, so that check also covers leaderboard usernames.
        db["Leaderboard"] = new JsonArray(new JsonObject { ["objectId"] = "0000000200", ["userId"] = "0000000102", ["username"] = "bob",
            ["leaderboard"] = "hordeHighscore", ["Score"] = 0.0, ["WavesSurvived"] = 0, ["InvadersSlain"] = 0 });
        // The file must exist before Game.Start reads the data path.
        File.WriteAllText(Path.Combine(data, "parse-server.json"), db.ToJsonString());
        return data;
    }

    /// <summary>
    /// The file is read afresh on each call, so assertions see what the server persisted, not a
    /// cached copy.
    /// </summary>
    static JsonArray Users(string data) => JsonNode.Parse(File.ReadAllText(Path.Combine(data, "parse-server.json")))["_User"].AsArray();

    // Starts online and logs alice in: the main menu.
    static string Alice(bool fbDuplicate = false)
    {
        // Server runs first so its file is in place when the game starts online.
        var data = Game.Start(data: Server(fbDuplicate));
        Driver.Type("usernameInputField", "alice");
        Driver.Type("passwordInputField", "secret1");
        Driver.Click("loginWithMailButton", 2f);
        // Reaching MainMenuView confirms that the login succeeded before any test step builds on
        // it.
        Assert.True(Game.Find<MainMenuView>() != null);
        return data;
    }

    static UserGame User => GameManager.Instance.UserGame;
    /// <summary>
    /// View IDs as the tests use them: 0 main menu, 1 options, 2 game mode, 3 account.
    /// </summary>
    static int View => GUIManager.MainMenuWindowViewController.curreViewID;
    static float Mixer(string name)
    {
        // "musicVol" is read from the music manager's mixer group; any other name is read from the
        // sound manager's, and both groups expose the parameter by that name.
        var group = name == "musicVol" ? Game.Find<MusicManager>().MusicVolume : Game.Find<SoundManager>().SoundVolume;
        group.audioMixer.GetFloat(name, out var v);
        return v;
    }

    [Fact] // J27: play, options, account and back; the link button only with internet
    public void MainMenuOpensItsViews()
    {
        // With no internet the link button is not created at all, not merely hidden.
        Game.Start(online: false);
        Assert.False(Driver.Find("linkAccountButton").Any());
        Driver.Click("playButton");
        Assert.Equal(2, View);
        Assert.True(Game.Find<GameModeView>() != null && Game.Find<MainMenuView>() == null);
        Driver.Click("GameModeView/closeButton");
        Driver.Click("optionButton");
        Assert.Equal(1, View);
        Driver.Click("OptionView/closeButton");
        Driver.Click("loreButton");
        Assert.Equal(3, View);
        Assert.True(Game.Find<AccountView>() != null);
        Driver.Click("AccountView/closeButton");
        Assert.Equal(0, View);
        Assert.True(Game.Find<MainMenuView>() != null);
    }

    [Fact] // J30: the toggles change their labels and the mixer, and the user's flags (not saved)
    public void OptionsToggleMusicAndSound()
    {
        var data = Game.Start(online: false);
        Driver.Click("optionButton");
        Assert.True(Driver.Shows("Music ON") && Driver.Shows("Sounds ON"));
        Driver.Click("musicToggle");
        Driver.Click("soundToggle");
        Assert.True(Driver.Shows("Music OFF") && Driver.Shows("Sounds OFF"));
        // Off sets both exposed mixer values to -80 and On sets them back to 0, as the later
        // toggle shows.
        Assert.Equal((-80f, -80f), (Mixer("musicVol"), Mixer("sfxVol")));
        Assert.False(User.MusicOn || User.SoundOn);
        // The flags change in memory only; no offline user file is written by toggling.
        Assert.False(File.Exists(Path.Combine(data, "offlineUser.json")));
        Driver.Click("musicToggle");
        Assert.True(Driver.Shows("Music ON"));
        Assert.Equal(0f, Mixer("musicVol"));
    }

    [Theory] // A13: the first run turns both on before the volumes are applied; later runs keep the saved choice
    [InlineData(false, "Music ON", 0f)]
    [InlineData(true, "Music OFF", -80f)]
    public void SavedSoundChoiceAtStart(bool firstTimeDone, string label, float volume)
    {
        var data = Game.Start(online: false);
        // Both flags are saved off, and the game is restarted on the same data path; with
        // FirstTimeMusicAndSound false the start turns both on, giving 0 and "Music ON", otherwise
        // the saved -80 stays.
        User.MusicOn = User.SoundOn = false;
        User.FirstTimeMusicAndSound = firstTimeDone;
        User.Save();
        Game.Start(online: false, data: data);
        Assert.Equal((volume, volume), (Mixer("musicVol"), Mixer("sfxVol")));
        Driver.Click("optionButton");
        Assert.True(Driver.Shows(label));
    }

    [Fact] // J28: continue appears with a mode; the group keeps one mode; closing clears the choice
    public void GameModeChoiceShowsContinue()
    {
        Game.Start(online: false);
        Driver.Click("playButton");
        Assert.False(Driver.Find("continueButton").Any());
        Driver.Click("campaignToggle");
        Assert.True(Driver.Find("continueButton").Any());
        Assert.Equal(GameMode.CampaignMode, GameManager.Instance.gameMode);
        Driver.Click("arenaToggle");
        var view = Game.Find<GameModeView>();
        // Choosing arena turns campaign off and switches the game mode.
        Assert.False(view.campaignToggle.isOn);
        Assert.Equal(GameMode.ArenaMode, GameManager.Instance.gameMode);
        // Clicking the toggle that is already on leaves it on and keeps continue usable, so the
        // group never ends up empty.
        Driver.Click("arenaToggle");
        Assert.True(view.arenaToggle.isOn && view.continueButton.interactable);
        Driver.Click("GameModeView/closeButton");
        Driver.Click("playButton");
        // The same view instance is reused after reopening, and its arena toggle has been cleared
        // by closing.
        Assert.False(Driver.Find("continueButton").Any() || view.arenaToggle.isOn);
    }

    [Fact] // J11: offline account screen; no internet message, then go online to the login screen
    public void OfflineAccountGoesOnline()
    {
        Game.Start(online: false);
        Driver.Click("loreButton");
        Assert.True(Driver.Shows("OFFLINE"));
        Assert.False(Driver.Find("logoutToggle").Any());
        Driver.Click("loginButton");
        Assert.True(Driver.Shows("No internet connection!") && Driver.Shows("No Internet"));
        // Internet is switched on mid-test; the second login click then reaches the login screen.
        EngineHost.Internet = true;
        Driver.Click("loginButton", 2f);
        Assert.True(Game.Find<LogIn>() != null);
    }

    [Fact] // J11, J13: online account screen; log out asks first, then clears credentials, user and session
    public void LogOutReturnsToLogin()
    {
        Alice();
        Driver.Click("loreButton");
        Assert.True(Driver.Shows("alice") && Driver.Shows("Logout"));
        Assert.False(Driver.Find("loginButton").Any());
        Driver.Click("logoutToggle");
        Assert.True(Driver.Shows("Confirm?"));
        Driver.Click("confirmLogOutToggle", 2f);
        Assert.True(Game.Find<LogIn>() != null);
        // Confirmed logout leaves the stored username empty, login state false and no current
        // Parse user.
        Assert.Equal("", PlayerPrefs.GetString("username"));
        Assert.False(GameManager.Instance.LoggedIn);
        Assert.Null(ParseUser.CurrentUser);
    }

    [Fact] // J13: without internet the log-out goes to offline mode
    public void LogOutWithoutInternetGoesOffline()
    {
        Alice();
        Driver.Click("loreButton");
        // Internet is dropped after login, so the logout takes the offline branch and also clears
        // the session token.
        EngineHost.Internet = false;
        Driver.Click("logoutToggle");
        Driver.Click("confirmLogOutToggle");
        Assert.True(Game.Find<MainMenuView>() != null && Driver.Shows("You are now in Offline mode"));
        Assert.False(GameManager.Instance.LoggedIn);
        Assert.Equal("", PlayerPrefs.GetString("sessionToken"));
    }

    [Theory] // J14: each rename message
    [InlineData("", "You need to introduce a name!")]
    [InlineData("Orc 2", "Please use only letters and numbers ")]
    [InlineData("alice", "You already have this name!")]
    [InlineData("bob", "That username already exists!")]
    [InlineData("Orc_2", "Username changed!")]
    public void RenameMessages(string name, string message)
    {
        var data = Alice();
        Driver.Click("loreButton");
        Driver.Click("renameButton");
        Assert.True(Driver.Shows("RENAME ACCOUNT") && Driver.Find("renameInputField").Any());
        Driver.Type("renameInputField", name);
        Driver.Click("confirmRenameButton", 1f);
        Assert.True(Driver.Shows(message));
        // Only the success message renames; every other case leaves "alice" both in memory and in
        // the stored, decrypted record.
        var renamed = message == "Username changed!";
        Assert.Equal(renamed ? name : "alice", User.Username);
        Assert.Equal(renamed ? name : "alice", JsonUtility.FromJson<UserGame>(SecurityNew.DecryptText((string)Users(data)[0]["usergame"])).Username);
        Driver.Click("AccountView/backButton");
        // The main menu shows the resulting name after going back.
        Assert.True(Driver.Shows(renamed ? name : "alice"));
    }

    [Fact] // J14: no internet
    public void RenameWithoutInternet()
    {
        Alice();
        Driver.Click("loreButton");
        Driver.Click("renameButton");
        EngineHost.Internet = false;
        Driver.Type("renameInputField", "Orc_2");
        Driver.Click("confirmRenameButton");
        Assert.True(Driver.Shows("Not internet connection!"));
    }

    [Fact] // J15: from the account screen
    public void LinkFacebookFromAccount()
    {
        var data = Alice();
        Driver.Click("loreButton");
        Assert.True(Driver.Shows("Link with Facebook"));
        Driver.Click("syncFBButton", 2f);
        var view = Game.Find<AccountView>();
        // After linking, the check mark is enabled and the sync button no longer accepts clicks.
        Assert.True(Driver.Shows("Linked") && view.checkLinkedFB.enabled && !view.syncFBButton.interactable);
        Assert.Equal(FbId, (string)Users(data)[0]["authData"]["facebook"]["id"]);
    }

    [Fact] // J15 (A17): from the main menu's link button, while the account view is closed
    public void LinkFacebookFromMainMenu()
    {
        var data = Alice();
        Assert.False(Driver.Find("confirmLinkButton").Any());
        Driver.Click("linkAccountButton");
        Driver.Click("confirmLinkButton", 2f);
        // The confirm panel closes and the loading overlay is hidden once the link finishes.
        Assert.False(Driver.Find("confirmLinkButton").Any() || LoadingController.Instance.loadingController.activeSelf);
        Assert.Equal(FbId, (string)Users(data)[0]["authData"]["facebook"]["id"]);
        Driver.Click("loreButton");
        Assert.True(Driver.Shows("Linked"));
    }

    [Fact] // J15: a Facebook account of its own is merged into the user (progress and invited friends) and deleted
    public void LinkFacebookMergesDuplicate()
    {
        var data = Alice(fbDuplicate: true);
        Driver.Click("loreButton");
        Driver.Click("syncFBButton", 2f);
        var users = Users(data);
        // Assert.Single returns the only remaining user, so the Facebook duplicate has been
        // deleted and alice kept.
        Assert.Equal("alice", (string)Assert.Single(users)["username"]);
        Assert.Equal(FbId, (string)users[0]["authData"]["facebook"]["id"]);
        // The medallion count of 50 and the joined invited list show the duplicate's progress and
        // friends carried into alice.
        Assert.Equal(50, User.Medallions);
        Assert.Equal("10000000000002\n10000000000003\n", (string)users[0]["invitedIDs"]);
    }
}
