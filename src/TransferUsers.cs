/*
 * Builds a fresh UserGame from a JSON progress string in an older key layout, copying campaign
 * flags, slayer counts, per-level stars and achievement unlocks. Any exception is swallowed, so
 * fields set before a failure keep their values and the rest keep what CreateUser gave them. A
 * user is returned either way.
 */
using UnityEngine;
using System;
using SimpleJSON;

public class TransferUsers : MonoBehaviour {
    public static UserGame NewUser(string progress) {
        UserGame newUserGame = GameManager.Instance.CreateUser();

        try {
            //Get the old code dictionary
            var code = JSON.Parse(progress);

            //load our campaign progress
            newUserGame.CampaignStorySeen = code["storySeen"].AsBool;
            newUserGame.CampaignTutorial = code["campaignTutorial"].AsBool;
            newUserGame.LevelTutorial = code["levelTutorial"].AsBool;
            newUserGame.ProgressCampain.MaxLevelUnlocked = (byte)code["maxUnlockedLevel"].AsInt;
            newUserGame.ProgressCampain.ElfsSlayer = code["elfKilled_achieve"].AsInt;
            newUserGame.ProgressCampain.GrindersSlayer = code["grinderKilled_achieve"].AsInt;
            newUserGame.ProgressCampain.PaladinsSlayer = code["paladinKilled_achieve"].AsInt;
            newUserGame.ProgressCampain.UpgradedTowers = code["upgradeTower_achieve"].AsInt;

            int amountMedallions = 0;

            // Get the levels completed with stars
            var levelsJson = code["levels"];
            // Keys run from "level1" to "levelN", with N the entry count, and level k lands in
            // Levels[k - 1]. Stars are also cast to Difficulty to look up medallions, and that sum
            // replaces the user's total rather than adding to it.
            int currLevelContent = levelsJson.Count;
            for (int level = 1; level <= currLevelContent; level++) {
                byte stars = (byte)levelsJson["level" + level]["difficulty"].AsInt;
                newUserGame.ProgressCampain.Levels[level - 1].Stars = stars;
                amountMedallions += LevelManager.difMedallions[(Difficulty)stars];
            }

            newUserGame.Medallions = amountMedallions;

            //Get the level achievements
            var achievements = code["achievements"];
            int currAchievements = Enum.GetNames(typeof(AchievementName)).Length;
            // Achievements are matched by position: enum value a looks up its name in the JSON and
            // writes Achievements[a], so the list must follow enum order.
            for (int a = 0; a < currAchievements; a++) {
                //Get the achievement saved in the old file
                string achievementName = ((AchievementName)a).ToString();
                newUserGame.AchievementsUser.Achievements[a].IsUnlocked = achievements[achievementName].AsBool;
            }
        } catch (Exception) {
        }
        return newUserGame;
    }
}
