/*
 * Four thresholds with explicit values ten apart, from 10 to 40.
 */
using UnityEngine;

public enum HordeModeRewards
{
	FirstThreshold = 10,
	SecondThreshold = 20,
	ThirdThreshold = 30,
	FourthThreshold = 40
}
