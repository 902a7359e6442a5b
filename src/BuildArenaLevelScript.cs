/*
 * Serializes the arena level held by the ArenaManager on the same GameObject to JSON under the
 * project's Resources folder.
 */
using UnityEngine;
using System.IO;

public class BuildArenaLevelScript : MonoBehaviour
{

	private const string filePath = "/Resources/JSON/LevelsArena/";

	public void BuildLevel ()
	{
		LevelMapArena level = GetComponent<ArenaManager> ().Level;
		
		string json = JsonUtility.ToJson (level);
		
		// The file name is the ArenaChallenge value's string form plus .json.
		string path = Application.dataPath + filePath + level.ArenaChallenge + ".json";
		
		File.WriteAllText (path, json);

	}
}
