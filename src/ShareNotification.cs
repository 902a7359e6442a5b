/*
 * Offers to share an achievement on Facebook; each show rebinds the Facebook button to share the
 * given achievement and play the exit sound.
 */
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class ShareNotification : Notification {
    [SerializeField]
    protected Button facebookButton;
    
    public override void Init()
    {
        base.Init();
    }

    public void ShowShareNotification(Achievement achiev)
    {
        AddListeners(achiev);
        Show();
    }

    private void AddListeners(Achievement achiev)
    {
        // Clearing old listeners first stops an earlier achievement from being shared as well.
        facebookButton.onClick.RemoveAllListeners();
        facebookButton.onClick.AddListener(() => FacebookController.Instance.FBShareAchievement(achiev));
        facebookButton.onClick.AddListener(delegate { SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.ButtonExit); });
    }
}
