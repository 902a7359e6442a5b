using UnityEngine;

/// <summary>
/// The three levels of one tower type (index = TowerLevel - 1).
/// </summary>
[System.Serializable]
public class TowerValues
{
	public Level[] levels = { new Level(), new Level(), new Level() };

	// Round-trips through JSON, so changing the copy leaves the template untouched.
	public Level CopyLevel(Level level)
	{
		return JsonUtility.FromJson<Level>(JsonUtility.ToJson(level));
	}
}
