/*
 * Shows an error-style message panel with the error sound; a null or empty title falls back to the
 * "OUPS..." heading.
 */
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class MessageNotification : Notification {
    public override void Init()
    {
        base.Init();
    }

    public void ShowNotification(string message, string title = "")
    {
        messageText.text = message;
        titleText.text = !string.IsNullOrEmpty(title) ? title : "OUPS...";
        SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.ErrorMessage);
        Show();
    }
}
