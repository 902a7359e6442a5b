/*
 * Base for the serializable notification panels that controllers hold as fields. Show and Close
 * switch the panel object's active state, and Init attaches Close and an exit sound to the
 * optional close button.
 */
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class Notification {
    [SerializeField]
    public GameObject notificationPrefab;
    [SerializeField]
    protected Button closeButton;
    [SerializeField]
    protected Text titleText;
    [SerializeField]
    protected Text messageText;

    public virtual void Init()
    {
        if (closeButton != null)
        {
            // Each Init call adds another pair of listeners, so Init must run only once per panel.
            closeButton.onClick.AddListener(Close);
            closeButton.onClick.AddListener(delegate { SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.ButtonExit); });
        }
    }

    protected void Show()
    {
        notificationPrefab.SetActive(true);
    }
    protected virtual void Close()
    {
        notificationPrefab.SetActive(false);
    }

}
