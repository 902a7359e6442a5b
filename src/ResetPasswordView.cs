/*
 * Password-reset form. Each Open clears the email field. Reset refuses an empty email with a
 * message; otherwise it shows the loading indicator and asks Net to send the reset. The login
 * button returns to LogInView. Each button plays its sound after its action.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ResetPasswordView : GenericViews
{
    #region Public Variables

    public Button resetMyPasswordButton;

    public Button loginButton;

    public InputField emailInputField;



    #endregion

    public override void Open()
    {
        // Cleared before base.Open so no earlier address is shown.
        emailInputField.text = string.Empty;
        base.Open();
    }

    protected override void Awake()
    {
        resetMyPasswordButton.onClick.AddListener(() => { OnResetButtonPressed(); });
        loginButton.onClick.AddListener(() => { OnLoginButtonPressed(); });

        resetMyPasswordButton.onClick.AddListener(() => { SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons); });
        loginButton.onClick.AddListener(() => { SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons); });

        base.Awake();
    }

    private void OnResetButtonPressed()
    {
        // Only emptiness is checked here; Net.ResetPassword checks the address format.
        if (string.IsNullOrEmpty(emailInputField.text))
        {
            string message = Messages.errorMessages[EnumType.ErrorMessages.NotEmail];

            NotificationController.Instance.MessageNotification(message, string.Empty);
            return;
        }
        // The loading indicator is turned on before the request; it is not hidden in this class.
        LoadingController.Instance.IsLoading(true, true);
        Net.Net.Instance.ResetPassword(emailInputField.text);
    }


    private void OnLoginButtonPressed()
    {
        GUIManager.StartWindowViewController.Open((int)StartViewsEnum.LogInView);
    }
}
