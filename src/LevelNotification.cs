/*
 * Shows a campaign level's description at most once per level and pauses the game while the panel
 * is open. Closing the panel, or finding the level already seen, sets normal speed.
 */
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class LevelNotification : Notification {

    int levelNotificationCounter;
    /// <summary>
    /// One flag per CampaignLevel name, indexed by the current level's integer value, so those
    /// values must run from zero with no gaps.
    /// </summary>
    public bool[] levelDescriptionSeen = new bool[System.Enum.GetNames(typeof(CampaignLevel)).Length];
    
    public override void Init()
    {
        base.Init();
    }

    public void ShowNotification(string title, string message)
    {
        // Already seen: the panel is skipped and only normal speed is applied.
        if (levelDescriptionSeen[(int)GameManager.Instance.currentCampaignLevel])
        {
            GameSpeeds.Instance.SetGameTimescale(Speeds.Normal, false, true);
            return;
        }

	GameSpeeds.Instance.SetGameTimescale(Speeds.Paused, true, false);
        titleText.text = title;
        messageText.text = message;
        Show();
        levelDescriptionSeen[(int)GameManager.Instance.currentCampaignLevel] = true;
    }

    protected override void Close()
    {
        base.Close();
        GameSpeeds.Instance.SetGameTimescale(Speeds.Normal, false, true);
    }
}
