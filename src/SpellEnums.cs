/*
 * Spell names, ranks and sounds; a SpellRank's value equals its rank, with Locked at 0.
 */
using UnityEngine;

public enum SpellName
{
	HailOfArrows,
	Fireball,
	PoisonBottles,
	FrostNova
};

public enum SpellRank
{
	Locked = 0,
	Rank1 = 1,
	Rank2 = 2,
	Rank3 = 3,
	Rank4 = 4
};

public enum SpellSoundCollection
{
	HailOfArrows = 0,
	Fireball = 1,
	PoisonBottles = 2,
	Frostnova = 3,
};
