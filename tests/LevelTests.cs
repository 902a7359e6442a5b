/*
 * These tests play levels through the UI: they click and tap objects by name, advance simulated
 * time with EngineHost.Wait, and check on-screen text, game singletons and the saved
 * offlineUser.json. ToMap starts a fresh offline or online game, marks the level tutorial done,
 * applies the test's setup and walks to a mode's map. Campaign, Horde and Arena then enter a level
 * and close its intro. Build, Open and CloseMenus drive the tile menus by tapping world
 * coordinates from TileAt. Play and Until poll a condition in time steps and fail the test if it
 * never becomes true.
 */
using System.Reflection;
using System.Text.Json.Nodes;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests;

/// <summary>Playing a level: campaign, horde and arena levels from the maps to their result screens, and the rules under them.</summary>
public class LevelTests
{
    // The level layout (src/Scenes/LevelScenes.cs): tiles at x -8..8 step 4, y 2 (0..4) and -2 (5..9); factory at (0, -6).
    static Vector2 TileAt(int tile) => new Vector2(-8 + 4 * (tile % 5), tile < 5 ? 2 : -2);
    /// <summary>
    /// This reads GameManager.Instance on every access, so it follows whatever instance is current
    /// after a restart.
    /// </summary>
    static UserGame User => GameManager.Instance.UserGame;
    /// <summary>
    /// A matching name is not enough: at least one object with that name must carry a GenericViews
    /// component.
    /// </summary>
    static bool Showing(string view) => Driver.Find(view).Any(g => g.GetComponent<GenericViews>() != null);
    /// <summary>
    /// First throws when no object of that name has a T. A missing UI element therefore fails the
    /// test at the lookup itself.
    /// </summary>
    static T Get<T>(string name) where T : Component => Driver.Find(name).Select(g => g.GetComponent<T>()).First(c => c != null);
    static string Text(string name) => Get<Text>(name).text;
    /// <summary>
    /// Gold and Ammo are parsed from the on-screen text, so they check what the player sees.
    /// int.Parse throws if that text is not a plain number.
    /// </summary>
    static int Gold => int.Parse(Text("GameGold"));
    static int Ammo => int.Parse(Text("GameAmmo"));
    /// <summary>
    /// The file is read again on each call, so it reflects the latest save written to this test's
    /// data directory.
    /// </summary>
    static JsonNode Saved(string data) => JsonNode.Parse(File.ReadAllText(Path.Combine(data, "offlineUser.json")));
    /// <summary>
    /// The child index of TowerManager's transform equals the tile number. GetComponentInChildren
    /// returns null on an empty tile, which the tests use to assert "not built" and "sold".
    /// </summary>
    static TowerController TowerOn(int tile) => TowerManager.Instance.transform.GetChild(tile).GetComponentInChildren<TowerController>();
    static EnemyController[] Enemies => UnityEngine.Object.FindObjectsOfType<EnemyController>();
    /// <summary>
    /// Reflection reaches non-public methods such as Win or Attack. Invoke wraps any exception
    /// thrown inside the method in a TargetInvocationException.
    /// </summary>
    static object Call(object o, string method, params object[] args) =>
        o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);

    // Offline start (setUp on the fresh save) → Play → mode → Continue → Skip; online logs in with Facebook first.
    static string ToMap(string mode, Action<UserGame> setUp, bool online = false)
    {
        // The new data directory is returned so callers can read offlineUser.json from it.
        var data = Game.Start(online);
        if (online)
        {
            Driver.Click("loginWithFaceBookButton", 2);
            Driver.Click("confirmButton", 2);
        }
        // This is set before setUp runs, so a setUp can switch the tutorial back on, as the
        // level-one tutorial test does.
        User.LevelTutorial = true;
        setUp?.Invoke(User);
        Driver.Click("playButton");
        Driver.Click(mode);
        Driver.Click("continueButton");
        Driver.Click("skipButton");
        return data;
    }

    static void CloseIntro() => Driver.Click("LevelNotification/closeButton");

    static string Campaign(int level = 1, string difficulty = "easyDifficultyToggle", Action<UserGame> setUp = null, bool online = false)
    {
        // The level is unlocked so its map button exists. The caller's setUp runs afterwards and
        // can override any field, including this one.
        var data = ToMap("campaignToggle", u => { u.ProgressCampain.MaxLevelUnlocked = (byte)level; setUp?.Invoke(u); }, online);
        Driver.Click($"Level{level}/LevelButton(Clone)");
        Driver.Click(difficulty, 2);
        CloseIntro();
        return data;
    }

    static string Horde()
    {
        var data = ToMap("hordeModeToggle", null);
        Driver.Click("theDrumsOfWarButton");
        Driver.Click("DifficultyHordeModeView/playButton", 1);
        CloseIntro();
        return data;
    }

    static string Arena(ArenaBundle arena)
    {
        var data = ToMap("arenaToggle", null);
        Driver.Click("goToSelectArenaButton");
        // The arena's enum value is the number of "next" clicks from the first arena in the
        // selector. For example, a value of 2 gives two clicks, which is the same route
        // ArenaWinPaysItsRewardFirstThenThree takes to Levels[2].
        for (int i = 0; i < (int)arena; i++) Driver.Click("nextMissionButton");
        Driver.Click("SelectArenaModeView/playButton", 1);
        CloseIntro();
        return data;
    }

    /// <summary>
    /// Worked example: tile 3 is at (-8 + 12, 2) = (4, 2) and tile 8 is at (4, -2). TileAt is
    /// computed twice for the x and y of the same tile.
    /// </summary>
    static void Open(int tile) => Driver.Tap(TileAt(tile).x, TileAt(tile).y);
    /// <summary>
    /// This is a tap on empty ground below the factory at (0, -6), used to dismiss any open tile or
    /// factory menu.
    /// </summary>
    static void CloseMenus() => Driver.Tap(0, -10);
    static void Build(int tile, string button = "BuildArrow") { Open(tile); Driver.Click(button); CloseMenus(); }

    // Sends the waves as soon as the Go Now toggle allows (and reloads the given towers) until done.
    static void Play(Func<bool> done, int[] reload = null, float seconds = 300)
    {
        // Each step is 2 seconds of game time. With the default 300 seconds, that is at most 150
        // steps, stopping early once done is true.
        for (float t = 0; t < seconds && !done(); t += 2)
        {
            // The "== true" turns a missing toggle (a null from FirstOrDefault) into false. Go Now
            // is clicked only while the toggle accepts input.
            if (Driver.Find("GoNowToggle").FirstOrDefault()?.GetComponent<Toggle>().interactable == true) Driver.Click("GoNowToggle", 0);
            EngineHost.Wait(2);
            // Because t grows by exact whole steps of 2, t % 6 == 4 holds at t = 4, 10, 16 and so
            // on, so reloads happen every third step. The menus are closed once after all the
            // listed towers have been reloaded.
            if (reload != null && t % 6 == 4) { foreach (int tile in reload) { Open(tile); Driver.Click("ReloadButton", 0); } CloseMenus(); }
        }
        // The loop can end on timeout as well as on success, so the condition is checked once more
        // to fail a timed-out test.
        Assert.True(done());
    }

    static void Until(Func<bool> done, float seconds = 60)
    {
        // This uses 0.5-second steps, so the default 60 seconds is 120 waits.
        for (float t = 0; t < seconds && !done(); t += 0.5f) EngineHost.Wait(0.5f);
        Assert.True(done());
    }

    // Three arrow towers by the end of the road (arena portals open along its first half), fast speed, waves sent
    // and reloads until the win screen (or the outro).
    static void PlayToWin(string winView = "WinCampaignView")
    {
        Driver.Click("FastToggle");
        // Tiles 3, 8 and 4 are at (4, 2), (4, -2) and (8, 2), the right-hand end of the layout.
        int[] tiles = { 3, 8, 4 };
        foreach (int tile in tiles) Build(tile);
        // The outro is also accepted because the last campaign level shows it before the win
        // screen (see LastCampaignLevelPlaysTheOutroThenTheWinScreenAndTheBonus).
        Play(() => Showing(winView) || Driver.Find("StorycampaignOutro").Any(), tiles);
    }

    // ---- Jobs ----

    [Fact]
    public void CampaignLevelWonOnEasyPaysItsStarAndUnlocksTheNextLevel()
    {
        var data = Campaign(2);
        // Level 2 on easy starts with 220 gold. Hard level 1 below starts with 150.
        Assert.Equal("220", Text("GameGold"));
        PlayToWin();
        Assert.Equal("Victory!", Text("WinCampaignView/viewTextName"));
        Assert.Equal("2", Text("nrMission"));
        // Time stays stopped while the win screen is up. Continue brings it back to 1 (checked
        // below).
        Assert.Equal(0f, Time.timeScale);
        var progress = Saved(data)["ProgressCampain"];
        // Levels is zero-based, so index 1 is level 2. An easy win gives one star and unlocks
        // level 3.
        Assert.Equal(1, (int)progress["Levels"][1]["Stars"]);
        Assert.Equal(3, (int)progress["MaxLevelUnlocked"]);
        Assert.Equal(1, (int)Saved(data)["Medallions"]);
        Driver.Click("continueButton");
        Assert.True(Showing("MapView"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(GameManager.Instance.background.activeSelf);
        // The newly unlocked level 3 now has a button on the map.
        Assert.Single(Driver.Find("Level3/LevelButton(Clone)"));
    }

    [Fact]
    public void CampaignLostOnHardOffersTheWalkthroughThenRestartsTheLevel()
    {
        // No tower is built here, so playing the waves ends in defeat.
        var data = Campaign(1, "hardDifficultyToggle");
        Assert.Equal("150", Text("GameGold"));
        Play(() => Showing("LoseCampaignView"));
        Assert.Equal("Defeat", Text("LoseCampaignView/viewTextName"));
        Assert.Single(Driver.Find("HardAndYouTubeChannel"));
        Assert.Empty(Driver.Find("LoseCampaignView/Restart/restartButton"));
        // Console output is captured to see the OpenURL line written when the YouTube button is
        // clicked. The finally block restores the original writer even if the click throws.
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { Driver.Click("youTubeButton"); } finally { Console.SetOut(console); }
        Assert.Contains("OpenURL: https://www.youtube.com/watch?v=level1", output.ToString());
        // The restart button was absent right after the loss (asserted above) and appears only
        // after these 3 seconds.
        EngineHost.Wait(3);
        Assert.Single(Driver.Find("LoseCampaignView/Restart/restartButton"));
        // A loss writes no star and does not unlock the next level.
        Assert.Equal(0, (int)Saved(data)["ProgressCampain"]["Levels"][0]["Stars"]);
        Assert.Equal(1, (int)Saved(data)["ProgressCampain"]["MaxLevelUnlocked"]);

        // Restart: a fresh level under the game view, resumed, with one set of listeners (one Go Now = one wave).
        Driver.Click("restartButton", 1);
        Assert.True(Showing("GameView"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("150", Text("GameGold"));
        // A single Go Now must advance exactly one wave. Listeners left over from the first run
        // would call it more than once.
        Driver.Click("GoNowToggle", 0.2f);
        Assert.Equal(1, LevelManager.Instance.Wave);
        Assert.Equal("1/5", Text("GameWave"));
        Driver.Click("menuToggle");
        Driver.Click("mainMenuButton", 1);
        // Leaving to the main menu from the pause menu also brings time back to 1.
        Assert.Equal(Windows.MainMenuWindow, GUIManager.Instance.currWindow);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void LastCampaignLevelPlaysTheOutroThenTheWinScreenAndTheBonus()
    {
        // Level 15 is the last campaign level, so the outro comes before the win screen.
        var data = Campaign(15);
        PlayToWin();
        Assert.Single(Driver.Find("StorycampaignOutro"));
        Assert.False(Showing("WinCampaignView"));
        Driver.Click("continuuButton");
        Assert.True(Showing("WinCampaignView"));
        Assert.Equal("15", Text("nrMission"));
        // The 11 is 1 medallion for the new star plus 10 for finishing the campaign.
        Assert.Equal(11, User.Medallions); // 1 for the star, 10 for the finished campaign
        Assert.True(User.BonusSpells);
        Assert.True(User.AchievementsUser.Achievements.Single(a => a.Name == AchievementName.aNewHope).IsUnlocked);
        // Index 14 is level 15 in the zero-based Levels list.
        Assert.Equal(15, (int)Saved(data)["ProgressCampain"]["Levels"][14]["Level"]);
    }

    [Fact]
    public void HordeRunsUntilTheVillageFallsAndRecordsPointsWavesAndKills()
    {
        var data = Horde();
        Assert.Single(Driver.Find("PointsObject"));
        Assert.Equal("250", Text("GameGold"));
        // One arrow tower is too little to hold the horde, so the village eventually falls and the
        // loop ends.
        Build(0);
        Play(() => Showing("LoseHordeView"));
        var horde = HordeManager.Instance;
        Assert.Equal("The village has fallen", Text("LoseHordeView/viewTextName"));
        var high = Saved(data)["ProgressHorde"]["HighPosition"];
        // The wave in which the village fell is not counted, so WavesSurvived is one less than
        // Wave.
        Assert.Equal(horde.Wave - 1, (int)high["WavesSurvived"]);
        Assert.Equal(horde.Kills, (int)high["InvadersSlain"]);
        Assert.True(horde.Kills > 0);
        Assert.Equal(ResourcesManager.Instance.GetPoints(), (double)high["Score"]);
        // The points text is not the raw score. It is the score passed through
        // Security.GetBijectiveValue.
        Assert.Equal(Security.GetBijectiveValue(ResourcesManager.Instance.GetPoints()).ToString(), GameView.Instance.GamePoints.text);
        Driver.Click("leaderboardButton");
        // The game was started offline, so the leaderboard answers with the connection message.
        Assert.True(Driver.Shows("No internet connection!"));
        Driver.Click("LoseHordeView/restartButton", 1);
        Assert.Equal("250", Text("GameGold"));
        // Restarting resets both gold and the wave counter to the level's start.
        Assert.Equal(0, HordeManager.Instance.Wave);
    }

    [Theory]
    [InlineData(9, 0)]
    [InlineData(10, 5)]
    [InlineData(25, 10)]
    [InlineData(30, 15)]
    [InlineData(47, 20)]
    public void HordeLoseScreenPaysMedallionsForTheWavesSurvived(int waves, int medallions)
    {
        Horde();
        // Wave is set one above the waves survived, matching the Wave - 1 the lose screen saves as
        // WavesSurvived in the horde test above.
        typeof(HordeManager).GetProperty("Wave").SetValue(HordeManager.Instance, waves + 1);
        // The reward method is invoked directly, so no full horde run is needed. The rows check 9
        // → 0, 10 → 5, 25 → 10, 30 → 15 and 47 → 20 medallions.
        Call(Driver.All().Select(g => g.GetComponent<LoseHordeView>()).First(v => v != null), "RewardHordeModeAccordingToLastWaveDone");
        Assert.Equal(medallions, User.Medallions);
    }

    [Fact]
    public void HordeFullDeckedNeedsEveryTileFilledWithLevelThreeTowersOfAllKinds()
    {
        Horde();
        // Every tower type is ranked to 3 so that two upgrades are allowed on every tile.
        foreach (var tower in User.ProgressCampain.Towers) tower.Rank = 3;
        ResourcesManager.Instance.AddResources(20000);
        // Stopping time keeps waves and enemies from acting while the twenty builds and upgrades
        // are made.
        Driver.Click("StopToggle");
        string[] kinds = { "BuildArrow", "BuildCannon", "BuildPoison", "BuildTesla" };
        // tile % 4 cycles the kinds: tiles 0 to 9 get Arrow, Cannon, Poison, Tesla, Arrow, Cannon,
        // Poison, Tesla, Arrow, Cannon.
        for (int tile = 0; tile < 10; tile++) Build(tile, kinds[tile % 4]);
        // Two upgrade clicks take a tower from level 1 to level 3.
        void ToLevelThree(int tile) { Open(tile); Driver.Click("UpgradeButton"); Driver.Click("UpgradeButton"); CloseMenus(); }
        bool FullDecked() => User.AchievementsUser.Achievements.Single(a => a.Name == AchievementName.Full_Decked).IsUnlocked;
        for (int tile = 0; tile < 4; tile++) ToLevelThree(tile); // one of each kind first, the rest still at level 1
        Assert.Equal(TowerLevel.Level3, TowerOn(3).Level);
        // All four kinds are at level 3, but six tiles are still at level 1. Kinds alone do not
        // unlock the achievement; every tile must be filled at level 3.
        Assert.False(FullDecked());
        for (int tile = 4; tile < 10; tile++) ToLevelThree(tile);
        Assert.True(FullDecked());
    }

    [Theory]
    [InlineData(ArenaBundle.InvisibleHoomans)]
    [InlineData(ArenaBundle.LittleHoomans)]
    [InlineData(ArenaBundle.GiantHoomans)]
    [InlineData(ArenaBundle.Whack_A_Hooman)]
    [InlineData(ArenaBundle.RandomTowers)]
    public void ArenaModifierAndItsCounterSpell(ArenaBundle arena)
    {
        Arena(arena);
        // Only the Invisible, Little and Whack arenas show the counter-spell toggle. The Giant and
        // Random arenas have none.
        Assert.Equal(arena != ArenaBundle.GiantHoomans && arena != ArenaBundle.RandomTowers, Driver.Find("ArenaToggle").Any());
        // Little and Whack get no tower. The random-tower arena uses its "BuildLevel1" button
        // instead of a typed tower.
        if (arena != ArenaBundle.LittleHoomans && arena != ArenaBundle.Whack_A_Hooman) Build(3, arena == ArenaBundle.RandomTowers ? "BuildLevel1" : "BuildArrow");
        // Gold is read after the build, so the RandomTowers case sees the build price already
        // paid.
        int gold = Gold;
        Driver.Click("GoNowToggle", 3f);
        // The enemy that has walked farthest (highest Distance) is the one the assertions follow.
        var enemy = Enemies.OrderByDescending(e => e.Distance).First();
        switch (arena)
        {
            case ArenaBundle.InvisibleHoomans: // fades out of the towers' sight; the watcher's buff on a tower reveals it
                Assert.Equal("enemy_invisible", enemy.tag);
                int ammo = TowerOn(3).CurrentLevel.Ammo;
                EngineHost.Wait(3);
                // Unchanged ammo after 3 seconds shows the tower fired no shot at the invisible
                // enemy.
                Assert.Equal(ammo, TowerOn(3).CurrentLevel.Ammo);
                Driver.Click("ArenaToggle");
                Open(3);
                Assert.NotNull(TowerOn(3).transform.parent.GetComponentInChildren<ArenaWatcherVision>());
                Until(() => TowerOn(3).CurrentLevel.Ammo < ammo, 5);
                // Right after use, the toggle stops accepting input until its cooldown runs out.
                Assert.False(Get<Toggle>("ArenaToggle").interactable); // cooling down
                break;
            case ArenaBundle.LittleHoomans: // half size, half health, faster; Enlarge restores them for a while
                Assert.True(enemy.transform.localScale.x < 0.6f);
                // Little enemies have 15 health, and Enlarge brings them to 30. Giant enemies
                // below have 90, three times 30.
                Assert.Equal(15, enemy.Enemy.HealthMax);
                Driver.Click("ArenaToggle", 1.5f);
                Assert.Equal(1f, enemy.transform.localScale.x, 2);
                Assert.Equal(30, enemy.Enemy.HealthMax);
                Assert.True(Get<Image>("ArenaSlidebar").fillAmount > 0);
                break;
            case ArenaBundle.GiantHoomans: // three times the health; every tower hit pays 1 gold
                Assert.Equal(90, enemy.Enemy.HealthMax);
                Assert.True(enemy.transform.localScale.x > 1.5f);
                // With a tower on tile 3, gold must rise within 15 seconds from hits alone.
                Until(() => Gold > gold, 15);
                break;
            case ArenaBundle.Whack_A_Hooman: // shielded (not shot); the mallet breaks the shields under the tap, 5 charges
                Assert.Equal("enemy_shield", enemy.tag);
                Assert.Equal("5x", Text("Charges"));
                Driver.Click("ArenaToggle");
                Driver.Tap(enemy.transform.position.x, enemy.transform.position.y, 1.2f);
                Assert.Equal("enemy", enemy.tag);
                Assert.Equal("4x", Text("Charges"));
                // Five taps 0.2 seconds apart spend the remaining charges. The 30-second wait must
                // return all of them, so the counter reads 5x again.
                for (int i = 0; i < 5; i++) Driver.Tap(enemy.transform.position.x, enemy.transform.position.y, 0.2f); // five taps before any lands
                EngineHost.Wait(30); // every cooldown done: one charge back per charge spent
                Assert.Equal("5x", Text("Charges"));
                break;
            case ArenaBundle.RandomTowers: // a random tower for 1 gold, no gold for kills, 2 gold per wave from the second
                // The 249 is what remains after the 1-gold random tower.
                Assert.Equal(249, gold);
                Assert.NotNull(TowerOn(3));
                Assert.Equal(0, enemy.Enemy.GoldPerKill);
                Play(() => ArenaManager.Instance.Wave == 2);
                // Kills pay 0 gold here, so the only change by wave 2 is the 2-gold wave payment.
                Assert.Equal(gold + 2, Gold);
                break;
        }
    }

    [Fact]
    public void ArenaWonClearsItAndPaysItsReward()
    {
        var data = Arena(ArenaBundle.LittleHoomans);
        PlayToWin("WinArenaView");
        Assert.Equal("Arena cleared!", Text("WinArenaView/viewTextName"));
        var arena = Saved(data)["ProgressArena"];
        Assert.True((bool)arena["Levels"][1]["IsCleared"]);
        // A first clear pays 5 medallions, matching the false row of
        // ArenaWinPaysItsRewardFirstThenThree.
        Assert.Equal(5, (int)arena["arenaMedallions"]);
        Assert.Equal(5, User.Medallions);
        Assert.True(User.AchievementsUser.Achievements.Single(a => a.Name == AchievementName.One_Down).IsUnlocked);
        Assert.True(User.AchievementsUser.Achievements.Single(a => a.Name == AchievementName.Ant_Lover).IsUnlocked);
        Driver.Click("arenaButton", 1);
        Assert.True(Showing("MapArenaView"));
    }

    [Fact]
    public void ArenaLostShowsItsLoseScreenWithTheArenaMap()
    {
        Arena(ArenaBundle.GiantHoomans);
        Play(() => Showing("LoseArenaView"));
        // An arena loss leaves the mission number blank.
        Assert.Equal("", Text("nrMission"));
        Driver.Click("LoseArenaView/campaignButton", 1);
        Assert.True(Showing("MapArenaView"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Theory]
    [InlineData("BuildArrow", TowerName.Arrow, 70)]
    [InlineData("BuildCannon", TowerName.Cannon, 100)]
    [InlineData("BuildPoison", TowerName.Poison, 120)]
    [InlineData("BuildTesla", TowerName.Tesla, 150)]
    public void TowerIsBuiltShootsUpgradesSleepsReloadsAndIsSold(string button, TowerName type, int cost)
    {
        Horde(); // every tower unlocked to level 3 for the player, 250 gold
        // Only the tested type is ranked to 3. That rank is what lets it be upgraded further down.
        User.ProgressCampain.Towers[(int)type].Rank = 3;
        Open(0);
        Assert.Equal(cost.ToString(), Text(button + "/Text"));
        Driver.Click(button);
        var tower = TowerOn(0);
        Assert.Equal(type, tower.TowerType);
        Assert.Equal(TowerLevel.Level1, tower.Level);
        Assert.Equal(250 - cost, Gold);
        Assert.Equal(tower.CurrentLevel.Range, tower.GetComponent<CircleCollider2D>().radius);
        Assert.Equal(new Vector2(3, 3), tower.transform.parent.GetComponent<BoxCollider2D>().size);

        // Shoots enemies in range: ammo spent, enemy hurt.
        Driver.Click("GoNowToggle", 4);
        Assert.True(tower.CurrentLevel.Ammo < tower.CurrentLevel.AmmoMax);
        // After a wave, either something died or some enemy has lost health.
        Assert.True(HordeManager.Instance.Kills > 0 || Enemies.Any(e => e.Enemy.Health < e.Enemy.HealthMax));

        // Reload from the village stock.
        int missing = tower.CurrentLevel.AmmoMax - tower.CurrentLevel.Ammo, stock = Ammo;
        Driver.Click("ReloadButton", 0);
        Assert.Equal(tower.CurrentLevel.AmmoMax, tower.CurrentLevel.Ammo);
        Assert.True(Ammo <= stock - missing + 10); // the village may have produced 10 meanwhile

        // Sleep: no shots while asleep, "Zzz" shown.
        Driver.Click("FiringButton");
        Assert.Single(Driver.Find("TowerSleeping/Text"));
        // Ammo is taken after sleep is switched on. A whole wave must then pass without a shot.
        int ammo = tower.CurrentLevel.Ammo;
        Driver.Click("GoNowToggle", 4);
        Assert.Equal(ammo, tower.CurrentLevel.Ammo);
        Driver.Click("FiringButton");

        // Priority cycles farthest → highest health → lowest health.
        var priority = (TowerPriority)typeof(TowerController).GetProperty("TowerPriority", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tower);
        Driver.Click("PriorityButton");
        Assert.Equal(EnumTowerPriority.HighestHealth, priority.CurrentTowerPriority);
        Driver.Click("PriorityButton");
        Assert.Equal(EnumTowerPriority.LowestHealth, priority.CurrentTowerPriority);

        // Upgrade pays the level's price; selling pays the new level's sell price and frees the tile.
        ResourcesManager.Instance.AddResources(500);
        CloseMenus();
        Open(0);
        // The price is read from level 1 before upgrading. After the upgrade, CurrentLevel is
        // level 2, whose sell price the sale must pay.
        int gold = Gold, price = tower.CurrentLevel.UpgradePrice;
        Driver.Click("UpgradeButton");
        Assert.Equal(TowerLevel.Level2, tower.Level);
        Assert.Equal(gold - price, Gold);
        Assert.Equal(tower.CurrentLevel.SellPrice.ToString(), Text("SellText"));
        gold = Gold;
        Driver.Click("SellButton");
        Assert.Equal(gold + tower.CurrentLevel.SellPrice, Gold);
        Assert.Null(TowerOn(0));
        Assert.Equal(new Vector2(3, 1.8f), TowerManager.Instance.transform.GetChild(0).GetComponent<BoxCollider2D>().size);
        Open(0);
        // An empty tile offers the build panel again.
        Assert.Single(Driver.Find("TileMenu/BuildPanel"));
    }

    [Theory]
    [InlineData("HailOfArrowsToggle", SpellName.HailOfArrows)]
    [InlineData("FireballToggle", SpellName.Fireball)]
    [InlineData("PoisonBottlesToggle", SpellName.PoisonBottles)]
    [InlineData("FrostnovaToggle", SpellName.FrostNova)]
    public void SpellIsCastAtTheTapAndCoolsDown(string toggle, SpellName spell)
    {
        Campaign(12); // the first level with all four spells
        Driver.Click("GoNowToggle", 3);
        var enemy = Enemies.OrderByDescending(e => e.Distance).First();
        float health = enemy.Enemy.Health, x = enemy.transform.position.x;
        Driver.Click(toggle, 0);
        // The tap lands 0.3 to the right of the enemy at y 0. Frost Nova needs no target tap.
        if (spell != SpellName.FrostNova) Driver.Tap(enemy.transform.position.x + 0.3f, 0, 0);
        EngineHost.Wait(1);
        // The rank-1 values give the cooldown that is waited out below.
        var values = GameManager.Instance.Spells.GetSpell(spell).GetRank(1);
        // Full speed would move about Speed in one second. Moving less than 0.7 × Speed shows the
        // slow took effect.
        if (spell == SpellName.FrostNova) Assert.True(enemy.transform.position.x - x < enemy.Enemy.Speed * 0.7f); // slowed by half
        else Assert.True(enemy.Enemy.Health < health);
        Assert.False(Get<Toggle>(toggle).interactable);
        // The reload image path is derived from the toggle name, for example
        // FireballToggle/FireballReload.
        Assert.True(Get<Image>(toggle + "/" + toggle.Replace("Toggle", "Reload")).fillAmount < 1);
        EngineHost.Wait(values.Cooldown + 1);
        Assert.True(Get<Toggle>(toggle).interactable);
    }

    [Fact]
    public void GoNowSendsTheNextWaveAtOnceAndSpeedsSetTheTimeScale()
    {
        Campaign(2);
        Assert.Equal(0, LevelManager.Instance.Wave);
        Driver.Click("GoNowToggle", 0.1f);
        Assert.Equal("1/5", Text("GameWave"));
        // Right after sending the wave, Go Now no longer accepts input.
        Assert.False(Get<Toggle>("GoNowToggle").interactable);
        EngineHost.Wait(1);
        Assert.NotEmpty(Enemies);
        Driver.Click("StopToggle");
        Assert.Equal(0f, Time.timeScale);
        float x = Enemies[0].transform.position.x;
        EngineHost.Wait(1);
        // With time scale 0, the enemy's position does not change over a second of waiting, and
        // spell toggles are disabled.
        Assert.Equal(x, Enemies[0].transform.position.x);
        Assert.False(Get<Toggle>("HailOfArrowsToggle").enabled);
        Driver.Click("FastToggle");
        Assert.Equal(2f, Time.timeScale);
        Driver.Click("PlayToggle");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Get<Toggle>("HailOfArrowsToggle").enabled);
    }

    [Fact]
    public void PauseMenuPausesAndLeadsToSettingsRestartAndTheMap()
    {
        Campaign(2);
        // Fast is chosen before pausing, so closing the menu must bring back 2 rather than 1.
        Driver.Click("FastToggle");
        Driver.Click("menuToggle");
        Assert.True(Showing("MenuGameView"));
        Assert.Equal("Campaign Map", Text("CampaignMap/Text"));
        Assert.Equal(0f, Time.timeScale);
        Driver.Click("settingsButton");
        Assert.True(Showing("OptionView"));
        var options = Get<OptionView>("OptionView");
        // Listener counts are taken on the first opening. Reopening must not add handlers, or a
        // single click on close or Back would act twice.
        var listeners = (Game.Listeners(options.closeButton.onClick), Game.Listeners(options.BackButton.onClick));
        Driver.Click("musicToggle");
        Assert.Equal("Music OFF", Text("OptionView/musicText"));
        Driver.Click("OptionView/BackButton");
        Assert.True(Showing("MenuGameView"));
        Driver.Click("settingsButton");
        Assert.Equal(listeners, (Game.Listeners(options.closeButton.onClick), Game.Listeners(options.BackButton.onClick))); // reopened: close and Back act once
        Driver.Click("OptionView/BackButton");
        Assert.True(Showing("MenuGameView"));
        Assert.Equal(0f, Time.timeScale);
        Driver.Click("MenuGameView/closeButton");
        Assert.True(Showing("GameView"));
        Assert.Equal(2f, Time.timeScale); // the speed the player had
        Driver.Click("GoNowToggle", 2);
        Driver.Click("menuToggle");
        // A restart from the pause menu resets the wave to 0 and removes the live enemies.
        Driver.Click("restartButton", 1);
        Assert.Equal(0, LevelManager.Instance.Wave);
        Assert.Empty(Enemies);
        Driver.Click("menuToggle");
        Driver.Click("campaignButton", 1);
        Assert.True(Showing("MapView"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void AmmoFactoryUpgradesAndSellsHealthWhenGoldAllows()
    {
        Campaign(2);
        // The tap is on the factory at (0, -6).
        Driver.Tap(0, -6);
        Assert.Equal("150", Text("UpgradeText"));
        Assert.True(Get<Button>("AmmoFactoryView/UpgradeButton").interactable);
        Assert.False(Get<Button>("HealthButton").interactable); // no health lost yet
        Driver.Click("AmmoFactoryView/UpgradeButton");
        // The upgrade costs 150 of the 220 gold, leaving 70. The next level costs 300, shown in
        // red because 70 is not enough.
        Assert.Equal(70, Gold);
        Assert.Equal(FactoryLevel.level2, AmmoFactory.Instance.level);
        Assert.Equal(15, LevelManager.Instance.Level.AmmoAddedVillage);
        Assert.Equal("300", Text("UpgradeText"));
        Assert.Equal(Color.red, Get<Text>("UpgradeText").color); // not enough gold
        Assert.False(Get<Button>("AmmoFactoryView/UpgradeButton").interactable);
        // After 2 health is lost, one heal costs 50 (70 → 20) and restores 1. The next heal shows
        // 100, out of reach with 20 gold.
        ResourcesManager.Instance.DecreaseHealth(2);
        CloseMenus();
        Driver.Tap(0, -6);
        Driver.Click("HealthButton");
        Assert.Equal(20, Gold);
        Assert.Equal(1, ResourcesManager.Instance.GetHealthLost());
        Assert.Equal("100", Text("HealthText"));
        Assert.False(Get<Button>("HealthButton").interactable);
        // The gold rises to 420, enough for the 300 upgrade. The short wait lets the menu pick up
        // the new gold before the click.
        ResourcesManager.Instance.AddResources(400);
        EngineHost.Wait(0.1f);
        Driver.Click("AmmoFactoryView/UpgradeButton");
        Assert.Equal("Max", Text("UpgradeText"));
        Assert.True(User.AchievementsUser.Achievements.Single(a => a.Name == AchievementName.Production_Line).IsUnlocked);
        Assert.True(Driver.Shows("Production Line"));
        int ammo = Ammo;
        EngineHost.Wait(5);
        // A level-3 factory adds 25 ammo per 5 seconds.
        Assert.Equal(ammo + 25, Ammo);
    }

    [Fact]
    public void LevelIntroShowsOnceAndPausesUntilClosed()
    {
        // ToMap is used instead of Campaign because Campaign closes the intro, and this test needs
        // the intro still open.
        ToMap("campaignToggle", u => u.ProgressCampain.MaxLevelUnlocked = 2);
        Driver.Click("Level2/LevelButton(Clone)");
        Driver.Click("easyDifficultyToggle", 2);
        Assert.Equal("Mission 2", Text("LevelNotification/titleText"));
        Assert.Equal(Messages.campaignLevelTutorials[EnumType.CampaignLevelTutorial.Level_2_tutorial][0], Text("LevelNotification/messageText"));
        Assert.Equal(0f, Time.timeScale);
        CloseIntro();
        Assert.Equal(1f, Time.timeScale);
        Driver.Click("menuToggle");
        Driver.Click("restartButton", 1);
        // After a restart the intro is not shown again, and time runs at once. The tutorial toggle
        // can still bring the message back.
        Assert.Empty(Driver.Find("LevelNotification"));
        Assert.Equal(1f, Time.timeScale);
        Driver.Click("tutorialToggle");
        Assert.True(Driver.Shows(Messages.campaignLevelTutorials[EnumType.CampaignLevelTutorial.Level_2_tutorial][0]));
    }

    [Fact]
    public void LevelOneTutorialGuidesTheFirstTowerAndReload()
    {
        // With LevelTutorial false, level 1 runs its guided tutorial.
        Campaign(1, setUp: u => u.LevelTutorial = false);
        string Tip() => Text("TutorialText");
        Assert.Equal(Messages.LevelOneTutorialMessages[EnumType.LevelOneTutorialMessages.IntroductionOne], Tip());
        // These are the two ready-made towers' catapult triggers. Both are gone once the tutorial
        // reaches the tile highlight.
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<TowerCatapultDestroyTrigger>().Length);
        // Wave 1 meets the ready-made towers, which the catapults then knock down.
        Until(() => Tip() == Messages.LevelOneTutorialMessages[EnumType.LevelOneTutorialMessages.TileHighlight]);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<TowerCatapultDestroyTrigger>());
        // The tutorial holds the level at wave 1 until the player builds.
        Assert.Equal(1, LevelManager.Instance.Wave); // waves are held
        Open(0);
        Assert.Single(Driver.Find("BuildArrow/BuildTriggerHighlight(Clone)"));
        Driver.Click("BuildArrow");
        // The tutorial's first arrow tower holds 6 ammo, and only this build counts toward
        // UpgradedTowers.
        Assert.Equal(6, TowerOn(0).CurrentLevel.Ammo);
        Assert.Equal(1, User.ProgressCampain.UpgradedTowers); // the ready-made towers are no builds
        Assert.Equal(Messages.LevelOneTutorialMessages[EnumType.LevelOneTutorialMessages.GoNowButtonHighlight], Tip());
        CloseMenus();
        Driver.Click("GoNowToggle", 2);
        Until(() => Tip() == Messages.LevelOneTutorialMessages[EnumType.LevelOneTutorialMessages.ReloadButtonHighlight], 90);
        Open(0);
        // Selling is disabled while the tutorial guides the reload.
        Assert.False(Get<Button>("SellButton").interactable);
        Driver.Click("ReloadButton");
        Assert.Equal(Messages.LevelOneTutorialMessages[EnumType.LevelOneTutorialMessages.GoNowButton2Highlight], Tip());
        Driver.Click("GoNowToggle", 1);
        // Finishing the steps marks the tutorial as done for the user.
        Assert.True(User.LevelTutorial);
    }

    [Fact]
    public void TowerUpgradesStopAtTheRankTheLevelUnlocks()
    {
        Campaign(11); // Level 11: Arrow rank 3, Tesla rank 1
        ResourcesManager.Instance.AddResources(1000);
        Build(0, "BuildTesla");
        Open(0);
        // Tesla's rank 1 on this level shows "Locked", and clicking upgrade leaves the tower at
        // level 1. Arrow's rank 3 allows two upgrades, after which the button shows "Max" and is
        // disabled.
        Assert.Equal("Locked", Text("UpgradeText"));
        Driver.Click("UpgradeButton");
        Assert.Equal(TowerLevel.Level1, TowerOn(0).Level);
        Build(1);
        Open(1);
        Driver.Click("UpgradeButton");
        Driver.Click("UpgradeButton");
        Assert.Equal(TowerLevel.Level3, TowerOn(1).Level);
        Assert.Equal("Max", Text("UpgradeText"));
        Assert.False(Get<Button>("UpgradeButton").interactable);
    }

    [Fact]
    public void LevelOneOffersOnlyTheArrowTowerAndHailOfArrows()
    {
        Campaign(1); // 220 gold: every tower would be affordable
        Open(0);
        Assert.True(Get<Button>("BuildArrow").interactable);
        foreach (string locked in new[] { "BuildCannon", "BuildPoison", "BuildTesla" })
            Assert.False(Get<Button>(locked).interactable);
        // A click on a disabled build button builds nothing.
        Driver.Click("BuildCannon");
        Assert.Null(TowerOn(0));
        Driver.Click("BuildArrow");
        Assert.Equal("Locked", Text("UpgradeText"));
        Assert.Single(Driver.Find("HailOfArrowsToggle"));
        Assert.Empty(new[] { "FireballToggle", "PoisonBottlesToggle", "FrostnovaToggle" }.SelectMany(Driver.Find));
    }

    [Fact]
    public void BuildAndUpgradeButtonsFollowTheGold()
    {
        Campaign(2);
        // 220 - 160 leaves 60 gold, below the 70 an arrow tower costs.
        ResourcesManager.Instance.RemoveResources(160); // 60 gold: no tower is affordable
        Open(0);
        Assert.False(Get<Button>("BuildArrow").interactable);
        Driver.Click("BuildArrow");
        Assert.Null(TowerOn(0));
        // At 70 gold the arrow tower becomes affordable but the cannon does not, and building it
        // leaves exactly 0.
        ResourcesManager.Instance.AddResources(10);
        CloseMenus();
        Open(0);
        Assert.True(Get<Button>("BuildArrow").interactable);
        Assert.False(Get<Button>("BuildCannon").interactable);
        Driver.Click("BuildArrow");
        Assert.Equal(0, Gold);
        Assert.False(Get<Button>("UpgradeButton").interactable);
        Assert.Equal(Color.red, Get<Text>("UpgradeText").color);
        // A newly built tower is full, so reload is disabled.
        Assert.False(Get<Button>("ReloadButton").interactable); // full
    }

    [Fact]
    public void TheNetWatchInTheGameWindowPausesAndReportsLossAndReturn()
    {
        Campaign(1, online: true);
        Assert.Equal(Windows.GameWindow, GUIManager.Instance.currWindow);
        Assert.Equal(1f, Time.timeScale);
        // After about 10 seconds offline, the game shows the loss message and pauses. Reconnecting
        // shows the return message after a similar wait.
        EngineHost.Internet = false;
        EngineHost.Wait(10.5f);
        Assert.True(Driver.Shows("Lost Internet Connection"));
        Assert.True(Driver.Shows(Messages.errorMessages[EnumType.ErrorMessages.LostInternetConnection]));
        Assert.Equal(0f, Time.timeScale);
        Driver.Click("MessageNotification/closeButton");
        Driver.Click("menuToggle"); // the watch runs on game time: the player resumes through the menu
        Driver.Click("MenuGameView/closeButton");
        Assert.Equal(1f, Time.timeScale);
        EngineHost.Internet = true;
        EngineHost.Wait(10.5f);
        Assert.True(Driver.Shows("Internet Reconnected"));
    }

    // ---- Rules ----

    [Theory]
    [InlineData(EnumTowerPriority.LowestDistance, 1)]
    [InlineData(EnumTowerPriority.HighestHealth, 2)]
    [InlineData(EnumTowerPriority.LowestHealth, 0)]
    public void TowerPriorityPicksByDistanceOrHealthSkippingDestroyedEnemies(EnumTowerPriority rule, int expected)
    {
        Game.Start(false);
        // Four enemies are made from the first campaign level's first enemy prefab, outside any
        // running level.
        var prefab = GameManager.Instance.levelCampaignPrefabs[0].GetComponent<LevelManager>().enemyPrefabs[0];
        var enemies = Enumerable.Range(0, 4).Select(_ => UnityEngine.Object.Instantiate(prefab).GetComponent<EnemyController>()).ToList();
        // Worked cases: enemy 3 (distance 9, health 30) is destroyed. LowestDistance picks index
        // 1, the largest remaining Distance (5). HighestHealth picks index 2 (25). LowestHealth
        // picks index 0 (5).
        float[] distance = { 1, 5, 2, 9 }, health = { 5, 20, 25, 30 };
        for (int i = 0; i < 4; i++)
        {
            typeof(EnemyController).GetProperty("Distance").SetValue(enemies[i], distance[i]);
            enemies[i].Enemy.Health = health[i];
        }
        // DestroyImmediate makes the object count as destroyed at once, before GetEnemy looks at
        // the list.
        UnityEngine.Object.DestroyImmediate(enemies[3].gameObject); // farthest and healthiest: gone
        enemies.Add(null); // and an empty entry last
        // enemies[expected] is evaluated before GetEnemy runs. GetEnemy shrinks the list from 5
        // entries to 3 by removing the destroyed and null entries; indices 0 to 2 are untouched,
        // so the expected reference is still right.
        Assert.Same(enemies[expected], new TowerPriority(rule).GetEnemy(enemies));
        Assert.Equal(3, enemies.Count);
    }

    [Theory]
    [InlineData(0, Difficulty.Easy, 1, 1)]
    [InlineData(1, Difficulty.Hard, 2, 3)]
    [InlineData(3, Difficulty.Medium, 0, 3)]
    public void CampaignWinPaysTheMedallionsOfTheStarsGained(int stars, Difficulty difficulty, int medallions, int starsAfter)
    {
        // Medallions equal the stars gained. 0 → 1 on easy pays 1; 1 → 3 on hard pays 2; medium
        // with 3 already pays nothing and keeps 3.
        Campaign(2, setUp: u => u.ProgressCampain.Levels[1].Stars = (byte)stars);
        GameManager.Instance.currentDificulty = difficulty;
        // Win is called directly, so the payout is checked without playing the level.
        Call(LevelManager.Instance, "Win");
        Assert.Equal(medallions, User.Medallions);
        Assert.Equal(starsAfter, User.ProgressCampain.Levels[1].Stars);
        Assert.Equal(3, User.ProgressCampain.MaxLevelUnlocked);
        Assert.True(Showing("WinCampaignView"));
        Driver.Click("WinCampaignView/mainMenuButton", 1);
        Assert.Equal(Windows.MainMenuWindow, GUIManager.Instance.currWindow);
        Assert.Equal(1f, Time.timeScale);
    }

    // A shot at an elf with another elf one unit behind: damage to each (elf: cannon -10%), ammo spent, and poison's
    // second dose over its 3 s.
    [Theory]
    [InlineData("BuildArrow", 10, 0, 1, 0)]
    [InlineData("BuildCannon", 22.5, 11.25, 2, 0)]
    [InlineData("BuildPoison", 6, 0, 1, 2)]
    [InlineData("BuildTesla", 18, 12.6, 2, 0)]
    public void EachTowerTypeDealsItsOwnDamage(string button, float target, float neighbour, int ammo, float poisonPerSecond)
    {
        Campaign(11); // the first level with all four towers
        User.ProgressCampain.Towers[3].Rank = 1;
        ResourcesManager.Instance.AddResources(200);
        Build(3, button);
        var tower = TowerOn(3);
        var enemies = Enumerable.Range(0, 2).Select(i =>
        {
            var e = UnityEngine.Object.Instantiate(LevelManager.Instance.enemyPrefabs[0]).GetComponent<EnemyController>();
            // The reversed waypoints make the enemies walk away from the village during the check.
            e.Init(new List<Transform> { LevelManager.Instance.WayPoints[4], LevelManager.Instance.WayPoints[0] }, null); // walks back, away from the village
            // The two enemies stand one unit apart at x 4 and 5, near tile 3 at (4, 2).
            e.transform.position = new Vector3(4 + i, 0, 0);
            return e;
        }).ToArray();
        int before = tower.CurrentLevel.Ammo;
        Call(tower, "Attack", enemies[0]);
        // Each enemy starts at 30 health. The neighbour takes half the target's damage for the
        // cannon (11.25 of 22.5) and 0.7 of it for the tesla (12.6 of 18). Arrow and poison hit
        // only the target.
        Assert.Equal(30 - target, enemies[0].Enemy.Health, 3);
        Assert.Equal(30 - neighbour, enemies[1].Enemy.Health, 3);
        Assert.Equal(before - ammo, tower.CurrentLevel.Ammo);
        EngineHost.Wait(0.9f); // less than any tower's cooldown
        // Poison keeps hurting: 30 - 6 - 2 × 0.9 = 22.2 after 0.9 seconds. The other towers stay
        // at their first hit.
        Assert.Equal(30 - target - poisonPerSecond * 0.9f, enemies[0].Enemy.Health, 1);
    }

    [Fact]
    public void EachTowerTypeTakesItsOwnTalents()
    {
        Campaign(11, setUp: u =>
        {
            u.ArenaSkills.defenseSkill.CannonSkill.DamageSkill[0].IsUnlocked = true; // +5%
            u.ArenaSkills.defenseSkill.ArrowSkill.DamageSkill[1].IsUnlocked = true; // +10%
        });
        ResourcesManager.Instance.AddResources(200);
        Build(3, "BuildCannon");
        Build(4);
        var towers = GameManager.Instance.Towers;
        // The unlocked talents scale the level-1 base damage: ×1.05 for the cannon, ×1.1 for the
        // arrow.
        Assert.Equal(towers.CannonTower.levels[0].Damage * 1.05f, TowerOn(3).CurrentLevel.Damage, 3);
        Assert.Equal(towers.ArrowTower.levels[0].Damage * 1.1f, TowerOn(4).CurrentLevel.Damage, 3);
    }

    [Theory]
    [InlineData(false, 5)]
    [InlineData(true, 3)]
    public void ArenaWinPaysItsRewardFirstThenThree(bool cleared, int reward)
    {
        // Levels[2] is the arena reached by the two next-mission clicks below.
        ToMap("arenaToggle", u => u.ProgressArena.Levels[2].IsCleared = cleared);
        Driver.Click("goToSelectArenaButton");
        Driver.Click("nextMissionButton");
        Driver.Click("nextMissionButton");
        Driver.Click("SelectArenaModeView/playButton", 1);
        Call(ArenaManager.Instance, "Win");
        // A first clear pays 5 and a repeat pays 3. The same amount goes to both the user's
        // medallions and arenaMedallions, and the arena ends up marked cleared either way.
        Assert.Equal(reward, User.Medallions);
        Assert.Equal(reward, User.ProgressArena.arenaMedallions);
        Assert.True(User.ProgressArena.Levels[2].IsCleared);
        Assert.True(Showing("WinArenaView"));
    }

    [Fact]
    public void ReloadTakesTheWholeGapOrWhatTheStockHolds()
    {
        Campaign(2);
        Build(0);
        var tower = TowerOn(0);
        tower.CurrentLevel.Ammo = 5;
        // Worked case: 8 in stock and 5 of 20 loaded. The reload takes all 8, giving 13. With an
        // empty stock it does nothing. From 100 it takes the 7-round gap, leaving 93.
        ResourcesManager.Instance.RemoveResources(0, 52); // 8 left in stock
        tower.ReloadAmmo();
        Assert.Equal(13, tower.CurrentLevel.Ammo);
        Assert.Equal(0, ResourcesManager.Instance.GetAmmo());
        tower.ReloadAmmo(); // nothing in stock: nothing happens
        Assert.Equal(13, tower.CurrentLevel.Ammo);
        ResourcesManager.Instance.AddResources(0, 100);
        tower.ReloadAmmo();
        Assert.Equal(20, tower.CurrentLevel.Ammo);
        Assert.Equal(93, ResourcesManager.Instance.GetAmmo());
    }

    [Fact]
    public void VillageAmmoArrivesEveryFewSecondsAndTheVillageFallsAtItsHealth()
    {
        Campaign(2);
        int ammo = Ammo;
        // After 5.1 seconds, one delivery of 10 has arrived.
        EngineHost.Wait(5.1f);
        Assert.Equal(ammo + 10, Ammo);
        // After these 19 points of damage the level keeps running. One more point brings the lose
        // screen within half a second.
        ResourcesManager.Instance.DecreaseHealth(19);
        Assert.Equal(0.95f, Get<Image>("VillageHealth").fillAmount, 3);
        EngineHost.Wait(0.5f);
        Assert.True(Showing("GameView"));
        ResourcesManager.Instance.DecreaseHealth(1);
        EngineHost.Wait(0.5f);
        Assert.True(Showing("LoseCampaignView"));
    }
}
