/*
 * Shows a potato on a timer and unlocks the gag9 achievement when it is hit. Start makes sure the
 * saved achievement list has a gag9 entry, and removes this object if that entry is already
 * unlocked. Update counts TimeToAppear down, then TimeToDissapear, and shows PotatoObj between the
 * two. DestroyPotato unlocks the achievement, swaps in DeathPotatoObj, saves, and sets isHit so
 * that Update stops.
 */
using UnityEngine;
using System.Collections.Generic;

public class Controller9GAG : Singleton< Controller9GAG >
{
	public float TimeToAppear;
	public float TimeToDissapear;
	public GameObject PotatoObj;
	public GameObject DeathPotatoObj;

	bool isHit;

	public void DestroyPotato()
	{
        GameManager.Instance.UserGame.AchievementsUser.Achievements[(int)AchievementName.gag9].IsUnlocked = true;
		PotatoObj.SetActive(false);
		DeathPotatoObj.SetActive(true);
		GameManager.Instance.UserGame.Save();
		// Without this flag, Update would keep calling SetActive on PotatoObj and could show it
		// again.
		isHit = true;
	}

	void Start () 
	{
        List<AchievementUser> Achievements = GameManager.Instance.UserGame.AchievementsUser.Achievements;
        // Older saves may lack the newest achievement, so one entry is appended and gag9's index then
        // exists.
        if (Achievements.Count < System.Enum.GetNames(typeof(AchievementName)).Length)
        {
            AchievementUser a = new AchievementUser();
            a.IsUnlocked = false;
            a.Name = AchievementName.gag9;
            Achievements.Add(a);
        }
        if (Achievements[(int)AchievementName.gag9].IsUnlocked)
        {
            Destroy(gameObject);
            return;
        }
	}

	void Update () 
	{

		if (isHit)
		{
			return;
		}

		// Both timers are decremented in place, and the second only starts once the first is below
		// zero. With values 2 and 3, the potato shows from 2 s to 5 s of play.
		if(TimeIsUp(ref TimeToAppear)) 
		{
			bool isOver = TimeIsUp(ref TimeToDissapear);
			PotatoObj.SetActive(!isOver);
		}
	}

	bool TimeIsUp(ref float time)
	{
		time = time - Time.deltaTime;

		return time < 0;
	}
}
