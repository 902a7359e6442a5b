using System.Collections.Generic;

/// <summary>
/// One group of a wave: the enemies listed are spawned in order, each entry Count times, SpawnInterval seconds apart.
/// </summary>
[System.Serializable]
public class EnemyGroup
{
	public List<EnemyCount> Enemies = new List<EnemyCount>();
	public float SpawnInterval = 1f;
	[System.NonSerialized] Queue<EnemyType> enemies;

	public void DefaultEnemyGroup()
	{
		enemies = new Queue<EnemyType>();
		foreach (EnemyCount enemy in Enemies)
		{
			for (int i = 0; i < enemy.Count; i++)
			{
				enemies.Enqueue(enemy.Type);
			}
		}
	}

	// A fresh copy each call, so the caller may empty it and the group can be spawned again.
	public Queue<EnemyType> GetEnemies()
	{
		if (enemies == null)
		{
			DefaultEnemyGroup();
		}
		return new Queue<EnemyType>(enemies);
	}
}
