/*
 * Round-trips the LevelManager's campaign level through JSON. BuildLevel writes it to a file named
 * after its LevelName, and LoadLevelFromJson reads that Resources asset back and replaces the
 * manager's Level.
 */
using UnityEngine;
using System.IO;

public class BuildCampaignLevelScript : MonoBehaviour
{
	private const string filePath = "/Resources/JSON/Levels/";

	public void BuildLevel ()
	{
		LevelMap level = GetComponent<LevelManager> ().Level;
		
		string json = JsonUtility.ToJson (level);
		
		string path = Application.dataPath + filePath + level.LevelName + ".json";
		
		File.WriteAllText (path, json);
	}
	
	public void LoadLevelFromJson ()
	{
		// Only the current level's name is read, and it picks the asset to load.
		CampaignLevel campaignLevel = GetComponent<LevelManager> ().Level.LevelName;
		
		TextAsset textAsset = Resources.Load<TextAsset>("JSON/Levels/" + campaignLevel);
		
		LevelMap level = JsonUtility.FromJson<LevelMap>(textAsset.text);
		
		GetComponent<LevelManager> ().Level = level;
	}
}
