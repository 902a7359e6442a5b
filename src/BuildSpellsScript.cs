/*
 * Writes the inspector-edited Spells object to spells.json in the Resources JSON Spells folder,
 * replacing any earlier file.
 */
using UnityEngine;
using System.IO;

public class BuildSpellsScript : MonoBehaviour
{
		public Spells mySpells = new Spells ();
	
		
		public void BuildSpells ()
		{
				string json = JsonUtility.ToJson (mySpells);
		    
				string path = 	Application.dataPath + "/Resources/JSON/Spells/";
				string fileSpell = "spells";
		
				File.WriteAllText (path + fileSpell + ".json", json);
					
		
		}
}
