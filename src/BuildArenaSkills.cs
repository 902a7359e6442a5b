/*
 * Saves the inspector-edited arena skill values to arenaSkills.json under Resources, and can
 * reload them from that asset, replacing the field.
 */
using UnityEngine;
using System.IO;

public class BuildArenaSkills : MonoBehaviour
{
	[Header("Arena Skills Values")]
	public ArenaSkills arenaSkills;
	
	private const string filePath = "/Resources/JSON/Arena/arenaSkills";
	
	public void BuildArenaSkillValues ()
	{
		string json = JsonUtility.ToJson (arenaSkills);
		
		string path = Application.dataPath + filePath + ".json";
		
		File.WriteAllText (path, json);
	}
	
	public void LoadSkillsForJson ()
	{
		// The path has no extension, because Resources.Load finds the saved JSON asset by name.
		TextAsset textAsset = Resources.Load<TextAsset>("JSON/Arena/arenaSkills");
		
		arenaSkills = JsonUtility.FromJson<ArenaSkills>(textAsset.text);
	}
}
