using UnityEngine;
using System;

/// <summary>
/// The horde level (JSON/Levels/levelHorde): starting resources, the ammo factory costs, and endless waves that
/// grow from BaseWave. Towers and spells are the player's own.
/// </summary>
[System.Serializable]
public class LevelHordeController
{
	[Header("Initial Resources")]
	public int Gold;
	public int Ammo;
	public float VillageHealth;

	[Header("Timers Settings")]
	public float WaveTimer;

	[Header("Ammo Add Village")]
	public int AmmoAddedVillage = 30; //ammo quantity
	public int AmmoTimerVillage = 5; //seconds between every refresh

	[Header("Ammo Factory Upgrades cost and value")]
	public int[] AmmoUpgradeCost = new int[Enum.GetNames(typeof(FactoryLevel)).Length];
	public int[] AmmoIncomeUpgrade = new int[Enum.GetNames(typeof(FactoryLevel)).Length];
	public int HealthUpgradeCost;

	[Header("Waves: wave n adds (n-1) * EnemiesAddedPerWave to every entry of BaseWave")]
	public EnemyWave BaseWave = new EnemyWave();
	public int EnemiesAddedPerWave = 1;
	public float EnemyHealthPerWave = 5f; // percent more enemy health each wave, for Enemy.AddHealth

	// Wave 1 is BaseWave; the copy is independent of the template.
	public EnemyWave GetWave(int wave)
	{
		EnemyWave next = JsonUtility.FromJson<EnemyWave>(JsonUtility.ToJson(BaseWave));
		foreach (EnemyGroup group in next.EnemiesGroup)
		{
			foreach (EnemyCount enemy in group.Enemies)
			{
				enemy.Count += Mathf.Max(0, wave - 1) * EnemiesAddedPerWave;
			}
		}
		next.DefaultWave();
		return next;
	}
}
