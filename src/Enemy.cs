/*
 * Holds enemy stats with a damage-reduction percentage for each tower type. CopyEnemy clones
 * through a JSON round trip, AddHealth scales maximum health and refills current health, and
 * Enemies groups the four enemy types for one file.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Enemy
{
	public float Health;
	[Header ("Default Settings")]
	public float HealthMax;
	public int DamageToOrc;
	public int PointsPerKill;
	public int GoldPerKill;
	public float Speed;



	[Header ("Damage Reduction")]
	public float percentageArrow;
	public float percentageCannon;
	public float percentagePoison;
	public float percentageTesla;

	
	public static Enemy CopyEnemy (Enemy enemy)
	{
		string json = JsonUtility.ToJson (enemy);
		// FromJson builds a new Enemy, so edits to the copy leave the source unchanged.
		return JsonUtility.FromJson<Enemy>(json);
	}

	public float DamageReduction (TowerName towerType)
	{
		switch (towerType) {
		case TowerName.Arrow:
			return percentageArrow;
				
		case TowerName.Cannon:
			return percentageCannon;
						
		case TowerName.Poison:
			return percentagePoison;

		case TowerName.Tesla:
			return percentageTesla;

		default:
			// Any tower type not listed here gets no reduction.
			return 0.0f;
		
		}
	}
		
	public void AddHealth (float percentage)
	{
		// For example, HealthMax 200 with percentage 10 gives 1.1 * 200 = 220, and Health is then
		// reset to 220.
		HealthMax = (1 + percentage / 100) * HealthMax;
		Health = HealthMax;
	}
}

[System.Serializable]
public class Enemies
{
	public Enemy elfEnemy;
	public Enemy grinderEnemy;
	public Enemy paladinEnemy;
	public Enemy ramEnemy;
	
	
	public Enemies (Enemy elfEnemy,  Enemy grinderEnemy,  Enemy paladinEnemy,  Enemy ramEnemy)
	{
		this.elfEnemy = elfEnemy;
		this.grinderEnemy = grinderEnemy;
		this.paladinEnemy = paladinEnemy;
		this.ramEnemy = ramEnemy;
	}
}
