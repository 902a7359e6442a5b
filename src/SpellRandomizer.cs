/*
 * Whenever one of the four spell toggles changes, in either direction, rolls a random rank from
 * MinimumRank to MaximumRank inclusive and stores it in SpellManager's rank table at that spell's
 * index.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SpellRandomizer : MonoBehaviour
{
    public SpellRank MinimumRank;
    public SpellRank MaximumRank;
    private SpellRank[] newRanks;

    private void Start()
    {
        GameView gameView = FindObjectOfType<GameView>();
        gameView.HailOfArrowsToggle.onValueChanged.AddListener((bool lis) =>
        {
            CastRandomRank(SpellName.HailOfArrows);
        });
        gameView.FireballToggle.onValueChanged.AddListener((bool lis) =>
        {
            CastRandomRank(SpellName.Fireball);
        });
        gameView.PoisonBottlesToggle.onValueChanged.AddListener((bool lis) =>
        {
            CastRandomRank(SpellName.PoisonBottles);
        });
        gameView.FrostnovaToggle.onValueChanged.AddListener((bool lis) =>
        {
            CastRandomRank(SpellName.FrostNova);
        });
    }

    void CastRandomRank(SpellName spell)
    {
        Singleton<SpellManager>.Instance.spellRanks[(int)spell] = GetRandomRank();
    }

    SpellRank GetRandomRank()
    {
        // The int Random.Range excludes its maximum, hence the +1; with ranks numbered 1 and 3 the
        // result is 1, 2 or 3.
        return (SpellRank)UnityEngine.Random.Range((int)MinimumRank, (int)MaximumRank + 1);
    }
}
