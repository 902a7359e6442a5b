using UnityEngine;

/// <summary>
/// Root of an arena level: the waves of the arena chosen in GameManager, with the towers and spells the arena
/// allows. A win clears the arena and pays its medallions. The arena portals are parented to this object.
/// </summary>
public class ArenaManager : WaveManager<ArenaManager>
{
    private const int ClearedReward = 3; // a cleared arena pays 3 medallions again (SelectArenaModeView shows 3)

    public LevelMapArena Level;
    public TowerUnlocked[] Towers;       // TowerName order
    public SpellCampaignUnlock[] Spells; // SpellName order
    public int RewardMedallions;         // paid for the first clear

    protected override LevelWaves Waves { get { return Level; } }

    protected override void Awake()
    {
        GameManager gameManager = GameManager.Instance;
        // Init before ArenaPortals.Start, which reads the current wave.
        Level = gameManager.CurrentArenaLevelValues;
        Level.Init();

        string text;
        Messages.arenaLevelTutorials.TryGetValue(gameManager.CurrentArenaLevel, out text);
        TitleNotification = "Arena " + ((int)gameManager.CurrentArenaLevel + 1);
        DescriptionLevel = text ?? string.Empty;

        // The arena achievements count what happens in one level.
        ArenaMallet.hammerHits = 0;
        ArenaWatcher.spellUseCount = 0;
        ArenaEnlargeEnemies.arenaEnlargeEnemies = false;
        TileRandomizer.contorRandomTowers = 0;
        ArenaSpecialItems.contorTenTowers = 0;
        base.Awake();
    }

    protected override void Win()
    {
        UserGame user = GameManager.Instance.UserGame;
        LevelArenaUser arena = user.ProgressArena.Levels[(int)GameManager.Instance.CurrentArenaLevel];
        int reward = arena.IsCleared ? ClearedReward : RewardMedallions;
        arena.IsCleared = true;
        user.ProgressArena.arenaMedallions += reward;
        user.ChangeMedallions(reward);

        AchievementsManager achievements = AchievementsManager.Instance;
        achievements.VerifyArenaProgress();
        achievements.VerifyArenaCollectors();
        achievements.WhackAHoomanAchievements();
        achievements.InvisibleHoomansSpellAchievement();
        achievements.LittleHoomansEnlargeAchievement();
        achievements.RandomTowerAchievement();
        achievements.GiantHoomanAchievements();
        user.Save();

        GUIManager.GameMenuWindowViewController.Open((int)GameViewsEnums.WinArenaView);
    }

    protected override void Lose()
    {
        GameManager.Instance.UserGame.Save();
        GUIManager.GameMenuWindowViewController.Open((int)GameViewsEnums.LoseArenaView);
    }
}
