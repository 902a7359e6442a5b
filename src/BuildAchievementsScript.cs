/*
 * Edits achievement data: one method loads the array from the JSON TextAsset in Resources, and the
 * other serializes it back to the matching JSON file under Application.dataPath.
 */
using System;
using System.IO;
using UnityEngine;

public class BuildAchievementsScript : MonoBehaviour
{
    private const string filePath = "/Resources/JSON/Achievements/achievements";

    /// <summary>
    /// Defaults to one empty entry per AchievementName value; loading replaces the whole array.
    /// </summary>
    public Achievement[] achievements = new Achievement[Enum.GetValues(typeof(AchievementName)).Length];

    public void LoadAchievementsForJson()
    {
        TextAsset text = Resources.Load<TextAsset>("JSON/Achievements/achievements");
        Achievements achievement = JsonUtility.FromJson<Achievements>(text.text);
        achievements = achievement.achievements;
    }

    public void BuildAchievements()
    {
        Achievements _achievements = new Achievements(achievements);
        string jsonMaps = JsonUtility.ToJson(_achievements);

        string path = Application.dataPath + "/Resources/JSON/Achievements/achievements.json";
        if (!File.Exists(path))
        {
            FileStream file = File.Create(path);
            file.Close();
        }


        // StreamWriter overwrites the file, replacing all earlier contents.
        using (StreamWriter writer = new StreamWriter(path))
        {
            writer.Write(jsonMaps);
        }
    }
}
