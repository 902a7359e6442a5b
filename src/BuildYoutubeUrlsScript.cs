/*
 * Serializes the inspector-edited YoutubeUrlAddresses object to youtubeUrls.json in the Resources
 * JSON Social folder, beside ravens.json.
 */
using UnityEngine;
using System.IO;

public class BuildYoutubeUrlsScript : MonoBehaviour
{
	public YoutubeUrlAddresses myUrls = new YoutubeUrlAddresses ();

	
	public void BuildUrls ()
	{
		string json = JsonUtility.ToJson (myUrls);
	    
		string path = 	Application.dataPath + "/Resources/JSON/Social/";
		string fileName = "youtubeUrls";
	
		File.WriteAllText (path + fileName + ".json", json);
				
	
	}

}
