/*
 * Holds the player's arena skills. SetArenaValues aligns the defense skills with the GameManager
 * defaults and makes them an independent copy before percentages are recalculated.
 * ResetDefenseSkills refunds one tower, replaces it with the defaults and saves.
 */
using UnityEngine;

[System.Serializable]
public class ArenaSkills
{
    public DefenseSkill defenseSkill;
    public OffenseSkill offenseSkill;
    public UtilitySkill utilitySkill;

    public void SetArenaValues()
    {
        if(defenseSkill == null)
        {
            // Here defenseSkill is the manager's own object; the DeepCopy below separates the two
            // before percentages are written.
            defenseSkill = Singleton<GameManager>.Instance.currentArenaSkills.defenseSkill;
        }
        defenseSkill.SetDefenseSkills();
        defenseSkill.SetDefenseEnums();
        DeepCopy();
        defenseSkill.SetPercentageDefenseSkills();
    }

    public void ResetDefenseSkills(ref TowerSkills tower, TowerSkills towerDefault)
    {
        int totalMedallions = defenseSkill.GetMedallionsDefenseSkills(tower);
        Singleton<GameManager>.Instance.UserGame.AddMedalions(totalMedallions);
        tower = towerDefault;
        DeepCopy();
        Singleton<GameManager>.Instance.UserGame.Save();
    }

    public void DeepCopy()
    {
        // A JsonUtility round trip builds a new DefenseSkill with its own lists, so later edits do
        // not reach the original.
        string tmpString = JsonUtility.ToJson(defenseSkill);
        defenseSkill = JsonUtility.FromJson<DefenseSkill>(tmpString);
    }
}
