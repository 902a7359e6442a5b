/*
 * Drives the game through its UI, with a few direct calls, to check the campaign window's views
 * and the meta-game rules. Most tests call Play, which starts a game on a data folder, logs in
 * when asked, runs a setUp callback on the user and then walks from the main menu to a mode's map
 * with ToMap. They then click objects by name through Driver and assert on the shown views, on
 * Text contents, on the current user and on the JSON files the game writes into that folder. Tests
 * after the rules marker skip most of the clicking and call game classes directly.
 */
using System.Text.Json.Nodes;
using Example;
using Parse;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests;

/// <summary>The campaign window and the meta-game: modes, maps, stories, spells, shop, achievements, leaderboards, lore, tutorials.</summary>
public class CampaignTests
{
    static UserGame User => GameManager.Instance.UserGame;
    static CampaignMenuWindowViewController Window => GUIManager.CampaignMenuWindowViewController;
    /// <summary>
    /// A name counts as shown only when a found object also carries a GenericViews component, so a
    /// plain object with the same name does not pass.
    /// </summary>
    static bool Showing(string view) => Driver.Find(view).Any(g => g.GetComponent<GenericViews>() != null);
    /// <summary>
    /// First throws when no found object has a T, so a missing component fails the test on that
    /// line instead of yielding null.
    /// </summary>
    static T Get<T>(string name) where T : Component => Driver.Find(name).Select(g => g.GetComponent<T>()).First(c => c != null);
    static string Text(string name) => Get<Text>(name).text;
    /// <summary>
    /// Both readers parse the file again on each call, so they see whatever the game last wrote to
    /// the data folder.
    /// </summary>
    static JsonNode Saved(string data) => JsonNode.Parse(File.ReadAllText(Path.Combine(data, "offlineUser.json")));
    static JsonNode Server(string data) => JsonNode.Parse(File.ReadAllText(Path.Combine(data, "parse-server.json")));

    // Main menu → Play → mode → Continue → Skip (the first time's story).
    static void ToMap(string mode = "campaignToggle")
    {
        Driver.Click("playButton");
        Driver.Click(mode);
        Driver.Click("continueButton");
        Driver.Click("skipButton");
    }

    /// <summary>
    /// The order matters: login first, then setUp on the logged-in user, then the walk to the map,
    /// so changes made in setUp are in place before any map view opens. Passing data reuses a
    /// folder that is already filled in, as WithLeaderboard does. The folder Game.Start settles on
    /// is returned for the Saved and Server checks.
    /// </summary>
    static string Play(bool online = false, Action<UserGame> setUp = null, string mode = "campaignToggle", string data = null)
    {
        data = Game.Start(online, data);
        if (online)
        {
            Driver.Click("loginWithFaceBookButton", 2);
            Driver.Click("confirmButton", 2);
        }
        setUp?.Invoke(User);
        ToMap(mode);
        return data;
    }

    [Fact]
    public void CampaignFirstTimeShowsItsStoryThenTheMapAndSavesTheChoice()
    {
        string data = Game.Start(false);
        Driver.Click("playButton");
        Driver.Click("campaignToggle");
        Driver.Click("continueButton");
        // The flag is already in offlineUser.json while the story is still on screen, so it is
        // saved when the story opens, not when it is skipped.
        Assert.Single(Driver.Find("StoryCampaign"));
        Assert.True(Saved(data)["CampaignStorySeen"].GetValue<bool>());
        Driver.Click("nextButton");
        Driver.Click("skipButton");
        Assert.Empty(Driver.Find("StoryCampaign"));
        Assert.True(Showing("MapView"));
        // A fresh user has only the first level open, hence a labelled button under Level1 and
        // none under Level2.
        Assert.Equal("1", Get<Text>("Level1/LevelButton(Clone)/Text").text);
        Assert.Empty(Driver.Find("Level2/LevelButton(Clone)"));
    }

    [Theory]
    [InlineData("hordeModeToggle", "StoryHorde", "MapHordeModeView")]
    [InlineData("arenaToggle", "StoryArenaIntro", "MapArenaView")]
    public void OtherModesShowTheirStoryOnceThenTheirMap(string toggle, string story, string map)
    {
        Game.Start(false);
        Driver.Click("playButton");
        Driver.Click(toggle);
        Driver.Click("continueButton");
        Assert.Single(Driver.Find(story));
        Driver.Click("skipButton");
        Assert.True(Showing(map));
        // The second pass through the main menu shows that the seen flag outlasts leaving the
        // mode: the same Continue now goes straight to the map.
        Driver.Click("menuToggle");
        Driver.Click("mainMenuBUtton");
        Driver.Click("playButton");
        Driver.Click(toggle);
        Driver.Click("continueButton");
        Assert.Empty(Driver.Find(story));
        Assert.True(Showing(map));
    }

    [Fact]
    public void MapButtonsShowStarsAndLeadToTheDifficultyScreenAndBack()
    {
        // Trace: Level1 has 2 stars and shows DifficultyStars[2]; Level3 is unlocked but unplayed
        // and shows DifficultyStars[0].
        Play(setUp: u => { u.ProgressCampain.MaxLevelUnlocked = 3; u.ProgressCampain.Levels[0].Stars = 2; });
        var map = Game.Find<MapView>();
        Assert.Same(map.DifficultyStars[2], Get<Image>("Level1/LevelButton(Clone)").sprite);
        Assert.Same(map.DifficultyStars[0], Get<Image>("Level3/LevelButton(Clone)").sprite);
        Driver.Click("Level2/LevelButton(Clone)");
        Assert.True(Showing("DifficultyView"));
        // Level2 is stored as 1, because currentCampaignLevel counts from zero.
        Assert.Equal(1, (int)GameManager.Instance.currentCampaignLevel);
        Assert.True(Get<Toggle>("easyDifficultyToggle").interactable);
        Assert.True(Get<Toggle>("mediumDifficultyToggle").interactable);
        Driver.Click("DifficultyView/closeButton");
        Assert.True(Showing("MapView"));
        Driver.Click("Level1/LevelButton(Clone)");
        Driver.Click("easyDifficultyToggle", 2);
        Assert.Equal(Windows.GameWindow, GUIManager.Instance.currWindow);
        Assert.Equal(Difficulty.Easy, GameManager.Instance.currentDificulty);
    }

    [Fact]
    public void NewPlayerMayPickMediumAndHard()
    {
        Play();
        Driver.Click("Level1/LevelButton(Clone)");
        Assert.True(Get<Toggle>("mediumDifficultyToggle").interactable);
        Assert.True(Get<Toggle>("hardDifficultyToggle").interactable);
    }

    [Fact]
    public void HordeDifficultyScreenGoesBackToTheHordeMapOrIntoTheGame()
    {
        Play(mode: "hordeModeToggle");
        Driver.Click("theDrumsOfWarButton");
        Assert.True(Showing("DifficultyHordeModeView"));
        Driver.Click("DifficultyHordeModeView/closeButton");
        Assert.True(Showing("MapHordeModeView"));
        Driver.Click("theDrumsOfWarButton");
        Driver.Click("DifficultyHordeModeView/playButton", 2);
        Assert.Equal(Windows.GameWindow, GUIManager.Instance.currWindow);
    }

    [Fact]
    public void ArenaMapLeadsToTheMissionSelection()
    {
        // Arena level index 4 is marked cleared before the map opens; the mission list then starts
        // on InvisibleHoomans, with a reward of 5.
        Play(setUp: u => u.ProgressArena.Levels[4].IsCleared = true, mode: "arenaToggle");
        Driver.Click("goToSelectArenaButton");
        Assert.True(Showing("SelectArenaModeView"));
        Assert.Equal("InvisibleHoomans", Text("SelectArenaModeView/viewTextName"));
        Assert.Equal("5", Text("RewardNrMedalionText"));
        Driver.Click("nextMissionButton");
        Assert.Equal("LittleHoomans", Text("SelectArenaModeView/viewTextName"));
        Driver.Click("previousMissionButton");
        Driver.Click("previousMissionButton");
        Assert.Equal("RandomTowers", Text("SelectArenaModeView/viewTextName"));
        Assert.Equal("3", Text("RewardNrMedalionText"));
        // After closing and reopening, one Next gives LittleHoomans again, so the selection
        // restarts on InvisibleHoomans and does not stay on RandomTowers, where it was left.
        Driver.Click("SelectArenaModeView/closeButton");
        Assert.True(Showing("MapArenaView"));
        Driver.Click("goToSelectArenaButton");
        Driver.Click("nextMissionButton");
        Driver.Click("SelectArenaModeView/playButton", 2);
        Assert.Equal(ArenaBundle.LittleHoomans, GameManager.Instance.CurrentArenaLevel);
        Assert.Equal(Windows.GameWindow, GUIManager.Instance.currWindow);
    }

    [Theory]
    [InlineData("menuToggle", "MenuCampaignView")]
    [InlineData("shopToggle", "ShopView")]
    [InlineData("orcopediaViewToggle", "LoreView")]
    [InlineData("spellViewToggle", "SpellView")]
    [InlineData("achievementsViewToggle", "AchievementsView")]
    [InlineData("talentsToggle", "TalentsView")]
    public void EachToggleOpensItsViewAndOffReturnsToTheMap(string toggle, string view)
    {
        Play();
        Driver.Click(toggle);
        Assert.True(Showing(view));
        Assert.False(Showing("MapView"));
        var close = Get<GenericViews>(view).closeButton;
        int listeners = Game.Listeners(close.onClick);
        // The second click turns the tab off and brings back the map; the third reopens the same
        // view for the listener count.
        Driver.Click(toggle);
        Assert.True(Showing("MapView"));
        Driver.Click(toggle);
        Assert.Equal(listeners, Game.Listeners(close.onClick)); // reopened: its close button's handlers and sound once each
    }

    [Fact]
    public void TogglesAreTabsOneOnAtATime()
    {
        Play();
        Driver.Click("menuToggle");
        Driver.Click("tutorialsViewToggle");
        Driver.Click("spellViewToggle");
        Assert.True(Showing("SpellView"));
        Assert.Empty(Driver.Find("TutorialPanel"));
        // Tutorials was picked first, so this checks both that its panel went away and that its
        // toggle switched off.
        Assert.Equal(new[] { Window.spellViewToggle }, Window.GetComponentsInChildren<Toggle>().Where(t => t.isOn));
        Driver.Click("spellViewToggle");
        Assert.True(Showing("MapView"));
    }

    [Fact]
    public void TowersViewOpensFromItsButtonAndShowsTheUnlockedRanks()
    {
        Play(setUp: u => { u.ProgressCampain.Towers[0].Rank = 2; u.ProgressCampain.Towers[1].Rank = 1; });
        Driver.Click("towersViewButton");
        Assert.True(Showing("TowersView"));
        // With Arrow at rank 2 the pages are Level 1 and Level 2; at Level 2 the NextLevelButton
        // is disabled, so ranks beyond the unlocked one cannot be browsed.
        Assert.Equal("Level 1", Text("Arrow/LevelText"));
        Driver.Click("Arrow/NextLevelButton");
        Assert.Equal("Level 2", Text("Arrow/LevelText"));
        Assert.False(Get<Button>("Arrow/NextLevelButton").interactable);
        Driver.Click("TowersView/NextButton");
        Assert.Equal("Cannon Tower", Text("Cannon/Title"));
        // Cannon is the second and last tower given a rank here, and the browser offers no Next
        // after it.
        Assert.Empty(Driver.Find("TowersView/NextButton"));
        Driver.Click("TowersView/closeButton");
        Assert.True(Showing("MapView"));
    }

    [Fact]
    public void MenuViewSwitchesMusicAndSoundAndGoesToTheMainMenu()
    {
        Play();
        Driver.Click("menuToggle");
        Driver.Click("MenuCampaignView/musicToggle");
        Assert.Equal("Music OFF", Text("MenuCampaignView/musicText"));
        Assert.False(User.MusicOn);
        Driver.Click("MenuCampaignView/soundToggle");
        Assert.Equal("Sounds OFF", Text("MenuCampaignView/soundText"));
        Driver.Click("mainMenuBUtton");
        Assert.Equal(Windows.MainMenuWindow, GUIManager.Instance.currWindow);
    }

    [Fact]
    public void MenuViewShowsASettingChangedElsewhere()
    {
        // MusicOn is turned off before the map opens, so the menu view has to read the user's
        // setting when it is shown and cannot keep its own state.
        Play(setUp: u => u.MusicOn = false);
        Driver.Click("menuToggle");
        Assert.Equal("Music OFF", Text("MenuCampaignView/musicText"));
        Assert.False(Get<Toggle>("MenuCampaignView/musicToggle").isOn);
    }

    [Fact]
    public void MedallionCounterFollowsTheUserWhileTheWindowIsOpen()
    {
        Play();
        Assert.Equal("0", Text("medalionText"));
        // No view is reopened between the two reads: the counter changes as AddMedalions runs.
        User.AddMedalions(4);
        Assert.Equal("4", Text("medalionText"));
    }

    [Fact]
    public void BuyingASpellRankSpendsMedallionsUnlocksApprenticeAndSaves()
    {
        string data = Play(setUp: u => u.Medallions = 5);
        Driver.Click("spellViewToggle");
        // At rank 0 the title ends in two spaces, since the rank numeral after the name is empty.
        Assert.Equal("Hail of Arrows  ", Text("HailOfArrows/Title"));
        Driver.Click("UpgradeButton");
        // Trace: 5 medallions minus a cost of 2 for the first rank leaves 3. The second
        // UpgradeButton then finds Confirm disabled with 3 in hand, so the next rank costs more
        // than 3.
        Assert.Equal("2", Text("SpellUpgradeCostText"));
        Driver.Click("ConfirmButton");
        Assert.Equal("Hail of Arrows I", Text("HailOfArrows/Title"));
        Assert.Equal("3", Text("SpellView/MedallionsText"));
        var saved = Saved(data);
        Assert.Equal(1, saved["ProgressCampain"]["Spells"][0]["Rank"].GetValue<int>());
        Assert.Equal(3, saved["Medallions"].GetValue<int>());
        Assert.True(saved["AchievementsUser"]["Achievements"][(int)AchievementName.apprentice]["IsUnlocked"].GetValue<bool>());
        Driver.Click("UpgradeButton");
        Assert.False(Get<Button>("ConfirmButton").interactable);
    }

    [Fact]
    public void SpellsBrowseOnlyUnlockedSpellsAndTheTopRankCannotBeBought()
    {
        // Hail of Arrows sits at rank 4, the top, so its upgrade is disabled. Fireball at rank 1
        // is the last spell with a rank, so no Next button follows it.
        Play(setUp: u => { u.ProgressCampain.Spells[0].Rank = 4; u.ProgressCampain.Spells[1].Rank = 1; });
        Driver.Click("spellViewToggle");
        Assert.Equal("Hail of Arrows IV", Text("HailOfArrows/Title"));
        Assert.False(Get<Button>("UpgradeButton").interactable);
        Driver.Click("SpellView/NextButton");
        Assert.Equal("Fireball I", Text("Fireball/Title"));
        Assert.Empty(Driver.Find("SpellView/NextButton"));
    }

    [Fact]
    public void LoggedInPlayerOfflineCannotBuySpells()
    {
        Play(online: true);
        // The connection drops after login, so the purchase is refused by the connection check and
        // not by the login state.
        EngineHost.Internet = false;
        Driver.Click("spellViewToggle");
        Driver.Click("UpgradeButton");
        Assert.True(Driver.Shows("No internet connection!"));
        Assert.True(Driver.Shows("No Internet"));
    }

    [Fact]
    public void ShopShareAndInviteGiveMedallions()
    {
        Play(online: true);
        Driver.Click("shopToggle");
        // Trace: sharing takes the medallions from 0 to 1, and inviting takes them from 1 to 10
        // with WinValue 9. A second invite adds nothing and shows the invite-another-friend text.
        Driver.Click("shareThisGameButton", 1);
        Assert.Equal(1, User.Medallions);
        Assert.Single(Driver.Find("RavenNotification"));
        Driver.Click("inviteAFriendButton", 1);
        Assert.Equal(10, User.Medallions);
        Assert.True(Driver.Shows("Thank you for spreading the word"));
        Assert.Equal("9", Text("WinValue"));
        // Tapping anywhere closes the raven panel and leaves the shop open.
        Driver.Tap(0, 0);
        Assert.Single(Driver.Find("ShopViewPanel"));
        Driver.Click("inviteAFriendButton", 1);
        Assert.Equal(10, User.Medallions);
        Assert.True(Driver.Shows("For more medalions invite another friend!"));
    }

    [Fact]
    public void RavenPanelWithoutATextKeepsItsThanks()
    {
        Play();
        Driver.Click("shopToggle");
        // OpenWinPanel is given only an amount, so the panel keeps its default thanks text.
        Game.Find<ShopView>().RavensWins.OpenWinPanel(3);
        Assert.Equal("3", Text("WinValue"));
        Assert.True(Driver.Shows("Thank you for spreading the world about the hooman invaders!"));
    }

    [Fact]
    public void ShopOfflineSaysNoInternet()
    {
        Play();
        Driver.Click("shopToggle");
        // Without a login the share is refused and no medallion is given.
        Driver.Click("shareThisGameButton");
        Assert.True(Driver.Shows("No internet connection!"));
        Assert.Equal(0, User.Medallions);
    }

    [Fact]
    public void AchievementsListByTabUnlockedStayAfterRestart()
    {
        string data = Play(setUp: u => u.Medallions = 2);
        Driver.Click("spellViewToggle");
        Driver.Click("UpgradeButton");
        Driver.Click("ConfirmButton");
        // The restart uses the same data folder, so the apprentice unlock seen below must come
        // from what was saved.
        Game.Start(false, data);
        ToMap();
        Driver.Click("achievementsViewToggle");
        var rows = Driver.Find("AchievementRow(Clone)").Select(g => g.GetComponent<AchievementGUI>()).ToList();
        // The list opens on the Campaign tab, so every row belongs to it.
        Assert.All(rows, r => Assert.Equal(GameModeAchievement.Campaign, r.currentAchievement.GameModeAchievement));
        var apprentice = rows.Single(r => r.currentAchievement.Name == AchievementName.apprentice);
        // An unlocked row has a white title, an enabled share button and the first rank frame;
        // builder, still locked, cannot be shared.
        Assert.Equal(Color.white, apprentice.titleAchievement.color);
        Assert.True(apprentice.shareButton.interactable);
        Assert.Same(Game.Find<AchievementsView>().rankAchievements[0], apprentice.frameImage.sprite);
        Assert.False(rows.Single(r => r.currentAchievement.Name == AchievementName.builder).shareButton.interactable);
        Driver.Click("hordePanel");
        Assert.All(Driver.Find("AchievementRow(Clone)"), g => Assert.Equal(GameModeAchievement.Horde, g.GetComponent<AchievementGUI>().currentAchievement.GameModeAchievement));
    }

    [Fact]
    public void ShareAnUnlockedAchievementOnFacebook()
    {
        Play(online: true);
        Driver.Click("achievementsViewToggle");
        int rows = Driver.Find("AchievementRow(Clone)").Count();
        var social = Driver.Find("AchievementRow(Clone)").Select(g => g.GetComponent<AchievementGUI>()).Single(r => r.currentAchievement.Name == AchievementName.social);
        social.shareButton.onClick.Invoke();
        EngineHost.Wait(0.5f);
        int medallions = User.Medallions;
        Driver.Click("facebookButton", 1);
        Assert.Equal(medallions + 1, User.Medallions);
        Assert.True(Showing("AchievementsView"));
        Assert.Equal(rows, Driver.Find("AchievementRow(Clone)").Count()); // reopened, not doubled
    }

    // Eleven other players on the weekly board, scored 1100, 1000, ... 100; the player scores 50.
    static string WithLeaderboard()
    {
        string data = Game.NewDataPath();
        var db = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "stubs", "Parse", "seed.json")));
        for (int i = 1; i <= 11; i++)
        {
            double score = 0;
            // i = 1 gives 1100 and i = 11 gives 100. Each score goes through
            // Security.SetBijectiveValue before it is stored, as the player's own score does
            // below.
            Security.SetBijectiveValue(100 * (12 - i), ref score);
            db["Leaderboard"].AsArray().Add(new JsonObject { ["objectId"] = "row" + i, ["userId"] = "user" + i, ["username"] = "Player" + i,
                ["leaderboard"] = "hordeHighscoreWeekly", ["Score"] = score, ["WavesSurvived"] = i, ["InvadersSlain"] = 10 * i });
        }
        File.WriteAllText(Path.Combine(data, "parse-server.json"), db.ToJsonString());
        Play(online: true, data: data, setUp: u =>
        {
            u.Username = "Stand-in Player";
            Security.SetBijectiveValue(50, ref u.ProgressHorde.WeeklyPosition.Score);
            u.Save();
        });
        return data;
    }

    [Fact]
    public void LeaderboardShowsTopTenByScoreThenThePlayersOwnRowAndItsReward()
    {
        WithLeaderboard();
        Driver.Click("leaderboardsViewToggle", 1);
        Driver.Click("WeeklyButton", 1);
        var rows = Driver.Find("LeaderboardLine(Clone)").Select(g => g.GetComponentsInChildren<Text>().Select(t => t.text).ToArray()).ToList();
        // The list has ten lines for the top ten plus one for the player, who ranks 12th behind
        // all eleven seeded scores above 50; Player11, at 100, is left out.
        Assert.Equal(11, rows.Count);
        // The first row gives the column order: rank, name, InvadersSlain (10 × 1), WavesSurvived,
        // score.
        Assert.Equal(new[] { "1", "Player1", "10", "1", "1100" }, rows[0]);
        Assert.Equal("Player10", rows[9][1]);
        Assert.Equal(new[] { "12", "Stand-in Player", "0", "0", "50" }, rows[10]);
        // One dots line marks the gap between rank 10 and the player's rank 12.
        Assert.Single(Driver.Find("LeaderboardDots(Clone)"));
        // The player's own line, the last one, is told apart by its text colour (208, 29, 0).
        Assert.Equal(new Color32(208, 29, 0, 255), (Color32)Driver.Find("LeaderboardLine(Clone)").Last().GetComponentInChildren<Text>().color);
        // Rank 12 qualifies for the top-100 weekly achievement but not for the top-10 one.
        Assert.True(GameManager.Instance.UserGame.AchievementsUser.Achievements[(int)AchievementName.Top_100_Weekly].IsUnlocked);
        Assert.False(GameManager.Instance.UserGame.AchievementsUser.Achievements[(int)AchievementName.Top_10_Weekly].IsUnlocked);
        Driver.Click("refreshButton", 1);
        // Refreshing rebuilds the list without adding lines.
        Assert.Equal(11, Driver.Find("LeaderboardLine(Clone)").Count());
    }

    [Fact]
    public void LeaderboardShareOnFacebookAndOtherApps()
    {
        string data = WithLeaderboard();
        Driver.Click("leaderboardsViewToggle", 1);
        Driver.Click("WeeklyButton", 1);
        Driver.Click("shareFacebookButton", 2);
        Assert.Equal(1, User.Medallions);
        Assert.Empty(Driver.Find("LeaderboardsView"));
        Assert.True(Showing("OptionView"));
        // Any .png anywhere under the data folder counts for the Facebook share; the
        // other-platforms share must write ShareLeaderBoardImage.png.
        Assert.NotEmpty(Directory.GetFiles(data, "*.png", SearchOption.AllDirectories));
        Driver.Click("leaderboardsViewToggle", 1);
        Driver.Click("shareOnDifferentPlatformButton", 2);
        Assert.Empty(Driver.Find("LeaderboardsView"));
        Assert.Contains(Directory.GetFiles(data, "*.png", SearchOption.AllDirectories), f => f.EndsWith("ShareLeaderBoardImage.png"));
    }

    [Fact]
    public void LeaderboardShareStopsWhenTheImageCannotBeDownloaded()
    {
        string data = Game.Start(false);
        var output = new StringWriter();
        var stdout = Console.Out;
        // Console output is captured so the test can check whether the share went on to start an
        // activity; the text is only searched for startActivity.
        Console.SetOut(output);
        // Nothing was written under this address, so the WWW lookup finds no file and the download
        // reports an error.
        NativeShare.Instance.ShareOnMultiplePlatforms(Net.Net.Instance.amazonStorageURL + "ShareLeaderBoardImage.png"); // never uploaded
        EngineHost.Wait(1);
        Console.SetOut(stdout);
        Assert.False(File.Exists(Path.Combine(data, "ShareLeaderBoardImage.png")));
        Assert.DoesNotContain("startActivity", output.ToString());
    }

    [Fact]
    public void LeaderboardOfflineSaysNoInternet()
    {
        Play();
        Driver.Click("leaderboardsViewToggle");
        Assert.True(Driver.Shows("No internet connection!"));
        Assert.Empty(Driver.Find("LeaderboardsView"));
        // The refused tab is switched back off, so no tab stays on for a view that never opened.
        Assert.False(Window.leaderboardsViewToggle.isOn);
    }

    [Fact]
    public void LoreFourBooksWithPagingAndTheStoryLeavesTheNextStoryAlone()
    {
        Play();
        Driver.Click("orcopediaViewToggle");
        Driver.Click("enemiesButton");
        Assert.Equal("Elf", Text("enemyName"));
        Assert.Empty(Driver.Find("PreviousEnemies"));
        Driver.Click("NextEnemies");
        Assert.Equal("Grinder", Text("enemyName"));
        // The enemies book runs on into the tower pages: four Nexts from Elf end on Arrow Tower,
        // and one Previous steps back to Ram.
        for (int i = 0; i < 3; i++) Driver.Click("NextEnemies");
        Assert.Equal("Arrow Tower", Text("towerName"));
        Driver.Click("PreviousTowers");
        Assert.Equal("Ram", Text("enemyName"));
        Driver.Click("LoreView/backButton");
        Driver.Click("towersButton");
        // From the first page of the towers book, four Nexts reach Factory House, its last page.
        for (int i = 0; i < 4; i++) Driver.Click("NextTowers");
        Assert.Equal("Factory House", Text("towerName"));
        Assert.Empty(Driver.Find("NextTowers"));
        Driver.Click("LoreView/backButton");
        Driver.Click("creditsButton");
        Assert.Single(Driver.Find("CreditsBook/Content"));
        Driver.Click("LoreView/backButton");
        Driver.Click("campaignStoryButton");
        Assert.Single(Driver.Find("CompleteStory"));
        Driver.Click("skipButton");
        Assert.True(Showing("LoreView"));
        Driver.Click("LoreView/closeButton");
        Assert.True(Showing("MapView"));
        Driver.Click("menuToggle");
        Driver.Click("mainMenuBUtton");
        // ToMap clicks skipButton, so it needs the horde story to appear: watching the campaign
        // story from the lore view did not mark other stories as seen.
        ToMap("hordeModeToggle");
        Assert.True(Showing("MapHordeModeView"));
    }

    [Fact]
    public void MapTutorialGoesThroughItsTenStepsAndCloses()
    {
        Play();
        Driver.Click("tutorialsViewToggle");
        Assert.Equal(Messages.mapTutorials[EnumType.MapTutorial.Medallions], Text("TutorialText"));
        // Nine touches step from the first message (Medallions) to the tenth (FinalTutorialMap);
        // the next touch closes the panel and switches the toggle off.
        for (int i = 0; i < 9; i++) Driver.Click("TutorialTouchScreen");
        Assert.Equal(Messages.mapTutorials[EnumType.MapTutorial.FinalTutorialMap], Text("TutorialText"));
        Driver.Click("TutorialTouchScreen");
        Assert.Empty(Driver.Find("TutorialPanel"));
        Assert.False(Window.tutorialsViewToggle.isOn);
        Driver.Click("tutorialsViewToggle");
        // TutorialClose ends the tutorial at once, from its first step.
        Driver.Click("TutorialClose");
        Assert.Empty(Driver.Find("TutorialPanel"));
        Assert.True(Showing("MapView"));
    }

    [Fact]
    public void TalentTabsSwapTheBackground()
    {
        Play();
        Driver.Click("talentsToggle");
        var panel = Game.Find<DefenseTalendsPanel>();
        Driver.Click("TeslaTalents");
        // TeslaTalents uses index 3 of backgroundsSpites.
        Assert.Same(panel.backgroundsSpites[3], panel.backGroundImage.sprite);
    }

    [Fact]
    public void PollIsVotedOnceAndTheShipStopsGlowing()
    {
        // A star on level index 14 is set up before the map opens; the test then expects a
        // PollShip to click.
        string data = Play(online: true, setUp: u => u.ProgressCampain.Levels[14].Stars = 1);
        Driver.Click("PollShip(Clone)");
        // Voting stays disabled until an option is chosen.
        Assert.False(Get<Button>("castVoteButton").interactable);
        Driver.Click("Option2");
        Driver.Click("castVoteButton", 1);
        // The vote is counted in the Pool table of parse-server.json, so it reached the server
        // store and not only the user.
        Assert.Equal(1, Server(data)["Pool"][0]["Option2"].GetValue<int>());
        Assert.True(User.IsPoll);
        Assert.False(Get<Image>("PollShip(Clone)/Glow").enabled);
        Assert.Empty(Driver.Find("PoolNotification"));
        Driver.Click("PollShip(Clone)");
        // A second visit after voting shows no notification either.
        Assert.Empty(Driver.Find("PoolNotification"));
    }

    [Fact]
    public void PollWindowReopenedSendsOnce()
    {
        Play();
        var poll = (PoolWindowController)Window.Open(14); // the campaign window's poll view
        // Switching to the map and back to the poll must not stack another set of the handlers
        // added when the view opens.
        Window.Open((int)CampaignMenuWindows.Map);
        Window.Open(14);
        Assert.Equal((1, 2), (Game.Listeners(poll.SendPollButton.onClick), Game.Listeners(poll.closeButton.onClick))); // back and its exit sound
    }

    [Fact]
    public void RateAppIsAskedFromTheSeventhLevelOnce()
    {
        Play(online: true, setUp: u => u.ProgressCampain.MaxLevelUnlocked = 7);
        Assert.Single(Driver.Find("RateAppNotification"));
        Driver.Click("RateAppNotification/confirmButton");
        Assert.True(User.RateApp);
        // Turning the shop on and off brings the map back after RateApp is set, and the rate
        // notification does not return.
        Driver.Click("shopToggle");
        Driver.Click("shopToggle");
        Assert.Empty(Driver.Find("RateAppNotification"));
    }

    // ---- rules ----

    [Theory]
    [InlineData(9, false, false)]
    [InlineData(10, true, false)]
    [InlineData(20, true, true)]
    public void ArenaCollectorsUnlockAtTheirThreshold(int medals, bool ten, bool twenty)
    {
        Game.Start(false);
        // The cases fix the thresholds: 9 unlocks neither, 10 unlocks Ten_Pieces, and 20 unlocks
        // both.
        User.ProgressArena.arenaMedallions = medals;
        AchievementsManager.Instance.VerifyArenaCollectors();
        var a = AchievementsManager.Instance.achievements;
        Assert.Equal(ten, a[AchievementName.Ten_Pieces].IsUnlocked);
        Assert.Equal(twenty, a[AchievementName.Twenty_Pieces].IsUnlocked);
    }

    [Fact]
    public void SpellRankNeedsTheCostAndStopsAtFour()
    {
        Game.Start(false);
        User.Medallions = 1;
        // With 1 medallion the call leaves the rank at 0.
        User.ModifySpell(SpellName.Fireball, 2);
        Assert.Equal(0, User.ProgressCampain.Spells[1].Rank);
        User.Medallions = 20;
        // Five calls with 20 medallions stop at rank 4, and the final 10 pins the total that all
        // five calls charged.
        for (int i = 0; i < 5; i++) User.ModifySpell(SpellName.Fireball, 2);
        Assert.Equal(4, User.ProgressCampain.Spells[1].Rank);
        Assert.Equal(10, User.Medallions);
    }

    [Fact]
    public void DifficultyBackGoesToTheMapOfEachMode()
    {
        Play();
        foreach (var (mode, map) in new[] { (GameMode.HordeMode, "MapHordeModeView"), (GameMode.ArenaMode, "MapArenaView"), (GameMode.CampaignMode, "MapView") })
        {
            // Only gameMode changes between rounds, and the difficulty view is opened directly by
            // index, so the close button alone must pick each mode's map.
            GameManager.Instance.gameMode = mode;
            Window.Open((int)CampaignMenuWindows.StartLevel);
            Driver.Click("DifficultyView/closeButton");
            Assert.True(Showing(map));
        }
    }

    /// <summary>
    /// Every built skill shares Percentage 12.5; each pair gives its Cost and IsUnlocked.
    /// </summary>
    static List<TowerSkill> Skills(params (int cost, bool unlocked)[] s) => s.Select(x => new TowerSkill { Cost = x.cost, Percentage = 12.5f, IsUnlocked = x.unlocked }).ToList();

    [Fact]
    public void TalentCostsSumTheLockedSkillsAndDefaultCostsReachSavedSkills()
    {
        var saved = new TowerSkills { SpeedSkill = Skills((1, true), (2, false)), DamageSkill = Skills(), AmmoSkill = Skills(), RangeSkill = Skills() };
        var defaults = new TowerSkills { SpeedSkill = Skills((5, false), (7, false)), DamageSkill = Skills(), AmmoSkill = Skills(), RangeSkill = Skills() };
        // The speed cost sums only the locked skills: 2 from the locked (2) entry, not 1 + 2.
        Assert.Equal(2, saved.GetSpeedCost());
        saved.SetCostPercentageValues(defaults);
        // SetCostPercentageValues takes the default costs 5 and 7 but keeps the saved unlock
        // flags, so the locked cost is now 7; defaults keeps its own flags too.
        Assert.Equal(7, saved.GetSpeedCost());
        Assert.Equal(5, saved.SpeedSkill[0].Cost);
        Assert.True(saved.SpeedSkill[0].IsUnlocked);
        Assert.False(defaults.SpeedSkill[0].IsUnlocked);
    }
}
