/// <summary>
/// Serializable pair of an EnemyType and how many, one by default.
/// </summary>
[System.Serializable]
public class EnemyCount
{
	public EnemyType Type;
	public int Count = 1;
}
