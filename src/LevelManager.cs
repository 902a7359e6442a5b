using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root of a campaign level: plays the waves of the level chosen in GameManager and writes the stars, the next
/// level and the medallions on a win. The last level plays the campaign outro before the win screen.
/// </summary>
public class LevelManager : WaveManager<LevelManager>
{
    // Medallions a level is worth for its stars (the difficulty it was won on); 0 stars are worth nothing.
    public static Dictionary<Difficulty, int> difMedallions = new Dictionary<Difficulty, int>
    {
        { Difficulty.None, 0 },
        { Difficulty.Easy, 1 },
        { Difficulty.Medium, 2 },
        { Difficulty.Hard, 3 },
    };

    public LevelMap Level;

    public TowerUnlocked[] Towers { get { return Level.Towers; } }
    public SpellCampaignUnlock[] Spells { get { return Level.Spells; } }

    protected override LevelWaves Waves { get { return Level; } }

    protected override void Awake()
    {
        GameManager gameManager = GameManager.Instance;
        Level = gameManager.currentCampaignLevelValues;
        Level.Init();

        int level = (int)gameManager.currentCampaignLevel;
        string[] texts;
        Messages.campaignLevelTutorials.TryGetValue((EnumType.CampaignLevelTutorial)level, out texts);
        TitleNotification = "Mission " + (level + 1);
        DescriptionLevel = texts != null && texts.Length > 0 ? texts[0] : string.Empty;
        base.Awake();
    }

    protected override void Win()
    {
        GameManager gameManager = GameManager.Instance;
        UserGame user = gameManager.UserGame;
        ProgressCampainUser progress = user.ProgressCampain;
        int level = (int)gameManager.currentCampaignLevel;
        LevelUser levelUser = progress.Levels[level];
        Difficulty difficulty = gameManager.currentDificulty;

        // Only a better difficulty raises the stars; the level pays the difference in medallions.
        int medallions = 0;
        if ((int)difficulty > levelUser.Stars)
        {
            medallions = difMedallions[difficulty] - difMedallions[(Difficulty)levelUser.Stars];
            levelUser.Stars = (byte)difficulty;
        }
        levelUser.Level = (byte)(level + 1);
        progress.MaxLevelUnlocked = (byte)Mathf.Min(progress.Levels.Length, Mathf.Max(progress.MaxLevelUnlocked, level + 2));

        if (medallions > 0)
        {
            user.ChangeMedallions(medallions);
            if (AmmoFactory.Instance != null)
            {
                AmmoFactory.Instance.MedallionsIncomeText.text = "+" + medallions;
                AmmoFactory.Instance.PlayMedallionsIncomeParticles();
            }
        }

        AchievementsManager.Instance.VerifyDifficulty();
        AchievementsManager.Instance.VerifyCollectors();
        user.AddBonusMeddalions();
        user.Save();

        if (level == progress.Levels.Length - 1)
        {
            // The outro's Close calls WinLoseScreen.
            GameView.Instance.FinishCampaign();
        }
        else
        {
            WinLoseScreen();
        }
    }

    protected override void Lose()
    {
        GameManager.Instance.UserGame.Save();
        WinLoseScreen();
    }

    public void WinLoseScreen()
    {
        GameViewsEnums view = ResourcesManager.Instance.IsWin() ? GameViewsEnums.WinCampaignView : GameViewsEnums.LoseCampaignView;
        GUIManager.GameMenuWindowViewController.Open((int)view);
    }
}
