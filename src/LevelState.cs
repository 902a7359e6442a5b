/*
 * Level states numbered 0 to 6, with Start first and None last at 6.
 */
using UnityEngine;

public enum LevelState
{
	Start,
	Tutorial,
	Spawn,
	Wait,
	Finish,
	GameOver,
	None
};
