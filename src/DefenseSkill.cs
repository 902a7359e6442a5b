/*
 * Groups the skill trees of the four tower types and aligns each with the GameManager's default
 * DefenseSkill. Each Set method fetches those defaults and applies one kind of update per tower:
 * costs, skill names, or percentages rebuilt from bought levels. ArenaSkills calls the cost and
 * name updates before its deep copy and the percentage update after it.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DefenseSkill
{
    public TowerSkills ArrowSkill;
    public TowerSkills CannonSkill;
    public TowerSkills PoisonSkill;
    public TowerSkills TeslaSkill;

    public void SetPercentageDefenseSkills()
    {
        DefenseSkill defaultValue = Singleton<GameManager>.Instance.currentArenaSkills.defenseSkill;
        ArrowSkill.SetActualPercentages(defaultValue.ArrowSkill);
        CannonSkill.SetActualPercentages(defaultValue.CannonSkill);
        PoisonSkill.SetActualPercentages(defaultValue.PoisonSkill);
        TeslaSkill.SetActualPercentages(defaultValue.TeslaSkill);
    }
    
    public void SetDefenseSkills()
    {
        DefenseSkill defaultValue = Singleton<GameManager>.Instance.currentArenaSkills.defenseSkill;
        
        ArrowSkill.SetCostPercentageValues(defaultValue.ArrowSkill);
        CannonSkill.SetCostPercentageValues(defaultValue.CannonSkill);
        PoisonSkill.SetCostPercentageValues(defaultValue.PoisonSkill);
        TeslaSkill.SetCostPercentageValues(defaultValue.TeslaSkill);
    }

    public void SetDefenseEnums()
    {
        DefenseSkill defaultValue = Singleton<GameManager>.Instance.currentArenaSkills.defenseSkill;

        SetDefenseSkillNamesAndUltimates(ref ArrowSkill, defaultValue.ArrowSkill);
        SetDefenseSkillNamesAndUltimates(ref CannonSkill, defaultValue.CannonSkill);
        SetDefenseSkillNamesAndUltimates(ref PoisonSkill, defaultValue.PoisonSkill);
        SetDefenseSkillNamesAndUltimates(ref TeslaSkill, defaultValue.TeslaSkill);
    }

    /// <summary>
    /// Indexes all four lists by the length of DamageSkill, so every list here and in managerSkills
    /// needs at least that many entries.
    /// </summary>
    public void SetDefenseSkillNamesAndUltimates(ref TowerSkills towerSkills, TowerSkills managerSkills)
    {
        for (int i=0; i<towerSkills.DamageSkill.Count; i++)
        {
            towerSkills.DamageSkill[i].SkillName = SetSkillName(managerSkills.DamageSkill, i);
            towerSkills.SpeedSkill[i].SkillName = SetSkillName(managerSkills.SpeedSkill, i);
            towerSkills.AmmoSkill[i].SkillName = SetSkillName(managerSkills.AmmoSkill, i);
            towerSkills.RangeSkill[i].SkillName = SetSkillName(managerSkills.RangeSkill, i);
        }
    }

    public SkillTreeEnums.Defense SetSkillName(List<TowerSkill> managerSkills, int index)
    {
        return managerSkills[index].SkillName;
    }

    /// <summary>
    /// Returns the medallion refund and, through ResetTowersSkills, also locks every skill of
    /// tower.
    /// </summary>
    public int GetMedallionsDefenseSkills(TowerSkills tower)
    {
        return tower.ResetTowersSkills();
    }
}
