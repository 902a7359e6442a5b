using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// User where we are using the same device logout.
/// Compare the facebook account and the parse account checking the max values for each (for the progess in the device) 
/// </summary>
public class CompareUsersProgress
{

    public CompareUsersProgress()
    {
    }

    /// <summary>
    /// The account with more medallions, counting medallions spent, becomes the result in parse,
    /// but parse's username is always kept.
    /// </summary>
    public static void CompareUsers(ref UserGame parse, UserGame facebook)
    {
        // Medallion cost for each spell rank; ranks 0 and 1 cost nothing, and a rank above 4 would
        // fall outside this array.
        byte[] spellCost = new byte[] { 0, 0, 10, 25, 45 };

        // Medallion calculation for parse
        int medalionsForFirst = parse.Medallions
                    + CalculateSpells(parse.ProgressCampain.Spells, spellCost)
                    + CalculateTalents(parse.ArenaSkills.defenseSkill);

        // Medallion calculation for facebook
        int medalionsForSecond = facebook.Medallions
                    + CalculateSpells(facebook.ProgressCampain.Spells, spellCost)
                    + CalculateTalents(facebook.ArenaSkills.defenseSkill);

        // kill counts of both accounts
        int firstElf = parse.ProgressCampain.ElfsSlayer;
        // Kill counts are read before any swap, because parse may be replaced by facebook below.
        int firstGrinder = parse.ProgressCampain.GrindersSlayer;
        int firstPaladin = parse.ProgressCampain.PaladinsSlayer;

        int sencondElf = facebook.ProgressCampain.ElfsSlayer;
        int sencondGrinder = facebook.ProgressCampain.GrindersSlayer;
        int sencondPaladin = facebook.ProgressCampain.PaladinsSlayer;

        // horde high scores of both accounts
        double firstRank = SecurityNew.GetBijectiveValue(parse.ProgressHorde.HighPosition.Score);
        // Both horde scores are stored in bijective form and are decoded before comparing.
        double secondRank = SecurityNew.GetBijectiveValue(facebook.ProgressHorde.HighPosition.Score);
        // Read before parse may be replaced by facebook below.
        var parseHorde = parse.ProgressHorde;
        
        // On a tie in medallions, parse's progress is kept.
        if (medalionsForFirst < medalionsForSecond)
        {
            var tempUsername = parse.Username;
            // This makes parse the same object as facebook, so the username and kill counts
            // written after it also change the facebook object.
            parse = facebook;
            parse.Username = tempUsername;
        }

        //keep the higher number of kills
        parse.ProgressCampain.ElfsSlayer = (firstElf >= sencondElf) ? firstElf : sencondElf;
        parse.ProgressCampain.GrindersSlayer = (firstGrinder >= sencondGrinder) ? firstGrinder : sencondGrinder;
        parse.ProgressCampain.PaladinsSlayer = (firstPaladin >= sencondPaladin) ? firstPaladin : sencondPaladin;

        if (firstRank < secondRank)
        {
            // The horde progress is taken whole from the account with the higher decoded score.
            parse.ProgressHorde = facebook.ProgressHorde;
        }
        else
        {
            parse.ProgressHorde = parseHorde;
        }

    }

    // counts what was spent on buying spells
    static int CalculateSpells(SpellUnlocked[] spells, byte[] cost)
    {
        int spendingOnSpells = 0;
        for (int i = 0, length = spells.Length; i < length; i++)
        {
            spendingOnSpells += cost[(int)spells[i].Rank];
        }
        return spendingOnSpells;
    }

    // counts what was spent on the skill trees
    static int CalculateTalents(DefenseSkill talents)
    {
        int spendingOnTalents = 0;
        TowerSkills[] towerSkills = new TowerSkills[] { talents.ArrowSkill, talents.CannonSkill, talents.PoisonSkill, talents.TeslaSkill };
        for (int i = 0, length = towerSkills.Length; i < length; i++)
        {
            spendingOnTalents += CalculateTalentTree(towerSkills[i].AmmoSkill);
            spendingOnTalents += CalculateTalentTree(towerSkills[i].DamageSkill);
            spendingOnTalents += CalculateTalentTree(towerSkills[i].SpeedSkill);
            spendingOnTalents += CalculateTalentTree(towerSkills[i].RangeSkill);
        }
        return spendingOnTalents;
    }

    static int CalculateTalentTree(List<TowerSkill> currentTree)
    {
        int spendingOnTalents = 0;

        for (int i = 0, length = currentTree.Count; i < length; i++)
        {
            if (currentTree[i].IsUnlocked)
            {
                spendingOnTalents += currentTree[i].Cost;

                // Each bought level adds CostPerLevel on top of the base cost; for example a cost
                // of 5 with 2 levels bought at 3 gives 11.
                for (int j = 0, valuesLength = currentTree[i].LevelBought.Length; j < valuesLength; j++)
                {
                    if (currentTree[i].LevelBought[j])
                    {
                        spendingOnTalents += currentTree[i].CostPerLevel;
                    }
                }
            }
        }
        return spendingOnTalents;
    }
}
