/*
 * Shows the privacy policy panel and rebinds its accept and refuse buttons on every show, so each
 * show carries its own accept action. Accepting runs that action, or records acceptance through
 * the network layer when there is none. Refusing deletes the saved credentials, then goes to
 * offline mode or the login view depending on connectivity.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class PolicyNotification : Notification
{
    [SerializeField]
    protected Button confirmButton;

    public override void Init()
    {
        base.Init();
    }

    public void ShowPolicyNotification(System.Action action = null)
    {
        // Clearing first stops listeners from stacking across shows. It also removes the close
        // listeners added by the base Init, so closing goes only through Refuse.
        confirmButton.onClick.RemoveAllListeners();
        closeButton.onClick.RemoveAllListeners();

        confirmButton.onClick.AddListener(() => Accept(action));
        closeButton.onClick.AddListener(() => Refuse());
        notificationPrefab.SetActive(true);
        SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.ErrorMessage);
        Show();
    }
    protected void Accept(System.Action action = null)
    {
        // A sign-up action records the acceptance itself once the account exists.
        if (action != null)
            action();
        notificationPrefab.SetActive(false);
        if (action == null)
            Net.Net.Instance.AcceptedPrivacyPolicyAgreement();
    }

    protected void Refuse()
    {
        Net.Net.Instance.DeleteUserCredentials();
        notificationPrefab.SetActive(false);
        if (!Net.Net.Instance.HasInternet)
            GUIManager.Instance.GoToOfflineMode(true);
        else
        {
            GUIManager.StartWindowViewController.Open((int)StartViewsEnum.LogInView);
            GUIManager.StartWindowViewController.Anim.Play("LogInViewAnimation");
        }
    }
    public enum PolicyCloseAction
    {
        SignUp,
        Login
    }
}
