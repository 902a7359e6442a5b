/*
 * Stores a tower's four skill lists and computes from them: the total percentage of unlocked
 * skills, the cost of locked ones, percentages rebuilt from bought levels, and the refund when
 * everything is reset. GameManager defaults are passed in to copy costs and base percentages.
 * Entries are matched by index, so player and default lists must line up.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[System.Serializable]
public class TowerSkills
{
    public List<TowerSkill> SpeedSkill;
    public List<TowerSkill> DamageSkill;
    public List<TowerSkill> AmmoSkill;
    public List<TowerSkill> RangeSkill;

    public float GetIndividualPercentage(TowerSkill towerSkill) {
        return towerSkill.Percentage;
    }

    public float GetSpeedPercentage()
    {
        return GetPercentageSkill(SpeedSkill);
    }
    public float GetDamagePercentage()
    {
        return GetPercentageSkill(DamageSkill);
    }
    public float GetAmmoPecentage()
    {
        return GetPercentageSkill(AmmoSkill);
    }
    public float GetRangePercentage()
    {
        return GetPercentageSkill(RangeSkill);
    }

    public int GetSpeedCost()
    {
        return GetUnlockedCostSkill(SpeedSkill);
    }
    public int GetDamageCost()
    {
        return GetUnlockedCostSkill(DamageSkill);
    }
    public int GetAmmoCost()
    {
        return GetUnlockedCostSkill(AmmoSkill);
    }
    public int GetRangeCost()
    {
        return GetUnlockedCostSkill(RangeSkill);
    }

    public void SetCostPercentageValues(TowerSkills towerSkills)
    {
        SetValues(SpeedSkill, towerSkills.SpeedSkill);
        SetValues(DamageSkill, towerSkills.DamageSkill);
        SetValues(AmmoSkill, towerSkills.AmmoSkill);
        SetValues(RangeSkill, towerSkills.RangeSkill);
    }
    public void SetActualPercentages(TowerSkills towerSkills)
    {
        SetPercentages(ref SpeedSkill, towerSkills.SpeedSkill);
        SetPercentages(ref DamageSkill, towerSkills.DamageSkill);
        SetPercentages(ref AmmoSkill, towerSkills.AmmoSkill);
        SetPercentages(ref RangeSkill, towerSkills.RangeSkill);
    }

    public void SetPercentages(ref List<TowerSkill> playerSkill, List<TowerSkill> defaultSkill)
    {
        // Each percentage is rebuilt from the default base plus each bought level below
        // ActualLevel: base 10, level 2, bought [true, false] and bonuses [3, 5] give 13.
        // ActualLevel must not exceed the length of either array.
        for (int i=0; i<defaultSkill.Count; i++)
        {
            float actualPercentage = GetIndividualPercentage(playerSkill[i]);
            float defaultPercentage = GetIndividualPercentage(defaultSkill[i]);
            
            for(int j=0; j< playerSkill[i].ActualLevel; j++)
            {
                if (playerSkill[i].LevelBought[j])
                {
                    defaultPercentage += defaultSkill[i].PlusPercentagesPerLevel[j];
                }
            }

            if (actualPercentage != defaultPercentage)
            {
                playerSkill[i].Percentage = defaultPercentage;
            }

        }
    }
    /// <summary>
    /// Refunds and resets in one pass; every skill ends locked at level 0, so a second call returns
    /// 0.
    /// </summary>
    public int ResetTowersSkills()
    {
        int totalCost = 0;
        totalCost += GetCostSkills(SpeedSkill);
        totalCost += GetCostSkills(DamageSkill);
        totalCost += GetCostSkills(AmmoSkill);
        totalCost += GetCostSkills(RangeSkill);
        return totalCost;
    }

    #region Private methods
    /// <summary>
    /// Adds only unlocked percentages: 5 and 10 unlocked with 20 locked gives 15.
    /// </summary>
    private float GetPercentageSkill(List<TowerSkill> skills)
    {
        float percentage = 0f;
        for(int i=0; i<skills.Count; i++)
        {
            if (skills[i].IsUnlocked)
            {
                percentage += skills[i].Percentage;
            }
        }
        return percentage;
    }

    /// <summary>
    /// Sums Cost of locked skills; e.g. costs 5 and 7 give 12.
    /// </summary>
    private int GetUnlockedCostSkill(List<TowerSkill> skills)
    {
        int cost = 0;

        for (int i = 0; i < skills.Count; i++)
        {
            if (!skills[i].IsUnlocked)
            {
                cost += skills[i].Cost;
            }
        }

        return cost;
    }

    private void SetValues(List<TowerSkill> thisSkill, List<TowerSkill> skill)
    {
        // The default costs reach the player's entries, which keep their unlock and level state.
        for (int i = 0; i < thisSkill.Count; i++)
        {
            thisSkill[i].Cost = skill[i].Cost;
            thisSkill[i].CostPerLevel = skill[i].CostPerLevel;
        }
    }

    private int GetCostSkills(List<TowerSkill> skill)
    {
        int cost = 0;
        for (int i = 0; i < skill.Count; i++)
        {
            if (skill[i].IsUnlocked)
            {
                cost += skill[i].Cost;
                // The refund is the unlock cost plus two per level: cost 5 at level 3 gives 11.
                cost += skill[i].ActualLevel * 2;
                skill[i].ActualLevel = 0;
                for(int j=0; j< skill[i].LevelBought.Length; j++)
                {
                    skill[i].LevelBought[j] = false;
                }
            }
            // Locks every skill, including ones already locked.
            skill[i].IsUnlocked = false;
        }
        return cost;
    }
    #endregion

}

/// <summary>
/// One purchasable skill; LevelBought and PlusPercentagesPerLevel are indexed by level and hold
/// four entries by default.
/// </summary>
[System.Serializable]
public class TowerSkill
{
    public SkillTreeEnums.Defense SkillName;
    public int ActualLevel;
    public int CostPerLevel = 2;
    public int Cost;
    public float Percentage;
    public bool IsUnlocked;
    public bool IsRequestPreviousSkillUnlock;
    public bool MaxLevel;
    public bool[] LevelBought = new bool[4];
    public float[] PlusPercentagesPerLevel = new float[4];
}
