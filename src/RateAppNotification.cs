/*
 * Shows a rate-the-app prompt. Confirm opens the platform's store page and close dismisses it;
 * both set RateApp in the user's game data and save, so either answer is recorded.
 */
using UnityEngine;
using UnityEngine.UI;
using Net;
[System.Serializable]
public class RateAppNotification : Notification {
    [SerializeField]
    protected Button confirmButton;
    private const string rateAndroid = "market://details?id=com.example.game";
    private const string rateIOS = "itms-apps://itunes.apple.com/app/idYOUR_IOS_APP_ID";

	/// <summary>
	/// The base Init is not called, so the close button gets CloseRateApp instead of a plain Close,
	/// with no exit sound.
	/// </summary>
	public override void Init ()
    {
        closeButton.onClick.AddListener(CloseRateApp);
        confirmButton.onClick.AddListener(OpenLinkApp);
        confirmButton.onClick.AddListener(delegate { SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.ButtonExit); });
    }

    public void ShowNotification()
    {
        Show();
    }

    protected void OpenLinkApp()
    {
        // iPhone players get the App Store link; every other platform gets the Android market
        // link.
        Application.OpenURL(Application.platform == RuntimePlatform.IPhonePlayer ? rateIOS : rateAndroid);
        CloseRateApp();
    }

    protected void CloseRateApp()
    {
        GameManager.Instance.UserGame.RateApp = true;
        GameManager.Instance.UserGame.Save();
        Close();
    }
}
