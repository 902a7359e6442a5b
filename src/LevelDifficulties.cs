/// <summary>
/// Starting resources per difficulty; JsonUtility has no dictionaries, so one field each and an indexer.
/// </summary>
[System.Serializable]
public class LevelDifficulties
{
	public StartingResources Easy = new StartingResources();
	public StartingResources Medium = new StartingResources();
	public StartingResources Hard = new StartingResources();

	// A difficulty without stars (None) plays as Easy.
	public StartingResources this[Difficulty difficulty]
	{
		get
		{
			switch (difficulty)
			{
				case Difficulty.Medium: return Medium;
				case Difficulty.Hard: return Hard;
				default: return Easy;
			}
		}
	}
}
