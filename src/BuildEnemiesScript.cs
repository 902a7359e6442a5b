/*
 * Bundles the four enemy definitions configured in the inspector into one Enemies object and
 * writes it as enemies.json under Resources.
 */
using UnityEngine;
using System.IO;

public class BuildEnemiesScript : MonoBehaviour
{

	private const string filePath = "/Resources/JSON/Enemies/enemies";

	[Header("Enemies Settings")]
	public Enemy elfEnemy = new Enemy ();
	public Enemy grinderEnemy = new Enemy ();
	public Enemy paladinEnemy = new Enemy ();
	public Enemy ramEnemy = new Enemy ();
	
	
	public void BuildEnemies ()
	{
		// Enemies receives them in elf, grinder, paladin, ram order, matching its constructor's
		// parameters.
		Enemies enemies = new Enemies (elfEnemy, grinderEnemy, paladinEnemy, ramEnemy);
		string json = JsonUtility.ToJson (enemies);
		
		string path = Application.dataPath + "/Resources/JSON/Enemies/enemies.json";
		
		File.WriteAllText (path, json);
	}

}
