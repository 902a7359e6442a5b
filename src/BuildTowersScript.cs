/*
 * Combines the four tower definitions edited in the inspector into one Towers object and saves it
 * as towers.json under Resources.
 */
using UnityEngine;
using System.IO;

public class BuildTowersScript : MonoBehaviour
{
	
	private const string filePath = "/Resources/JSON/Towers/towers";
	
	[Header("Towers Settings")]
	public ArrowTower arrowTower = new ArrowTower ();
	public CannonTower cannonTower = new CannonTower ();
	public PoisonTower poisonTower = new PoisonTower ();
	public TeslaTower teslaTower = new TeslaTower ();
	
	public void BuildTowers ()
	{
		// Towers receives the four towers in arrow, cannon, poison, tesla order.
		Towers towers = new Towers (arrowTower, cannonTower, poisonTower, teslaTower);
		string json = JsonUtility.ToJson (towers);
		
		string path = Application.dataPath + "/Resources/JSON/Towers/towers.json";
		
		File.WriteAllText (path, json);
	}
}
