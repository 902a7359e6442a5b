/*
 * Serializable arena level data that adds to the inherited wave data a challenge, starting gold,
 * ammo and village health, and ammo upgrade cost and income arrays with one slot per FactoryLevel
 * member.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class LevelMapArena : LevelWaves
{

    [Header("Arena challenge and starting resources")]
	public ArenaBundle ArenaChallenge;

	[Header("Initial Resources")]
	public int Gold;
	public int Ammo;
	public float VillageHealth;
	
	[Header("Ammo Factory Upgrades cost and value")]
    public int[] AmmoUpgradeCost = new int[Enum.GetNames(typeof(FactoryLevel)).Length];
	public int[] AmmoIncomeUpgrade = new int[Enum.GetNames(typeof(FactoryLevel)).Length];
}
