using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// A campaign level (JSON/Levels/LevelName): starting resources per difficulty, the waves, and the towers and
/// spells the level unlocks. The wave handling is the same as LevelMapArena.
/// </summary>
[System.Serializable]
public class LevelMap
{
	public CampaignLevel LevelName;

	[Header("Initial Resources")]
	public LevelDifficulties difficulties = new LevelDifficulties();

	[Header("Timers Settings")]
	public float WaveTimer;
	public List<EnemyWave> Waves = new List<EnemyWave>();
	[HideInInspector] public EnemyWave CurrentWave;
	int currentWaveIndex;

	[Header("Ammo Add Village")]
	public int AmmoAddedVillage = 30; //ammo quantity
	public int AmmoTimerVillage = 5; //seconds between every refresh

	[Header("Unlocked in this level, in TowerName and SpellName order")]
	public TowerUnlocked[] Towers = new TowerUnlocked[Enum.GetNames(typeof(TowerName)).Length];
	public SpellCampaignUnlock[] Spells = new SpellCampaignUnlock[Enum.GetNames(typeof(SpellName)).Length];

	public void Init()
	{
		currentWaveIndex = 0;
		CurrentWave = Waves[currentWaveIndex];
		CurrentWave.DefaultWave();
		CurrentWave.CurrentGroup.DefaultEnemyGroup();
	}

	public void SetNextEnemyWave()
	{
		currentWaveIndex++;
		if (HasWaves())
		{
			CurrentWave = Waves[currentWaveIndex];
			CurrentWave.DefaultWave();
			CurrentWave.CurrentGroup.DefaultEnemyGroup();
		}
	}

	public Queue<EnemyType> GetNextEnemyGroup()
	{
		Queue<EnemyType> enemies = new Queue<EnemyType>();
		if (CurrentWave.HasGroups())
		{
			enemies = CurrentWave.CurrentGroup.GetEnemies();
		}
		CurrentWave.MoveToNextGroup();
		return enemies;
	}

	public bool HasWaves()
	{
		return currentWaveIndex < Waves.Count;
	}
}
