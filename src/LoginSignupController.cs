/*
 * Drives the login and sign-up screens. One panel from the panels array is active at a time,
 * chosen by the LoginSignUp enum: the choice panel when online, the offline panel otherwise.
 * Button handlers validate the inputs, check the connection, show the loading view and hand the
 * request to the network helper or the Facebook controller. Results arrive through the network
 * helper's state, which MainThreads polls, not through return values here. A stored username and
 * session token trigger an automatic login at start, and OpenMainMenu ends the flow by destroying
 * the login object.
 */
using System;
using System.Collections.Generic;
using Net;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class LoginSignupController : Singleton<LoginSignupController>
{
    public GameObject LoginSignUpObject;

    /// <summary>
    /// Order must follow the LoginSignUp enum, since Awake, ChangeViewPanel and OnApplicationPause
    /// index it by the enum's numeric value; Login, for example, is index 2.
    /// </summary>
    public GameObject[] panels;

    public InputField usernameInputLogin,
        passwordInputLogin,
        usernameInput,
        passwordInput,
        emailInput,
        confirmPasswordInput;
    public Dropdown monthDropDown,
        dayDropDown,
        yearDropDown;

    public Toggle checkBoxTerms;

    public GameObject LoadingPanel;

    /// <summary>
    /// The only active panel; every switch deactivates it before activating the next one.
    /// </summary>
    private GameObject currentPanel;

    private void Awake()
    {
        currentPanel = Singleton<Net.Net>.Instance.HasInternet ? panels[(int)LoginSignUp.LoginSignUpChoice] : panels[(int)LoginSignUp.Offline];
        currentPanel.SetActive(true);
    }

    private void Start()
    {
        var username = GetUsername();
        var sessionToken = GetSessionToken();
        // Automatic login needs both stored values and a connection. The password is passed as
        // null, and the result comes back through the network helper's state.
        if (!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(sessionToken) && Net.Net.Instance.HasInternet)
        {

            usernameInputLogin.text = username;
            LoadingController.Instance.IsLoading(createLoading: true, activate: true);
            Net.Net.Instance.LogIn(username, null);

        }
        // The date dropdowns are filled on every start, whether or not the automatic login ran.
        AddDays();
        AddMonth();
        AddYears();
    }

    #region ChangeViewPanel

    /// <summary>
    /// Takes an int so UI buttons can call it. An index outside the panels array throws after the
    /// old panel has already been hidden.
    /// </summary>
    public void ChangeViewPanel(int enumPanel)
    {
        currentPanel.SetActive(false);
        currentPanel = panels[enumPanel];
        currentPanel.SetActive(true);
    }

    #endregion ChangeViewPanel

    public enum LoginSignUp
    {
        Offline,
        LoginSignUpChoice,
        Login,
        SignUpRegistration,
        Registration

    }

    #region Login

    public void LoginButton()
    {
        // Empty fields are reported before the connection is checked, and either failure returns
        // before the loading view appears.
        if (!ValidInputLogin())
        {
            NotificationController.Instance.MessageNotification(Messages.errorMessages[EnumType.ErrorMessages.NotUsernameAndPassword], "");
            return;
        }
        if (!Net.Net.Instance.HasInternet)
        {
            NotificationController.Instance.MessageNotification(Messages.errorMessages[EnumType.ErrorMessages.NotInternet], "");
            return;
        }
        LoadingController.Instance.IsLoading(createLoading: true, activate: true);
        Net.Net.Instance.LogIn(usernameInputLogin.text, passwordInputLogin.text);
    }

    public void LoginFBButton()
    {
        if (!Net.Net.Instance.HasInternet)
        {
            NotificationController.Instance.MessageNotification(Messages.errorMessages[EnumType.ErrorMessages.NotInternet], "");
            return;
        }
        LoadingController.Instance.IsLoading(createLoading: true, activate: true);
        // SignUpFBButton calls the same Facebook login, so the two buttons behave alike.
        FacebookController.Instance.FBLogin();
    }

    #endregion Login

    #region SignUp

    public void SignUpButton()
    {
        if (!Net.Net.Instance.HasInternet)
        {
            NotificationController.Instance.MessageNotification(Messages.errorMessages[EnumType.ErrorMessages.NotInternet], "");
            return;
        }
        if (!ValidInputRegister())
        {
            // ValidInputRegister has already shown the message for the first field that failed.
            return;
        }
        // The account's initial progress and highscore are the text of two bundled JSON assets,
        // and all values go to the network helper as string pairs.
        var dataUser = Resources.Load<TextAsset>("JSONS/UserJSON");
        var dataHighscore = Resources.Load<TextAsset>("JSONS/UserHighscoreJSON");
        var user = new Dictionary<string, string>() {
            {"username",usernameInput.text},
            {"password",passwordInput.text},
            {"email",emailInput.text},
            {"progress",dataUser.text},
            {"highscore",dataHighscore.text}};
        LoadingController.Instance.IsLoading(createLoading: true, activate: true);
        Net.Net.Instance.SignUp(user);
    }

    public void SignUpFBButton()
    {
        if (!Net.Net.Instance.HasInternet)
        {
            NotificationController.Instance.MessageNotification(Messages.errorMessages[EnumType.ErrorMessages.NotInternet], "");
            return;
        }
        LoadingController.Instance.IsLoading(createLoading: true, activate: true);
        FacebookController.Instance.FBLogin();
    }

    #endregion SignUp

    #region OfflineMode

    public void PlayOffline()
    {
        // Offline play leaves through the same exit as a successful login.
        OpenMainMenu();
    }
    #endregion OfflineMode

    public void OpenMainMenu()
    {
        LoadingController.Instance.IsLoading(false, true);
        // Hides the loading view and removes the login object from the scene.
        Destroy(LoginSignUpObject);
    }

    public void Loading(bool status)
    {
        LoadingPanel.SetActive(status);
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // Acts only while the offline panel is shown. The pause flag is not checked, so both
        // pausing and resuming with a connection switch to the choice panel.
        if (currentPanel != panels[(int)LoginSignUp.Offline])
        {
            return;
        }
        if (Singleton<Net.Net>.Instance.HasInternet)
        {
            currentPanel.SetActive(false);
            currentPanel = panels[(int)LoginSignUp.LoginSignUpChoice];
            currentPanel.SetActive(true);
        }
    }

    private bool ValidInputLogin()
    {
        return !string.IsNullOrEmpty(usernameInputLogin.text) && !string.IsNullOrEmpty(passwordInputLogin.text);
    }
    #region Registration

    private bool ValidInputRegister()
    {
        // Checks run in the order username, password, email, password match; the first failure
        // shows its message and stops, so only one error appears at a time.
        if (string.IsNullOrEmpty(usernameInput.text))
        {
            NotificationController.Instance.MessageNotification(Messages.errorMessages[EnumType.ErrorMessages.NotUsername], "");

            return false;
        }
        if (string.IsNullOrEmpty(passwordInput.text))
        {
            NotificationController.Instance.MessageNotification(Messages.errorMessages[EnumType.ErrorMessages.NotPassword], "");

            return false;
        }
        if (string.IsNullOrEmpty(emailInput.text) || !IsValidEmail(emailInput.text))
        {
            NotificationController.Instance.MessageNotification(Messages.errorMessages[EnumType.ErrorMessages.NotEmailValid], "");

            return false;
        }
        // Equals compares ordinally and case-sensitively, so the confirmation must match exactly.
        if (!passwordInput.text.Equals(confirmPasswordInput.text))
        {
            NotificationController.Instance.MessageNotification(Messages.errorMessages[EnumType.ErrorMessages.NotPasswordEquals], "");
            return false;
        }

        return true;
    }

    private void AddMonth()
    {
        monthDropDown.ClearOptions();
        var maxMonth = 12;

        var temp = new List<string>();
        for (int i = 1; i <= maxMonth; i++)
        {
            temp.Add(i.ToString());
        }
        monthDropDown.AddOptions(temp);
    }

    private void AddDays()
    {
        dayDropDown.ClearOptions();
        var maxDays = 31;

        var temp = new List<string>();
        for (int i = 1; i <= maxDays; i++)
        {
            temp.Add(i.ToString());
        }
        dayDropDown.AddOptions(temp);
    }

    private void AddYears()
    {
        yearDropDown.ClearOptions();
        var minYear = 1900;
        // The upper bound follows the device clock, so the list gains one entry each new year.
        var maxYear = DateTime.Now.Year;
        var defaultYear = 1994;

        var temp = new List<string>();
        for (int i = minYear; i <= maxYear; i++)
        {
            temp.Add(i.ToString());
        }
        yearDropDown.AddOptions(temp);
        // Options start with 1900 at index 0, so index 1994 − 1900 = 94 preselects 1994.
        yearDropDown.value = defaultYear - minYear;
    }

    private static bool IsValidEmail(string InputEmail)
    {
        try
        {
            return Regex.IsMatch(InputEmail,
                @"^([0-9a-zA-Z]([-.\w\+]*[0-9a-zA-Z\+])*@([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,9})$");
        }
        catch (Exception)
        {
            return false;
        }
    }

    #endregion
    private string GetUsername()
    {
        // PlayerPrefs returns an empty string for a missing key, which Start treats as no stored
        // login.
        return PlayerPrefs.GetString("username");
    }

    private string GetSessionToken()
    {
        return PlayerPrefs.GetString("sessionToken");
    }
}
