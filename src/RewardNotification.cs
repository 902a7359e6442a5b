/*
 * Shows a reward panel with the given message and title and plays the win sound; unlike the
 * message panel, an empty title is shown as is.
 */
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class RewardNotification : Notification {
    public override void Init()
    {
        base.Init();
    }

    public void ShowRewardNotification(string message, string title)
    {

        notificationPrefab.SetActive(true);
        messageText.text = message;
        titleText.text = title;
        SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.WinGame);
        Show();
    }
}
