/*
 * Steps through a wave's groups: DefaultWave resets to the first, MoveToNextGroup advances, and
 * HasGroups turns false past the last.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class EnemyWave
{
	public List<EnemyGroup> EnemiesGroup = new List<EnemyGroup>();
	[HideInInspector] public EnemyGroup CurrentGroup;
	int currentGroupIndex;

	public void DefaultWave()
	{
		currentGroupIndex = 0;
		// Needs at least one group in EnemiesGroup.
		CurrentGroup = EnemiesGroup[0];
	}

	public bool HasGroups()
	{
		return currentGroupIndex < EnemiesGroup.Count;
	}

	public void MoveToNextGroup()
	{
		currentGroupIndex++;
		if (HasGroups())
		{
			CurrentGroup = EnemiesGroup[currentGroupIndex];
		}
	}
}
