/*
 * Holds a player's persisted progress and the operations that change and save it. Every mutator
 * ends in Save. Offline, Save writes GameManager.Instance.UserGame as JSON to a local file; when
 * logged in, it encrypts that JSON into the Parse user's "usergame" field and saves
 * asynchronously. RefreshValues and CheckOnlinePendingRewards read back from Parse. The first
 * swaps a new UserGame object onto the manager, and the second is a coroutine that waits on its
 * Parse tasks and grants leaderboard medallions once the server confirms. The Serializable classes
 * after it are the nested records JsonUtility writes along with it.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Parse;
using SimpleJSON;
using Facebook.Unity;

[System.Serializable]
public class UserGame {
    //Username
    public string Username;
    //Bonus Reward
    public bool BonusSpells;
    //Share & Rate
    public bool IsPoll;
    public bool RateApp;
    //Sounds and Music
    public bool SoundOn;
    public bool MusicOn;
    public bool FirstTimeMusicAndSound;
    //CAMPAIGN
    public bool CampaignStorySeen;
    //HORDE
    public bool HordeStorySeen;
    public bool ArenaSeen;
    //Tutorial
    public bool CampaignTutorial;
    public bool LevelTutorial;
    //Medallions Currency
    public int Medallions;
    //Score Points Currency
    public int Points;
    //Campign Progress
    public ProgressCampainUser ProgressCampain;
    //Horde Progress
    public ProgressHordeUser ProgressHorde;
    //Arena Horde Progress
    public ProgressArenaUser ProgressArena;
    //Achievement Progress
    public AchievementsUser AchievementsUser;
    //Arena Skills
    public ArenaSkills ArenaSkills;
    //Progress
    bool progressToSave;

    //Refresh all values from URL
    public void RefreshValues() {
        // Offline there is nothing to refresh, and the local file is not reread here.
        if (!GameManager.Instance.LoggedIn) { return; }

        // Returns before the query completes; the fetched data replaces the manager's object
        // later.
        OnlineRefreshValues();
    }

    //Update all values from URL with new values
    public void Save() {
        // Both paths serialize GameManager.Instance.UserGame, not this object, so Save called on
        // an instance that is no longer the manager's current one does not write that instance.
        if (!GameManager.Instance.LoggedIn) {
            OfflineSave();
        }else {
            OnlineSave();
        }
    }

    public void UpdateDatabase(string id) {
        ParseUser currentUser = ParseUser.CurrentUser;
        // The invitedIDs field reaches the server only through OnlineSave's SaveAsync; offline,
        // Save writes the file and this field stays local.
        currentUser["invitedIDs"] = id;
        Save();
    }

    public void SetThisStringToDataBaseIds(ref string databaseIds) {
        ParseUser currentUser = ParseUser.CurrentUser;
        // Overwrites the caller's string with the stored value converted through ToString.
        databaseIds = currentUser["invitedIDs"].ToString();
    }

    //Update all values from URL with new values
    void OnlineSave() {
        ParseUser currentUser = ParseUser.CurrentUser;
        if (currentUser == null) { return; }
        currentUser["usergame"] = SecurityNew.EncryptText(JsonUtility.ToJson(GameManager.Instance.UserGame));
        // The method returns at once, and a failed or cancelled save is ignored.
        // saveUserHordeDetails runs only after a successful save.
        currentUser.SaveAsync().ContinueWith(t => {
            if (t.IsCanceled || t.IsFaulted) {
            } else {
                ParseCloud.CallFunctionAsync<object>("saveUserHordeDetails", new Dictionary<string, object>());
            }
        });
    }

    //Update offline data
    void OfflineSave() {
        // WriteAllText replaces the whole file on each save.
        string pathFileName = Application.persistentDataPath + GameManager.offlineFileName;
        string jsonString = JsonUtility.ToJson(GameManager.Instance.UserGame);
        System.IO.File.WriteAllText(pathFileName, jsonString);
    }

    public void ModifySpell(SpellName name, byte cost = 0) {
        // A cost above the balance leaves everything unchanged, while the default cost of 0 always
        // passes.
        if (this.Medallions < cost) { return; }

        //Spell ranks
        int maxRanks = Enum.GetNames(typeof(SpellRank)).Length - 1;
        // With n names in SpellRank the cap is n - 1, so four names allow ranks 0 to 3. The cost
        // is still taken when the rank is already at the cap.
        ChangeMedallions(-cost);
        //Update sorcerr progress
        ProgressCampain.Spells[(int)name].Rank = (byte)Mathf.Min(ProgressCampain.Spells[(int)name].Rank + 1, maxRanks);
        Save();
    }

    public void ModifyAchievement(AchievementName name, bool isUnlocked) {
        // Only the first entry with a matching name changes, and Save runs even if no entry
        // matched.
        foreach (AchievementUser achievementUser in AchievementsUser.Achievements) {
            if (achievementUser.Name != name) { continue; }
            achievementUser.IsUnlocked = isUnlocked;
            break;
        }
        //Update sorcerr progress
        Save();
    }

    public void ModifyHordeResources(double score, int waves, int invadersSlain) {
        //Get what leaderbord the user can update and sum medaillos.
        SetLeaderBoardProgress(ProgressHorde.HighPosition, LeaderboardType.hordeHighscore.ToString(), score, waves, invadersSlain);
        // The all-time record is replaced only by a higher score, while the weekly, monthly and
        // seasonal totals add each run's score, waves and invaders.
        AddLeaderBoardProgress(ProgressHorde.WeeklyPosition, LeaderboardType.hordeHighscoreWeekly.ToString(), score, waves, invadersSlain);
        AddLeaderBoardProgress(ProgressHorde.MonthlyPosition, LeaderboardType.hordeHighscoreMonthly.ToString(), score, waves, invadersSlain);
        AddLeaderBoardProgress(ProgressHorde.SeasonalPosition, LeaderboardType.hordeHighscoreSeasonal.ToString(), score, waves, invadersSlain);
        // The Add calls above always set this flag, so a save follows every call. The field is
        // private and not marked SerializeField, so JsonUtility leaves it out of the saved JSON.
        if (progressToSave) {
            Save();
        }
    }

    public void AddMedalions(int points) {
        ChangeMedallions(points);
        Save();
    }

    public void ConvertPointsToMedallions(int points) {
        // The rate multiplies the points: a rate of 2 and 5 points adds 10 medallions and takes
        // away 5 points.
        ChangeMedallions(GameManager.Instance.SocialPoints.OnePointToMedallions * points);
        Points -= points;
        Save();
    }

    public void ChangeMedallions(int value) {
        Medallions += value;
        // The balance always changes, but the on-screen count is updated only while the campaign
        // window is open.
        if (GUIManager.Instance.currWindow != Windows.CampainWindow) { return; }
        GUIManager.CampaignMenuWindowViewController.UpdateMedalionText(Medallions);
    }

    public void AddBonusMeddalions() {
        // Grants once. It needs MaxLevelUnlocked to be exactly 15, the flag still false and at
        // least one star on Levels[14]; afterwards BonusSpells blocks later calls.
        if (ProgressCampain.MaxLevelUnlocked != 15 || BonusSpells || ProgressCampain.Levels[14].Stars <= 0) { return; }
        // Adds directly rather than through ChangeMedallions, so an open campaign window does not
        // refresh its count here.
        Medallions += 10;
        BonusSpells = true;
        Save();
    }

    //Seek for rewards
    public IEnumerator CheckOnlinePendingRewards() {
        Singleton<LoadingController>.Instance.IsLoading(true, true);
        string pendingRewardsValues = string.Empty;
        PendingRewards pendingRewards = null;
        var query = new ParseQuery<ParseUser>();
        // The coroutine waits on this continuation rather than on the query itself, so
        // pendingRewardsValues is written before it is read. On failure it stays empty.
        var task = query.GetAsync(ParseUser.CurrentUser.ObjectId).ContinueWith(t => {
            if (t.IsFaulted || t.IsCanceled) {
            } else {
                //Get pendingRewards from Parse.
                ParseUser findUserProgress = t.Result;
                findUserProgress.TryGetValue<string>("pendingRewards", out pendingRewardsValues);
            }
        });
        yield return new WaitUntil(() => task.IsCompleted);

        //Set pending rewards from JSON.
        pendingRewards = JsonUtility.FromJson<PendingRewards>(pendingRewardsValues);
        // The debug lines compare the server's text with an empty PendingRewards' JSON, and the
        // loading indicator is cleared before leaving.
        if (pendingRewards == null) {
            //Get rewards not comming.
            var f = new PendingRewards();
            Debug.Log("pending rewards null");
            Debug.Log(pendingRewardsValues + "\nNot the same as:\n" + JsonUtility.ToJson(f));
            Singleton<LoadingController>.Instance.IsLoading(false, true);
            yield break;
        }
        int rewardWeekly = 0;
        int rewardMonthly = 0;
        //Check if a rewards pendings
        CheckWeeklyAndMonthlyRewards(pendingRewards.Weekly, out rewardWeekly);
        CheckWeeklyAndMonthlyRewards(pendingRewards.Monthly, out rewardMonthly);
        //Check if pending rewards is taken.
        if (rewardWeekly > 0 || rewardMonthly > 0) {
            // A second place weekly (12) plus a remaining place monthly (5) gives 17 medallions,
            // granted only after rewardCollected succeeds.
            bool rewardSaved = false;
            task = ParseCloud.CallFunctionAsync<object>("rewardCollected", new Dictionary<string, object>()).ContinueWith(t => {
                if (t.IsFaulted || t.IsCanceled) {
                } else {
                    rewardSaved = true;
                }
            });
            yield return new WaitUntil(() => task.IsCompleted);
            //Reward Message.
            if (rewardSaved) {
                AddMedalions(rewardWeekly + rewardMonthly);
                Singleton<NotificationController>.Instance.RewardNotification("Well done! You've received medallions for your leaderboard rank ", " Leaderboard ");
            }
        }
        Singleton<LoadingController>.Instance.IsLoading(false, true);
    }

    //Check if rewards is take it, base on weekly or monthly objectives.
    public void CheckWeeklyAndMonthlyRewards(LeaderboardPositionReward typeOfReward, out int reward) {
        // Only the highest set flag counts, so First and Third both true still give 15.
        reward =
            typeOfReward.First ? 15
            : typeOfReward.Second ? 12
            : typeOfReward.Third ? 8
            : typeOfReward.Remaining ? 5 : 0;
        //Refresh all values if DONE.
        typeOfReward.First = false;
        // Clears the flags on the local object only; nothing here writes them back to the server.
        typeOfReward.Second = false;
        typeOfReward.Third = false;
        typeOfReward.Remaining = false;
    }

    #region "AUXILIAR PRIVATE METHODS"
    //Set new score to LeaderBoardProgress when kills a new record.
    void SetLeaderBoardProgress(LeaderboardProgress progress, string leaderboard, double currentS, int currentW, int currentI) {
        bool progressSet = true;
        // A score equal to the record is not a new record. The next line leaves progressToSave as
        // it was: true stays true and false stays false.
        if (currentS <= progress.Score) {
            progressToSave = progressToSave == progressSet;
            return;
        }
        progress.Leaderboard = leaderboard;
        progress.Score = currentS;
        progress.WavesSurvived = currentW;
        progress.InvadersSlain = currentI;
        progressToSave = true;
    }
    //Sum new score with LeaderBoardProgress.
    private void AddLeaderBoardProgress(LeaderboardProgress progress, string leaderboard, double currentS, int currentW, int currentI) {
        // Overwrites the leaderboard name, accumulates the values and always flags a save.
        progress.Leaderboard = leaderboard;
        progress.Score += currentS;
        progress.WavesSurvived += currentW;
        progress.InvadersSlain += currentI;
        progressToSave = true;
    }
    //Update userGame from OnlineDataBase
    void OnlineRefreshValues() {
        string usergameString = string.Empty;
        //Create a paser query for search values in userGame
        var query = new ParseQuery<ParseUser>();
        // When the user has a "usergame" value, it is decrypted, parsed and installed as the
        // manager's UserGame, replacing this object.
        query.GetAsync(ParseUser.CurrentUser.ObjectId).ContinueWith(t => {
            if (t.IsCanceled || t.IsFaulted) {
            } else {
                ParseUser user = t.Result;
                if (user.TryGetValue("usergame", out usergameString)) {
                    UserGame userInfo = JsonUtility.FromJson<UserGame>(SecurityNew.DecryptText(usergameString));
                    GameManager.Instance.UserGame = userInfo;
                }
            }
        });
    }
    #endregion
}
//ALL STRUCTURE CLASS USED FOR SAVE DIFFERENT RECORDS IN USERGAME
//---------------------------------CAMPAIGN PROGRESS--------------------------------
[System.Serializable]
public class ProgressCampainUser {
    //Max level unlocked
    public byte MaxLevelUnlocked;
    public int ElfsSlayer;
    public int GrindersSlayer;
    public int PaladinsSlayer;
    public int UpgradedTowers;
    /// <summary>
    /// One slot fewer than CampaignLevel has names. Like the arrays below, its elements start as
    /// null references until assigned.
    /// </summary>
    public LevelUser[] Levels = new LevelUser[System.Enum.GetNames(typeof(CampaignLevel)).Length - 1];
    public TowerUnlocked[] Towers = new TowerUnlocked[System.Enum.GetNames(typeof(TowerName)).Length];
    public SpellUnlocked[] Spells = new SpellUnlocked[System.Enum.GetNames(typeof(SpellName)).Length];
}

//-------------------------------HORDERCAMPAIGN PROGRESS------------------------------
[System.Serializable]
public class ProgressHordeUser {
    //Leaderboard user progress
    public LeaderboardProgress HighPosition, WeeklyPosition, MonthlyPosition, SeasonalPosition;
}

//-------------------------------ARENA HORDE PROGRESS------------------------------
[System.Serializable]
public class ProgressArenaUser {
    /// <summary>
    /// One slot fewer than ArenaBundle has names, and its elements also start as null references.
    /// </summary>
    public LevelArenaUser[] Levels = new LevelArenaUser[Enum.GetNames(typeof(ArenaBundle)).Length - 1];
    public int arenaMedallions;
}

//----------------------------------ACHIEVEMENTS PROGRESS-----------------------------
[System.Serializable]
public class AchievementsUser {
    /// <summary>
    /// The argument only sets capacity, so the list starts empty.
    /// </summary>
    public List<AchievementUser> Achievements = new List<AchievementUser>(Enum.GetNames(typeof(AchievementName)).Length);
}

//--------------------------------PENDING REWARDS PROGRESS OF LEADERBOARD-------------
[System.Serializable]
public class PendingRewards {
    public LeaderboardPositionReward Weekly;
    public LeaderboardPositionReward Monthly;
}
[System.Serializable]
public class LeaderboardPositionReward {
    /// <summary>
    /// Read by CheckWeeklyAndMonthlyRewards, where the highest set flag decides the reward.
    /// </summary>
    public bool First;
    public bool Second;
    public bool Third;
    public bool Remaining;
}

//------------------------------SLOTS-TOWERS-SPELLS-LEVEL-PROGRESS--------------------
//Unlocked items
[System.Serializable]
public class TowerUnlocked {
    public TowerName Name;
    public SkinName CurrentSkin;
    public byte Rank = 0;
}

[System.Serializable]
public class SpellUnlocked {
    public SpellName Name;
    public byte Rank = 0;
}

//---------------------------ACHIEVEMENT UNLOCKED PROGRESS-----------------------------
[System.Serializable]
public class AchievementUser {
    public AchievementName Name;
    public bool IsUnlocked = false;
}

//--------------------------------LEVEL PROGRESS USER----------------------------------
//Progress Level
[System.Serializable]
public class LevelUser {
    public byte Level = 0;
    public byte Stars = 0;
}

[System.Serializable]
public class LevelArenaUser {
    public byte Stars = 0;
    public bool IsCleared = false;
}

//-------------------------------HORDE LEADERBOARD PROGRESS---------------------------
//Values by leaderboard in Horde mode
[System.Serializable]
public class LeaderboardProgress {
    //Leaderboard name
    public string Leaderboard;
    //Leaderboard score
    public double Score;
    //Leaderboard waves
    public int WavesSurvived;
    //Leaderboard invaders
    public int InvadersSlain;

    /// <summary>
    /// This is the only constructor, so code can create one only from an existing instance, copying
    /// it field by field.
    /// </summary>
    public LeaderboardProgress(LeaderboardProgress current) {
        this.Leaderboard = current.Leaderboard;
        this.Score = current.Score;
        this.WavesSurvived = current.WavesSurvived;
        this.InvadersSlain = current.InvadersSlain;
    }
}
