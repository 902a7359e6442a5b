/*
 * Tower actions, level restrictions, names, panels and sounds; TowerName and TowersEnumPanel share
 * the same order, so a tower's name and panel cast to the same integer.
 */
using UnityEngine;

public enum TowerAction
{
	Firing,
	Reload,
	Upgrade,
	Sell,
	Priority,
	
};
public enum TowerLevelRestrict
{
	None,
	Level1,
	Level2,
	Level3,
	
};
public enum TowerName
{
	Arrow,
	Cannon,
	Poison,
	Tesla
};
public enum TowersEnumPanel
{
	ArrowPanel,
	CannonPanel,
	PoisonPanel,
	TeslaPanel
};

public enum TowerSoundCollection
{
	ArrowFire = 0,
	CannonFire = 1,
	CannonExplosion = 2,
	PoisonJet = 3,
	TeslaBolt = 4,
	Construction = 5,
	Sell = 6,
};
