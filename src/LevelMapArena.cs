using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class LevelMapArena
{

    [Header("Arena challenge and starting resources")]
	public ArenaBundle ArenaChallenge;

	[Header("Initial Resources")]
	public int Gold;
	public int Ammo;
	public float VillageHealth;
	
	[Header("Timers Settings")]
	public float WaveTimer;
	public List<EnemyWave> Waves;
	[HideInInspector] public EnemyWave CurrentWave;
    byte currentWaveIndex; 

    [Header("Ammo Add Village")]
	public int AmmoAddedVillage = 30; //ammo quantity
	public int AmmoTimerVillage = 5; //seconds between every refresh

	[Header("Ammo Factory Upgrades cost and value")]
    public int[] AmmoUpgradeCost = new int[Enum.GetNames(typeof(FactoryLevel)).Length];
	public int[] AmmoIncomeUpgrade = new int[Enum.GetNames(typeof(FactoryLevel)).Length];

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
