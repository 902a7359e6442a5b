/*
 * Writes the inspector-edited SocialPoints object, held in a field named mySpells, to
 * Social/ravens.json under the project's Resources folder.
 */
using UnityEngine;
using System.IO;

public class BuildSocialScript : MonoBehaviour
{
		public SocialPoints mySpells = new SocialPoints ();
	
		
		public void BuildSpells ()
		{
				string json = JsonUtility.ToJson (mySpells);
		    
				string path = 	Application.dataPath + "/Resources/JSON/Social/";
				string fileName = "ravens";
		
				File.WriteAllText (path + fileName + ".json", json);
					
		
		}
}
