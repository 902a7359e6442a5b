/*
 * Three game speeds in order: Paused is 0, Normal 1 and Fast 2.
 */
using UnityEngine;

public enum Speeds
{
	Paused,
	Normal,
	Fast
};
