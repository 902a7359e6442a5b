/*
 * Tower levels with None at 0, so Level1 to Level3 equal 1 to 3.
 */
using UnityEngine;

public enum TowerLevel
{
	None,
	Level1,
	Level2,
	Level3,
}
