using UnityEngine;

/// <summary>
/// Root of the horde level: endless waves, each one larger and tougher than the last (LevelHordeController.GetWave,
/// EnemyHealthPerWave). The level ends only when the village falls; the score, waves and kills then go to the horde
/// leaderboard progress.
/// </summary>
public class HordeManager : WaveManager<HordeManager>
{
    public LevelHordeController levelHorde;

    private EnemyWave wave;

    protected override float WaveTimer { get { return levelHorde.WaveTimer; } }
    protected override int AmmoAddedVillage { get { return levelHorde.AmmoAddedVillage; } }
    protected override int AmmoTimerVillage { get { return levelHorde.AmmoTimerVillage; } }
    protected override EnemyWave CurrentWave { get { return wave; } }

    protected override void Awake()
    {
        // The same object as GameManager.hordeLevelValues, which AmmoFactory reads.
        levelHorde = GameManager.Instance.hordeLevelValues;
        wave = levelHorde.GetWave(1);
        TitleNotification = "Horde";
        DescriptionLevel = "The hoomans will not stop coming. Hold the village for as many waves as you can!";
        base.Awake();
    }

    protected override bool HasWaves()
    {
        return true;
    }

    protected override void NextWave()
    {
        wave = levelHorde.GetWave(Wave + 1);
    }

    protected override void EnemySpawned(EnemyController enemy)
    {
        enemy.Enemy.AddHealth(levelHorde.EnemyHealthPerWave * (Wave - 1));
    }

    protected override void Win()
    {
    }

    protected override void Lose()
    {
        UserGame user = GameManager.Instance.UserGame;
        // Points are kept encoded (Security) and stored that way.
        user.ModifyHordeResources(ResourcesManager.Instance.GetPoints(), Wave - 1, Kills);
        AchievementsManager.Instance.VerifyHordeProgressWaves(Wave - 1);
        GUIManager.GameMenuWindowViewController.Open((int)GameViewsEnums.LoseHordeView);
        // After the view, which adds the medallions for the waves survived.
        user.Save();
    }
}
