/*
 * Runs the login screen. Each enable clears both credential fields, caches the background Animator
 * and starts a version check. The check hides the loading indicator when there is no internet.
 * Otherwise it runs Net's GetVersion coroutine, waits for Net's IsCompleted flag and compares the
 * app version with the server's. When the server is up and the app is not older, Autologin runs;
 * it waits out the background's "parallax" state, plays the intro animation and then hides the
 * loading indicator. The buttons hand their work to GUIManager.StartWindowViewController.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Globalization;

public class LogIn : GenericViews
{
    #region Public Variables

    public Button loginWithFaceBookButton;
    public Button loginWithMailButton;
    public Button signupButton;
    public Button resetPasswordButton;
    public Button offlineButton;
    public Button FirstLogInWithMailButton;
    public InputField usernameInputField;
    public InputField passwordInputField;
	public Animation Anim;
    #endregion

    #region Private Variables
    /// <summary>
    /// Animator of the first child of the object tagged "background"; set in OnEnable and read by
    /// IntroAnimation.
    /// </summary>
    private Animator anim;

    #endregion

    public override void Open()
    {
        base.Open();
    }

    protected override void OnEnable()
    {
        usernameInputField.text = string.Empty;
        passwordInputField.text = string.Empty;

        // Requires an active object tagged "background" with at least one child; otherwise this
        // line throws before the version check starts.
        Transform background = GameObject.FindGameObjectWithTag("background").transform.GetChild(0);
        anim = background.gameObject.GetComponent<Animator>();


        StartCoroutine(GetVersion());
        base.OnEnable();
    }

    private IEnumerator GetVersion()
    {
        // Offline, the loading indicator is hidden and neither the version check nor Autologin
        // happens.
        if (!Net.Net.Instance.HasInternet)
        {
            LoadingController.Instance.IsLoading(false, true);
            yield break;
        }
        LoadingController.Instance.IsLoading(true, true);
        // Net's GetVersion runs as a coroutine on this object, and completion is detected only
        // through the IsCompleted flag polled by WaitUntil.
        StartCoroutine(Net.Net.Instance.GetVersion());
        yield return new WaitUntil(() =>
        {
            return Net.Net.Instance.IsCompleted;
        });
        SetOnlineButton();
    }

    private void SetOnlineButton()
    {
        // Both versions must parse as one invariant-culture number. For example, app "1.2" and
        // server "1.3" give 1.2 < 1.3, so the AppVersion message is shown. Both values are parsed
        // before IsServerUp is read, so a value such as "1.2.3" throws FormatException even when
        // the server is down.
        double ver = double.Parse(Application.version, CultureInfo.InvariantCulture);
        double ver_server = double.Parse(Net.Net.Instance.versionApp, CultureInfo.InvariantCulture);
        // There are three outcomes: server down gives the maintenance message, an older app gives
        // the version message, and anything else runs Autologin.
        if (Net.Net.Instance.IsServerUp)
        {
            if (ver < ver_server)
            {
                NotificationController.Instance.MessageNotification(
               Messages.errorMessages[EnumType.ErrorMessages.AppVersion], string.Empty);
            }
            else
            {
                Autologin();
            }
        }
        else
        {
            NotificationController.Instance.MessageNotification(
               Messages.errorMessages[EnumType.ErrorMessages.ServerMaintenance], string.Empty);
        }
    }

    protected override void Awake()
    {
        // Each button gets its action listener before its sound listener, and UnityEvent invokes
        // them in that order. Awake runs once, so the listeners are not duplicated.
        loginWithFaceBookButton.onClick.AddListener(() =>
        {
            OnLoginWithFacebookButtonPressed();
        });
        loginWithMailButton.onClick.AddListener(() =>
        {
            OnLoginButtonPressed();
        });
        signupButton.onClick.AddListener(() =>
        {
            OnSignupButtonPressed();
        });
        resetPasswordButton.onClick.AddListener(() =>
        {
            OnResetButtonPressed();
        });

        loginWithFaceBookButton.onClick.AddListener(() =>
        {
            SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.ButtonExit);
        });
        loginWithMailButton.onClick.AddListener(() =>
        {
            SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.ButtonExit);
        });
        signupButton.onClick.AddListener(() =>
        {
            SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);
        });
        resetPasswordButton.onClick.AddListener(() =>
        {
            SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);
        });

        base.Awake();
    }

    private bool ValidInputLogin()
    {
        // Only null or empty text fails this check, so a field holding just spaces counts as
        // filled.
        return (!string.IsNullOrEmpty(usernameInputField.text) &&
            !string.IsNullOrEmpty(passwordInputField.text));
    }

    private void OnLoginWithFacebookButtonPressed()
    {



        GUIManager.StartWindowViewController.LoginFBButton();


    }

    private void PlayLogInAnimation()
    {

        if (!Net.Net.Instance.HasInternet)
        {
            string message = Messages.errorMessages[EnumType.ErrorMessages.NotInternet];

            NotificationController.Instance.MessageNotification(message, string.Empty);


            return;
        }
    }

    private void OnLoginButtonPressed()
    {
        // The validation result is passed along with the raw texts, so whether to send the login
        // is decided by LoginButton.
        GUIManager.StartWindowViewController.LoginButton(ValidInputLogin(),
            usernameInputField.text, passwordInputField.text);
    }

    private void OnSignupButtonPressed()
    {
        GUIManager.StartWindowViewController.Open((int)StartViewsEnum.RegistrationPanelView);
    }

    private void OnResetButtonPressed()
    {
        GUIManager.StartWindowViewController.Open((int)StartViewsEnum.ResetPasswordView);
    }

    protected override void Autologin()
    {
        base.Autologin();
        // The intro coroutine starts only after base.Autologin has returned.
        StartCoroutine(IntroAnimation());
    }

    private IEnumerator IntroAnimation()
    {
        // The script waits and plays LogInViewAnimation only when base layer 0 is in "parallax" at
        // this moment. Otherwise it goes straight to waiting on Net.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("parallax"))
        {
            while (anim.GetCurrentAnimatorStateInfo(0).IsName("parallax"))
            {
                // Polls the Animator every 0.1 seconds until it leaves the "parallax" state.
                yield return new WaitForSeconds(0.1f);
            }
			Anim.Play("LogInViewAnimation");
        }

        // The loading indicator that GetVersion turned on is hidden here, once Net reports
        // IsCompleted.
        yield return new WaitUntil(() =>
        {
            
            return Net.Net.Instance.IsCompleted;
        });
        LoadingController.Instance.IsLoading(false, true);

    }
}
