/*
 * Keeps the game's achievements: it loads their definitions from a JSON resource, attaches sprites
 * set in the inspector, restores each one's unlocked state from the saved user data, and unlocks
 * them when game checks report progress. The public Verify and similar methods read game state,
 * compare it with each achievement's CountToUnlock and call RegisterEvent. RegisterEvent bumps a
 * per-achievement counter and then unlocks through UnlockIfReached. An unlock is written back to
 * the user data and shown as a notification. CreateAchivements must run before any method that
 * indexes achievements directly; only RegisterEvent builds the tables on demand.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementsManager : Singleton<AchievementsManager>{
    /// <summary>
    /// Keyed by AchievementName and filled by CreateAchivements. It is null until then, so every
    /// method that reads it directly needs that call first.
    /// </summary>
    public Dictionary<AchievementName,Achievement> achievements;
    /// <summary>
    /// Pairs each name with its sprites; GetSprites finds a name here by linear search.
    /// </summary>
    public AchievementsSprites[] achievementsSprites = new AchievementsSprites[Enum.GetValues(typeof(AchievementName)).Length];
    public Dictionary<AchievementName,GameObject> dictGameObjectsAchivements;
    /// <summary>
    /// Per-achievement progress counter that starts at 0. RegisterEvent also treats null here as
    /// "tables not built yet", and it ignores any name that has no entry.
    /// </summary>
    private Dictionary<AchievementName,int> achievementsKeeper;


    /// <summary>
    /// Rebuilds both tables from scratch, so calling it again resets every counter to 0. For each
    /// definition it attaches sprites, copies the saved unlock flag and adds the entry. When a name
    /// appears twice, only the first entry is kept, although sprites are still set on the later
    /// copy.
    /// </summary>
    public void CreateAchivements(){
        achievementsKeeper = new Dictionary<AchievementName, int>();
        achievements = new Dictionary<AchievementName, Achievement>();
        Achievement[] newAchievements = GetAchievements().achievements;

        for(int i = 0,count = newAchievements.Length; i < count; i++){
            // If no sprite entry matches, GetSprites returns an empty pair and both images end up
            // null.
            AchievementSprites sprites = GetSprites(newAchievements[i].Name);
            Achievement achievement = newAchievements[i];
            AchievementName name = achievement.Name;
            achievement.ImageAchievement = sprites.ImageAchievement;
            achievement.ImageAchievementLoked = sprites.ImageAchievementLoked;
            if(!achievements.ContainsKey(name)){
                // The saved state is copied before the add, so an achievement unlocked in an
                // earlier session starts unlocked and UnlockIfReached won't raise it again.
                GetUserAchievements(achievement);
                achievements.Add(name,achievement);
                achievementsKeeper.Add(name,0);
            }
        }
    }

    public void RegisterEvent (AchievementName name){
        if(achievementsKeeper == null){
            CreateAchivements();
        }
        // Names without a JSON definition have no counter and fall out here with no effect.
        if(!achievementsKeeper.ContainsKey(name)){
            return;
        }
        // The counter changes first and the unlock test comes second; in the other order the test
        // would see the old count.
        ChangeValueOnUnlock(name);
        UnlockIfReached(name);
    }

    public void ChangeValueOnUnlock(AchievementName name){
        // Achievements needing more than one step are only registered once the caller has checked
        // the threshold, so the counter jumps straight to CountToUnlock. Single-step ones go from
        // 0 to 1 and then meet the >= test in UnlockIfReached.
        if(achievements[name].CountToUnlock > 1){
            achievementsKeeper[name] = achievements[name].CountToUnlock;

        }
        else{
            achievementsKeeper[name]+=1;
        }
    }

    /// <summary>
    /// Unlocks at most once, since an already unlocked achievement skips both tests. The ranking
    /// achievements (brawler, warrior, champion) pass when the counter is at or below the
    /// threshold; all others pass when it is at or above. After ChangeValueOnUnlock the counter
    /// equals a threshold above 1, or is 1 after the first call for a threshold of 1, so either
    /// test passes on that call.
    /// </summary>
    void UnlockIfReached(AchievementName name){
        Achievement achievement = achievements[name];
        if(!achievement.IsUnlocked){
            if(name == AchievementName.brawler || name == AchievementName.warrior || name == AchievementName.champion){
                if(achievementsKeeper[name] <= achievement.CountToUnlock){
                    achievement.IsUnlocked = true;
                    RaiseAchievementUnlocked(achievement);
                    return;
                }
            }

            if(achievementsKeeper[name] >= achievement.CountToUnlock){
                achievement.IsUnlocked = true;
                RaiseAchievementUnlocked(achievement);
                return;
            }
        }
    }

    /// <summary>
    /// Saves the flag into the user data, shows the notification, then reloads the flag from the
    /// saved list. If no saved entry has this name, the flag stays as set.
    /// </summary>
    void RaiseAchievementUnlocked(Achievement achievement){
        GameManager.Instance.UserGame.ModifyAchievement(achievement.Name,achievement.IsUnlocked);
        NotificationController.Instance.AchievementUnlock(achievement);
        GetUserAchievements(achievement);
    }

    /// <summary>
    /// Reads and parses the asset at this Resources path on every call; if the asset is missing,
    /// Load returns null.
    /// </summary>
    Achievements GetAchievements(){
        TextAsset textAsset = Resources.Load<TextAsset>("JSON/Achievements/achievements");
        return JsonUtility.FromJson<Achievements>(textAsset.text);
    }

    /// <summary>
    /// Returns the first match; when nothing matches it returns a fresh pair whose sprites are
    /// null.
    /// </summary>
    AchievementSprites GetSprites(AchievementName name){
        AchievementSprites sprites = new AchievementSprites();
        for(int i = 0, count = achievementsSprites.Length; i < count; i++){
            if(achievementsSprites[i].Name == name){
                sprites = achievementsSprites[i].Sprites;
                break;
            }
        }
        return sprites;
    }

    /// <summary>
    /// Only the first saved entry with a matching name is used. With no match, IsUnlocked is left
    /// as it is.
    /// </summary>
    void GetUserAchievements(Achievement achievement){
        List<AchievementUser> achievementUsers = GameManager.Instance.UserGame.AchievementsUser.Achievements;
        foreach (AchievementUser user in achievementUsers)
        {
            if (user.Name == achievement.Name)
            {
                achievement.IsUnlocked = user.IsUnlocked;
                break;
            }
        }
    }

    /// <summary>
    /// Each tier is tested on its own, so one call can unlock several. With thresholds of 10, 20
    /// and 30, a progress of 25 registers the first two.
    /// </summary>
    public void VerifyHordeProgressWaves(int progress)
    {
        if (!achievements[AchievementName.Ten_Waves].IsUnlocked && progress >= achievements[AchievementName.Ten_Waves].CountToUnlock)
        {
            RegisterEvent(AchievementName.Ten_Waves);
        }
        if (!achievements[AchievementName.Twenty_Waves].IsUnlocked && progress >= achievements[AchievementName.Twenty_Waves].CountToUnlock)
        {
            RegisterEvent(AchievementName.Twenty_Waves);
        }
        if (!achievements[AchievementName.Thirty_Waves].IsUnlocked && progress >= achievements[AchievementName.Thirty_Waves].CountToUnlock)
        {
            RegisterEvent(AchievementName.Thirty_Waves);
        }
        if (!achievements[AchievementName.Fourty_Waves].IsUnlocked && progress >= achievements[AchievementName.Fourty_Waves].CountToUnlock)
        {
            RegisterEvent(AchievementName.Fourty_Waves);
        }
        if (!achievements[AchievementName.Fifty_Waves].IsUnlocked && progress >= achievements[AchievementName.Fifty_Waves].CountToUnlock)
        {
            RegisterEvent(AchievementName.Fifty_Waves);
        }
        if (!achievements[AchievementName.Sixty_Waves].IsUnlocked && progress >= achievements[AchievementName.Sixty_Waves].CountToUnlock)
        {
            RegisterEvent(AchievementName.Sixty_Waves);
        }
    }

    /// <summary>
    /// Each call while builder is locked adds one upgraded tower to the saved campaign progress;
    /// after the unlock the count stops growing. With a threshold of 5, the fifth call reaches 5
    /// and registers.
    /// </summary>
    public void BuilderAchievement()
    {
        if (!achievements[AchievementName.builder].IsUnlocked)
        {
            GameManager.Instance.UserGame.ProgressCampain.UpgradedTowers++;
            if (GameManager.Instance.UserGame.ProgressCampain.UpgradedTowers >= achievements[AchievementName.builder].CountToUnlock)
            {
                RegisterEvent(AchievementName.builder);
            }
        }
    }

    public bool VerifyTilesAchievement()
    {
        // Compares the child count under TowerManager with the number of TowerView components
        // below HordeManager. Equal counts return true, and Build_Them_All registers if it is
        // still locked. True is returned even when it is already unlocked, and
        // VerifyLvlTowersAchievement relies on that.
        int completeTileCount = TowerManager.Instance.transform.childCount;
        TowerView[] towerViews = HordeManager.Instance.gameObject.GetComponentsInChildren<TowerView>();
        if (completeTileCount == towerViews.Length)
        {
            if (!achievements[AchievementName.Build_Them_All].IsUnlocked)
            {
                RegisterEvent(AchievementName.Build_Them_All);
            }
            return true;
        }
        else
        {
            return false;
        }

    }

    public void VerifyLvlTowersAchievement()
    {
        // Passes only if the tile check passes, every tower is above Level2, and there is at least
        // one each of Arrow, Cannon, Poison and Tesla.
        bool hasArcher = false, hasCannon = false, hasPoison = false, hasTesla = false;
        if (!VerifyTilesAchievement())
        {
            return;
        }
        TowerController[] towerControllers = TowerManager.Instance.GetComponentsInChildren<TowerController>();
        for (int i = 0; i < towerControllers.Length; i++)
        {
            if (towerControllers[i].TowerType == TowerName.Arrow)
            {
                hasArcher = true;
            }
            if (towerControllers[i].TowerType == TowerName.Cannon)
            {
                hasCannon = true;
            }
            if (towerControllers[i].TowerType == TowerName.Poison)
            {
                hasPoison = true;
            }
            if (towerControllers[i].TowerType == TowerName.Tesla)
            {
                hasTesla = true;
            }

            // The type is recorded first; the first tower at Level2 or below then ends the whole
            // method with nothing registered.
            if (towerControllers[i].Level <= TowerLevel.Level2)
            {
                return;
            }

        }
        // Checked after the loop, once every tower has been seen.
        if (hasArcher && hasCannon && hasPoison && hasTesla)
        {
            RegisterEvent(AchievementName.Full_Decked);
        }
    }

    public void VerifyAmmoFactoryAchievement()
    {
        if (!achievements[AchievementName.Production_Line].IsUnlocked)
        {
            RegisterEvent(AchievementName.Production_Line);
        }
    }

    public void WhackAHoomanAchievements()
    {
        // Both achievements are tested independently, so Control_Yourself and Flawless can
        // register in the same call. Flawless needs the health lost to be exactly zero.
        if (GameManager.Instance.CurrentArenaLevel == ArenaBundle.Whack_A_Hooman)
        {
            if (!achievements[AchievementName.Control_Yourself].IsUnlocked && ArenaMallet.hammerHits <= achievements[AchievementName.Control_Yourself].CountToUnlock)
            {
                RegisterEvent(AchievementName.Control_Yourself);
            }
            float healthLost = ResourcesManager.Instance.GetHealthLost();
            if (!achievements[AchievementName.Flawless].IsUnlocked && healthLost == 0)
            {
                RegisterEvent(AchievementName.Flawless);
            }
        }
    }

    public void InvisibleHoomansSpellAchievement()
    {
        if (GameManager.Instance.CurrentArenaLevel == ArenaBundle.InvisibleHoomans)
        {
            // Registers while the arena's spell use count is at or below the threshold.
            if (!achievements[AchievementName.Just_Once].IsUnlocked && ArenaWatcher.spellUseCount <= achievements[AchievementName.Just_Once].CountToUnlock)
            {
                RegisterEvent(AchievementName.Just_Once);
            }
        }
    }

    public void LittleHoomansEnlargeAchievement()
    {
        if (GameManager.Instance.CurrentArenaLevel == ArenaBundle.LittleHoomans)
        {
            // Registers Ant_Lover only when the arena's enlarge flag is false.
            if (!achievements[AchievementName.Ant_Lover].IsUnlocked && !ArenaEnlargeEnemies.arenaEnlargeEnemies)
            {
                RegisterEvent(AchievementName.Ant_Lover);
            }
        }
    }

    public void RandomTowerAchievement()
    {
        if (GameManager.Instance.CurrentArenaLevel == ArenaBundle.RandomTowers)
        {
            // Registers while the random tower counter is at or below the threshold.
            if (!achievements[AchievementName.Scottish_Descent].IsUnlocked && TileRandomizer.contorRandomTowers <= achievements[AchievementName.Scottish_Descent].CountToUnlock)
            {
                RegisterEvent(AchievementName.Scottish_Descent);
            }
        }
    }

    public void GiantHoomanAchievements()
    {
        // Unlike the other arena checks, this one also requires ArenaMode as the game mode.
        if (GameManager.Instance.gameMode == GameMode.ArenaMode && GameManager.Instance.CurrentArenaLevel == ArenaBundle.GiantHoomans)
        {
            //Economic Way
            if (!achievements[AchievementName.Economic_Way].IsUnlocked && ArenaSpecialItems.contorTenTowers <= achievements[AchievementName.Economic_Way].CountToUnlock)
            {
                RegisterEvent(AchievementName.Economic_Way);
            }

            //Archer Master
            if (!achievements[AchievementName.Archer_Master].IsUnlocked)
            {
                // Stays true until the loop finds a tower whose type is not Arrow.
                bool onlyArchers = true;
                TowerController[] towerControllers = TowerManager.Instance.GetComponentsInChildren<TowerController>();
                for (int i = 0; i < towerControllers.Length; i++)
                {
                    if (towerControllers[i].TowerType != TowerName.Arrow)
                    {
                        onlyArchers = false;
                        break;
                    }
                }

                if (onlyArchers)
                {
                    RegisterEvent(AchievementName.Archer_Master);
                }
            }
        }

    }

    public void VerifyDifficulty()
    {
        // aNewHope and theFullSet need MaxLevelUnlocked to equal the level count and the last
        // level to have at least one star. Both go through RegisterEvent with no lock check,
        // because UnlockIfReached skips achievements already unlocked. The difficulty achievements
        // are checked afterwards in every case.
        LevelUser[] levels = GameManager.Instance.UserGame.ProgressCampain.Levels;
        byte progressCount = GameManager.Instance.UserGame.ProgressCampain.MaxLevelUnlocked;
        int lenthLevels = levels.Length;
        // MaxLevelUnlocked counts levels, so the last unlocked level is at index progressCount -
        // 1.
        if (progressCount == lenthLevels && levels[progressCount - 1].Stars > 0)
        {
            RegisterEvent(AchievementName.aNewHope);
            RegisterEvent(AchievementName.theFullSet);
        }
        VerifyMediumHardAchiv(AchievementName.over9000, Difficulty.Hard);
        VerifyMediumHardAchiv(AchievementName.twoIsBetter, Difficulty.Medium);
    }

    public void VerifySpells()
    {
        // The single-spell achievements come first, then archMage, which needs all four spells at
        // the top rank.
        VerifySpell(SpellName.HailOfArrows, AchievementName.arcaneArcher);
        VerifySpell(SpellName.Fireball, AchievementName.fireMage);
        VerifySpell(SpellName.PoisonBottles, AchievementName.chemist);
        VerifySpell(SpellName.FrostNova, AchievementName.frostMage);
        VerifyAllSpells();
    }

    public void VerifyIfElfSlayersCompleted(ref int elfSlayer)
    {

        // The counter is passed by ref and updated in place. It grows only while at or below the
        // threshold, so it tops out at threshold + 1; with a threshold of 50 it stops at 51. The
        // achievement registers once the counter reaches the threshold.
        if (elfSlayer <= achievements[AchievementName.elfSlayer].CountToUnlock)
        {
            elfSlayer += 1;
        }
        if (!achievements[AchievementName.elfSlayer].IsUnlocked)
        {
            if (elfSlayer >= achievements[AchievementName.elfSlayer].CountToUnlock)
            {
                RegisterEvent(AchievementName.elfSlayer);
            }
        }

    }

    public void VerifyGrindersSlayersCompleted(ref int grindersSlayer)
    {
        // Same scheme as the elfSlayer counter, for gruntSlayer.
        if (grindersSlayer <= achievements[AchievementName.gruntSlayer].CountToUnlock)
        {
            grindersSlayer += 1;
        }
        if (!achievements[AchievementName.gruntSlayer].IsUnlocked)
        {
            if (grindersSlayer >= achievements[AchievementName.gruntSlayer].CountToUnlock)
            {
                RegisterEvent(AchievementName.gruntSlayer);
            }
        }
    }

    public void VerifyPaladinsSlayersCompleted(ref int paladinsSlayer)
    {
        // Same scheme as the elfSlayer counter, for paladinSlayer.
        if (paladinsSlayer <= achievements[AchievementName.paladinSlayer].CountToUnlock)
        {
            paladinsSlayer += 1;
        }
        if (!achievements[AchievementName.paladinSlayer].IsUnlocked)
        {
            if (paladinsSlayer >= achievements[AchievementName.paladinSlayer].CountToUnlock)
            {
                RegisterEvent(AchievementName.paladinSlayer);
            }
        }
    }

    //Verify permanent leaderboard
    public void VerifyLeaderboardPermanent(int  rankLeaderboard){
        // A lower rank is better, so each achievement unlocks when the rank is at or below its
        // threshold. With thresholds of 100, 30 and 10, rank 7 registers all three and rank 25
        // registers the first two.
        int brawlerCount = achievements[AchievementName.brawler].CountToUnlock;
        int warriorCount = achievements[AchievementName.warrior].CountToUnlock;
        int championCount = achievements[AchievementName.champion].CountToUnlock;

        if (!achievements[AchievementName.brawler].IsUnlocked && rankLeaderboard <= brawlerCount)
        {
            RegisterEvent(AchievementName.brawler);
        }
        if (!achievements[AchievementName.warrior].IsUnlocked && rankLeaderboard <= warriorCount)
        {
            RegisterEvent(AchievementName.warrior);
        }
        if (!achievements[AchievementName.champion].IsUnlocked && rankLeaderboard <= championCount)
        {
            RegisterEvent(AchievementName.champion);
        }
    }

    public void VerifyLeaderboardMonthly(int  rankLeaderboardMonthly){
        // Same at-or-below rule as the permanent leaderboard, applied to the monthly rank.
        int top100Monthly = achievements[AchievementName.Top_100_Monthly].CountToUnlock;
        int top30Monthly = achievements[AchievementName.Top_30_Monthly].CountToUnlock;
        int top10Monthly = achievements[AchievementName.Top_10_Monthly].CountToUnlock;

        if (!achievements[AchievementName.Top_100_Monthly].IsUnlocked && rankLeaderboardMonthly <= top100Monthly)
        {
            RegisterEvent(AchievementName.Top_100_Monthly);
        }
        if (!achievements[AchievementName.Top_30_Monthly].IsUnlocked && rankLeaderboardMonthly <= top30Monthly)
        {
            RegisterEvent(AchievementName.Top_30_Monthly);
        }
        if (!achievements[AchievementName.Top_10_Monthly].IsUnlocked && rankLeaderboardMonthly <= top10Monthly)
        {
            RegisterEvent(AchievementName.Top_10_Monthly);
        }
    }

    public void VerifyLeaderboardWeekly(int  rankLeaderboardWeekly){
        // Same at-or-below rule, applied to the weekly rank.
        int top100Weekly = achievements[AchievementName.Top_100_Weekly].CountToUnlock;
        int top30Weekly = achievements[AchievementName.Top_30_Weekly].CountToUnlock;
        int top10Weekly = achievements[AchievementName.Top_10_Weekly].CountToUnlock;

        if (!achievements[AchievementName.Top_100_Weekly].IsUnlocked && rankLeaderboardWeekly <= top100Weekly)
        {
            RegisterEvent(AchievementName.Top_100_Weekly);
        }
        if (!achievements[AchievementName.Top_30_Weekly].IsUnlocked && rankLeaderboardWeekly <= top30Weekly)
        {
            RegisterEvent(AchievementName.Top_30_Weekly);
        }
        if (!achievements[AchievementName.Top_10_Weekly].IsUnlocked && rankLeaderboardWeekly <= top10Weekly)
        {
            RegisterEvent(AchievementName.Top_10_Weekly);
        }
    }

    public void VerifyArenaCollectors(){
        int tenPieces = achievements[AchievementName.Ten_Pieces].CountToUnlock;
        int twentyPieces = achievements[AchievementName.Twenty_Pieces].CountToUnlock;
        int thirtyPieces = achievements[AchievementName.Thirty_Pieces].CountToUnlock;

        // The medallion total from arena progress is compared with each tier separately, so one
        // call can unlock several tiers.
        int arenaMedals = GameManager.Instance.UserGame.ProgressArena.arenaMedallions;

        // A threshold of 10 unlocks at ten medallions.
        if (!achievements[AchievementName.Ten_Pieces].IsUnlocked && arenaMedals >= tenPieces)
        {
            RegisterEvent(AchievementName.Ten_Pieces);
        }
        if (!achievements[AchievementName.Twenty_Pieces].IsUnlocked && arenaMedals >= twentyPieces)
        {
            RegisterEvent(AchievementName.Twenty_Pieces);
        }
        if (!achievements[AchievementName.Thirty_Pieces].IsUnlocked && arenaMedals >= thirtyPieces)
        {
            RegisterEvent(AchievementName.Thirty_Pieces);
        }
    }

    public void VerifyArenaProgress()
    {
        LevelArenaUser[] levels = GameManager.Instance.UserGame.ProgressArena.Levels;
        int lenthLevels = levels.Length;
        // Counts cleared arena levels. With three cleared and thresholds of 1, 3 and 5, One_Down
        // and Three_Down register.
        int count = 0;
        for (int i = 0; i < lenthLevels; i++)
        {
            if (levels[i].IsCleared)
                count++;
        }
        if (!achievements[AchievementName.One_Down].IsUnlocked && count >= achievements[AchievementName.One_Down].CountToUnlock)
        {
            RegisterEvent(AchievementName.One_Down);
        }
        if (!achievements[AchievementName.Three_Down].IsUnlocked && count >= achievements[AchievementName.Three_Down].CountToUnlock)
        {
            RegisterEvent(AchievementName.Three_Down);
        }
        if (!achievements[AchievementName.Five_Down].IsUnlocked && count >= achievements[AchievementName.Five_Down].CountToUnlock)
        {
            RegisterEvent(AchievementName.Five_Down);
        }
    }

    public void VerifyCollectors()
    {
        int collector1Level = achievements[AchievementName.collector1].CountToUnlock;
        int collector2Level = achievements[AchievementName.collector2].CountToUnlock;
        int collector3Level = achievements[AchievementName.collector3].CountToUnlock;
        // Sums medallions over the first MaxLevelUnlocked campaign levels. Each level's star count
        // is cast to Difficulty and looked up in difMedallions, so two levels worth 3 and 5 give
        // 8.
        int sumLevels = 0;
        LevelUser[] levels = GameManager.Instance.UserGame.ProgressCampain.Levels;
        byte progressCount = GameManager.Instance.UserGame.ProgressCampain.MaxLevelUnlocked;
        for (int i = 0; i < progressCount; i++)
        {
            // MaxLevelUnlocked must not exceed the level count, and every star count must be a key
            // in difMedallions, or this line throws.
            sumLevels += LevelManager.difMedallions[(Difficulty)levels[i].Stars];
        }

        // These have no IsUnlocked guard; UnlockIfReached skips ones already unlocked.
        if (sumLevels >= collector1Level){
            RegisterEvent(AchievementName.collector1);
        }
        if (sumLevels >= collector2Level){
            RegisterEvent(AchievementName.collector2);
        }
        if (sumLevels >= collector3Level){
            RegisterEvent(AchievementName.collector3);
        }
    }

    void VerifyAllSpells()
    {
        // maxRank is the position of the last SpellRank name, for example 3 when the enum has four
        // names. archMage registers with no lock check, and UnlockIfReached absorbs repeats.
        int maxRank = Enum.GetNames(typeof(SpellRank)).Length-1;
        SpellUnlocked[] spells = GameManager.Instance.UserGame.ProgressCampain.Spells;
        // The Spells array is indexed by SpellName's numeric value, so its order must match that
        // enum.
        bool isArcherFinished = spells[(int)SpellName.HailOfArrows].Rank >= maxRank;
        bool isFireballFinished = spells[(int)SpellName.Fireball].Rank >= maxRank;
        bool isPoisonFinished = spells[(int)SpellName.PoisonBottles].Rank >= maxRank;
        bool isFrostFinished = spells[(int)SpellName.FrostNova].Rank >= maxRank;

        bool canUnlock = isArcherFinished && isFireballFinished && isPoisonFinished && isFrostFinished;
        if (canUnlock)
        {
            RegisterEvent(AchievementName.archMage);
        }
        
    }

    void VerifySpell(SpellName spellName, AchievementName achiv)
    {
        // Same top-rank rule as VerifyAllSpells, applied to one spell and its achievement.
        int maxRank = Enum.GetNames(typeof(SpellRank)).Length - 1;
        SpellUnlocked spell = GameManager.Instance.UserGame.ProgressCampain.Spells[(int)spellName];
        if (!achievements[achiv].IsUnlocked)
        {
            if (spell.Rank >= maxRank)
            {
                RegisterEvent(achiv);
            }
        }
    }

    void VerifyMediumHardAchiv(AchievementName achiv, Difficulty difficulty)
    {
        bool canUnlock = true;
        LevelUser[] levels = GameManager.Instance.UserGame.ProgressCampain.Levels;
        byte progressCount = GameManager.Instance.UserGame.ProgressCampain.MaxLevelUnlocked;
        int lenthLevels = levels.Length;
        // Stops unless every campaign level is unlocked.
        if (progressCount < lenthLevels)
        {
            return;
        }
        for (int i = 0; i < lenthLevels; i++)
        {
            // Star counts are compared with the difficulty's numeric value; a single level below
            // it blocks the achievement.
            if (levels[i].Stars < (int)difficulty)
            {
                canUnlock = false;
                break;
            }
        }
        if (canUnlock)
        {
            RegisterEvent(achiv);
        }
    }

}

/// <summary>
/// Inspector entry that pairs an achievement name with its unlocked and locked sprites.
/// </summary>
[Serializable]
public class AchievementsSprites{
    public AchievementName Name;
    public AchievementSprites Sprites;
}

[Serializable]
public class AchievementSprites{
    public Sprite ImageAchievement;
    public Sprite ImageAchievementLoked;
}
