/*
 * Holds one URL per campaign level, indexed by the CampaignLevel value.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class YoutubeUrlAddresses
{
	public string[] Urls;

	public YoutubeUrlAddresses()
	{}

	public string GetYoutubeUrl(CampaignLevel currentLevel)
	{
		return this.Urls [(int)currentLevel];
	}
}
