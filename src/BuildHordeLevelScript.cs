/*
 * Serializes the levelHorde held by the HordeManager on the same GameObject to levelHorde.json in
 * the Resources JSON Levels folder, overwriting any existing file.
 */
using UnityEngine;
using System.IO;

public class BuildHordeLevelScript : MonoBehaviour
{

    private const string filePath = "/Resources/JSON/Levels/levelHorde"; 

    public void BuildLevel()
    {
        LevelHordeController levelHorde = GetComponent<HordeManager>().levelHorde;

        string json = JsonUtility.ToJson(levelHorde);

        string path = Application.dataPath + "/Resources/JSON/Levels/levelHorde.json";

        File.WriteAllText(path, json);
    }
}
