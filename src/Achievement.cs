/*
 * Serializable achievement records. Each pairs a name and game-mode tag with an unlock count, an
 * unlocked flag, texts and locked and unlocked sprites, and Achievements wraps an array of them
 * for JsonUtility.
 */
using UnityEngine;

[System.Serializable]
public class Achievement
{
	public AchievementName 	Name;
	public GameModeAchievement GameModeAchievement;
	public int 				CountToUnlock;
	public bool  			IsUnlocked;
	public string			TitleAchivement;
	public string			MessageAchivement;
	public Sprite 			ImageAchievement;
	public Sprite 			ImageAchievementLoked;
}

[System.Serializable]
public class Achievements
{ 
	public Achievement[] achievements;

	public Achievements (Achievement[] achievements)
	{
		this.achievements = achievements;
	}
}
