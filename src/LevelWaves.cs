using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The waves of a campaign or arena level (LevelMap, LevelMapArena): the timers, the village ammo and the wave
/// and group pointers the level managers play through.
/// </summary>
[System.Serializable]
public class LevelWaves
{
	[Header("Timers Settings")]
	public float WaveTimer;
	public List<EnemyWave> Waves;
	[HideInInspector] public EnemyWave CurrentWave;
    byte currentWaveIndex; 

    [Header("Ammo Add Village")]
	public int AmmoAddedVillage = 30; //ammo quantity
	public int AmmoTimerVillage = 5; //seconds between every refresh

	public void Init()
	{
        // Starts at whatever wave currentWaveIndex holds, which is zero on a fresh instance; Waves
        // must hold at least one wave or the index throws.
        CurrentWave = Waves[currentWaveIndex];
		CurrentWave.DefaultWave();
        CurrentWave.CurrentGroup.DefaultEnemyGroup();
	}
	
	public void SetNextEnemyWave()
	{
        if (this.Waves != null && this.Waves.Count > 0)
        {
            // The index is a byte, so past 255 waves it wraps back to zero.
            currentWaveIndex++;
            if (HasWaves())
            {
                CurrentWave = Waves[currentWaveIndex];
                CurrentWave.DefaultWave();
                CurrentWave.CurrentGroup.DefaultEnemyGroup();
            }
        }
	}
	
	public Queue<EnemyType> GetNextEnemyGroup()
    { 
		Queue<EnemyType> enemies = new Queue<EnemyType> ();
		
		// When the wave has no groups left an empty queue is returned, but the wave still advances
		// its group pointer below.
		if (CurrentWave.HasGroups())
		{
			enemies = CurrentWave.CurrentGroup.GetEnemies();
		}
				
		CurrentWave.MoveToNextGroup ();

		return enemies;
	}
	
    public bool HasWaves()
    {
        // The second test is already covered by the first, so this is true exactly while the index
        // is below Waves.Count.
        return currentWaveIndex < Waves.Count || currentWaveIndex == Waves.Count - 1;
    }
}
