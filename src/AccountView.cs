/*
 * Runs the account screen, which shows one of three panels: an online panel with rename, logout
 * and Facebook link, an offline panel with a login button, or a rename panel. ActivateGoOnline
 * picks the panel from the logged-in flag and the internet state each time the view opens or the
 * back button is pressed. A rename is checked locally first, then against a Parse cloud function,
 * and a coroutine waits for that task before the username is saved. Facebook linking runs
 * LinkFacebook, AuthCallbackLink, DealWithLinkResult and FBLink in turn, passing the token and id
 * through fields. If a duplicate Facebook account exists, its progress is merged before the link.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Facebook.Unity;
using Parse;
using UnityEngine;
using UnityEngine.UI;

public class AccountView : GenericViews
{
    [Header ("Online Mode")]
    public Text syncFBText;

    public Text logOutText;
    public Toggle logoutToggle;
    public Toggle confirmLogOutToggle;
    public Button renameButton;
    public Button syncFBButton;
    public Image checkLinkedFB;

    [Header("Offline Mode")]
    public Button backButton;

    public Button loginButton;

    [Header("Rename Panel")]
    public Button confirmRenameButton;

    public Text messageText;
    public InputField renameInputField;

    [Header("Panels")]
    public GameObject onlineMode;

    public GameObject offlineMode;
    public GameObject renamePanel;

    private Animator anim;
    /// <summary>
    /// Tag of the background object whose child Animator gets its parallax state restored when the
    /// view closes.
    /// </summary>
    private string BackgroundTagAnimation = "background";
    private string LogInViewAnimation = "LogInViewAnimation";
    private string fb_Token;
    private string fb_Id;
    /// <summary>
    /// Only the public profile read permission is requested, and the Graph query asks for nothing
    /// but the id field.
    /// </summary>
    private List<string> perms = new List<string>() { "public_profile" };
    private string queryFB = "me/?fields=id";

    public override void Open()
    {
        // Panel state is rebuilt after base.Open, so it reflects login and connectivity at the
        // moment the view opens.
        base.Open();
        ActivateGoOnline();
        GUIManager.MainMenuWindowViewController.PlayLoreMenuDropDownAnimation();
    }

    protected override void Awake()
    {
        anim = GameObject.FindGameObjectWithTag(BackgroundTagAnimation).GetComponentInChildren<Animator>();
        // OnConfirm(true) calls OnLogOut directly when there is internet, so the login button
        // clears the stored session and routes to the login view.
        loginButton.onClick.AddListener(() => OnConfirm(true));
        // Any change of this toggle, on or off, only reveals the confirm toggle; the change on the
        // confirm toggle is what performs the logout.
        logoutToggle.onValueChanged.AddListener(arg0 => OnConfirm(false));
        confirmLogOutToggle.onValueChanged.AddListener(arg0 => OnLogOut());
        renameButton.onClick.AddListener(() => OpenRenamePanel());
        confirmRenameButton.onClick.AddListener(() => StartCoroutine(ChangeAccountName()));
        logoutToggle.onValueChanged.AddListener(lis => Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons));
        confirmLogOutToggle.onValueChanged.AddListener(lis => Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons));
        closeButton.onClick.AddListener(() => Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.ButtonExit));
        base.Awake();
    }

    protected void OpenRenamePanel()
    {
        viewTextName.text = "RENAME ACCOUNT";
        messageText.text = string.Empty;
        // The field is prefilled, so confirming without editing submits "New Username", and the
        // regex rejects it because of the space.
        renameInputField.text = "New Username";
        backButton.gameObject.SetActive(true);
        onlineMode.SetActive(false);
        renamePanel.SetActive(true);
    }

    protected IEnumerator ChangeAccountName()
    {
        var newName = renameInputField.text;
        if (string.IsNullOrEmpty(newName))
        {
            messageText.text = "You need to introduce a name!";
            yield break;
        }
        // Accepts one or more ASCII letters, digits or underscores; for example, "Ann_2" passes,
        // while "Ann 2" and "Zoë" fail.
        if (!Regex.IsMatch(newName, @"^[a-zA-Z0-9_]+$"))
        {
            messageText.text = "Please use only letters and numbers ";
            yield break;
        }
        if (!Singleton<Net.Net>.Instance.HasInternet)
        {
            messageText.text = "Not internet connection!";
            yield break;
        }

        // An exact, case-sensitive match with the current name stops the rename before any network
        // call.
        if (newName == Singleton<GameManager>.Instance.UserGame.Username)
        {
            messageText.text = "You already have this name!";
            yield break;
        }

        Singleton<LoadingController>.Instance.IsLoading(true);

        // Stays false if the cloud call faults, so a failed check reports the name as already
        // taken.
        var isUsernameUnique = false;
        var usernameDict = new Dictionary<string, object> { { "usernameNew", newName } };
        int? number = null;
        // The cloud result is read as a count of accounts already using the name. "0" means unique
        // and "2" means taken. If the text is not an integer, TryParse sets amount to 0, which
        // also counts as unique. Only a negative number reaches the else branch, which also treats
        // the name as unique.
        var task = ParseCloud.CallFunctionAsync<object>("checkIsUsernameUnique", usernameDict).ContinueWith(t =>
        {
            if (t.IsFaulted || t.IsCanceled)
            {
                foreach (var e in t.Exception.InnerExceptions)
                {
                }
                Singleton<LoadingController>.Instance.IsLoading(false);
            }
            else
            {
                var amount = -1;

                Int32.TryParse(t.Result.ToString(), out amount);

                if (amount >= 0)
                {
                    number = amount;
                    isUsernameUnique = number == 0;
                }
                else
                {
                    isUsernameUnique = true;
                }
            }
        });
        // WaitUntil polls once per frame; the flags set in the continuation are read only after
        // the task completes.
        yield return new WaitUntil(() => task.IsCompleted);

        Singleton<LoadingController>.Instance.IsLoading(false);

        if (!isUsernameUnique)
        {
            messageText.text = "That username already exists!";
            yield break;
        }
        else
        {
            messageText.text = "Username changed!";
        }

        // The local name changes only after the uniqueness check passes, and it is then saved.
        Singleton<GameManager>.Instance.UserGame.Username = newName;
        Singleton<GameManager>.Instance.UserGame.Save();
        Singleton<GameManager>.Instance.UserGame.RefreshValues();
    }

    protected void OnConfirm(bool goOnline)
    {
        // Only the online path needs a connection; the logout path (false) goes ahead offline.
        if (goOnline && !Singleton<Net.Net>.Instance.HasInternet)
        {
            Singleton<NotificationController>.Instance.MessageNotification(Messages.errorMessages[EnumType.ErrorMessages.NotInternet], "No Internet");
            return;
        }
        if (!goOnline)
        {
            confirmLogOutToggle.gameObject.SetActive(true);
            logOutText.text = "Confirm?";
        }
        else
        {
            OnLogOut();
        }
    }

    protected override void OnEnable()
    {
        // These listeners are added on every enable and removed by RemoveAllListeners in
        // OnDisable, so they don't pile up across opens.
        closeButton.onClick.AddListener(ToClosePressed);
        backButton.onClick.AddListener(() => ActivateGoOnline());

        closeButton.onClick.AddListener(() => Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.ButtonExit));
        backButton.onClick.AddListener(() => Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons));
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        closeButton.onClick.RemoveAllListeners();
        backButton.onClick.RemoveAllListeners();
        if (backButton != null)
        {
            backButton.gameObject.SetActive(false);
        }
        base.OnDisable();
    }

    private void ToClosePressed()
    {
        standardViewPrefab.SetActive(false);
        GUIManager.MainMenuWindowViewController.Open((int) MainMenuScreenIndex.MainMenuView);
        // The parallax animation is replayed only when base layer 0 of the background Animator is
        // currently in the "parallax" state.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("parallax"))
        {
            anim.Play("ParallaxBackground");
        }
    }

    private void ActivateGoOnline()
    {
        // Both conditions are needed; for example, a logged-in user without internet gets the
        // "OFFLINE" title and the offline panel.
        var goOnline = Singleton<GameManager>.Instance.LoggedIn && Singleton<Net.Net>.Instance.HasInternet;

        viewTextName.text = goOnline ? Singleton<GameManager>.Instance.UserGame.Username : "OFFLINE";
        offlineMode.SetActive(!goOnline);
        onlineMode.SetActive(goOnline);
        renamePanel.SetActive(false);
        backButton.gameObject.SetActive(false);

        if (goOnline)
        {
            logoutToggle.gameObject.SetActive(true);
            logOutText.text = "Logout";
        }
        // The confirm toggle is hidden every time, so logout always starts again from the first
        // step.
        confirmLogOutToggle.gameObject.SetActive(false);

        ChangeFBLinkStatus();
    }

    private void OnLogOut()
    {
        Singleton<Net.Net>.Instance.DeleteUserCredentials();

        //Clean Leaderboards
        var leaderboards = GUIManager.Instance.GetComponentInChildren<LeaderboardsView>(true).transform;
        // The leaderboard children are hidden before the object is briefly activated for
        // UserLogoutCleanUp, so they don't appear. The object is then deactivated again and its
        // children are re-enabled.
        for (int i = 0; i < leaderboards.childCount; i++)
        {
            leaderboards.GetChild(i).gameObject.SetActive(false);
        }
        leaderboards.gameObject.SetActive(true);
        Singleton<LeaderboardsView>.Instance.UserLogoutCleanUp();
        leaderboards.gameObject.SetActive(false);

        for (int i = 0; i < leaderboards.childCount; i++)
        {
            leaderboards.GetChild(i).gameObject.SetActive(true);
        }

        Singleton<GameManager>.Instance.LogOutUser();
        // The Parse logout task is started but not waited on.
        ParseUser.LogOutAsync();

        // After logout, a device without internet goes to offline mode; otherwise the login view
        // opens and plays its animation.
        if (!Singleton<Net.Net>.Instance.HasInternet)
        {
            GUIManager.Instance.GoToOfflineMode(true);
        }
        else
        {
            GUIManager.StartWindowViewController.Open((int)StartViewsEnum.LogInView);
            GUIManager.StartWindowViewController.Anim.Play(LogInViewAnimation);
        }
    }

    public void LinkFacebook()
    {
        FB.LogInWithReadPermissions(permissions: perms, callback: AuthCallbackLink);
    }

    private void AuthCallbackLink(ILoginResult result)
    {
        // If the Facebook login did not succeed, nothing further happens and no loading overlay is
        // shown.
        if (FB.IsLoggedIn)
        {
            fb_Token = result.AccessToken.TokenString;

            FB.API(queryFB, HttpMethod.GET, DealWithLinkResult);
            // The loading screen turned on here is turned off at the end of FBLink, or by the
            // message when the profile request fails.
            Singleton<LoadingController>.Instance.IsLoading(true);
        }
    }

    private void DealWithLinkResult(IResult result)
    {
        if (!string.IsNullOrEmpty(result.Error))
        {
            // Logging out of Facebook on error lets ChangeFBLinkStatus offer the link again.
            FB.LogOut();
            Singleton<NotificationController>.Instance.MessageNotification("Please try again!");
            return;
        }
        var idText = SimpleJSON.JSON.Parse(result.RawResult);
        // Only the "id" field of the raw JSON reply is read; FBLink uses it together with
        // fb_Token.
        fb_Id = idText["id"].Value;

        // The coroutine runs on GUIManager.Instance rather than this view, so it keeps running if
        // this view's object is deactivated.
        GUIManager.Instance.StartCoroutine(FBLink());
    }

    private IEnumerator FBLink()
    {
        var currentUser = ParseUser.CurrentUser;

        ParseUser facebookUser = new ParseUser();
        bool duplicateUserFound = false;
        bool duplicateVerificationSuccessful = false;

        var listToSend = new Dictionary<string, object>();
        // Auth data for the cloud call; the expiry date is computed from the local clock.
        var permissions = new Dictionary<string, object> {
                { "id", fb_Id},
                { "access_token", fb_Token},
                { "expiration_date", DateTime.Now.AddDays(356)}
            };
        listToSend.Add("facebookId", fb_Id);
        listToSend.Add("permissions", permissions);

        // The cloud function returns any Parse user already tied to this Facebook id, or null. If
        // the call faults, neither flag is set, so linking is skipped and only the loading overlay
        // is cleared.
        var task = ParseCloud.CallFunctionAsync<ParseUser>("getFbDuplicateUser", listToSend)
        .ContinueWith(t =>
        {
            if (t.IsFaulted || t.IsCanceled)
            {
            }
            else
            {
                if (t.Result != null)
                {
                    duplicateUserFound = true;
                    facebookUser = t.Result;
                }
                else
                {
                    duplicateVerificationSuccessful = true;
                }
            }
        });
        yield return new WaitUntil(() => task.IsCompleted);

        if (duplicateUserFound)
        {
            // The duplicate's stored usergame is decrypted and parsed, its invitedIDs string is
            // appended to the current user's, and CompareUsers merges the two progress records
            // into the current UserGame by reference.
            var facebookDecrypted = SecurityNew.DecryptText(facebookUser.Get<string>("usergame"));
            var facebookUsergame = JsonUtility.FromJson<UserGame>(facebookDecrypted);
            currentUser["invitedIDs"] = currentUser.Get<string>("invitedIDs") + facebookUser.Get<string>("invitedIDs");

            CompareUsersProgress.CompareUsers(ref Singleton<GameManager>.Instance.UserGame, facebookUsergame);

            // Linking goes ahead after a duplicate only if this deletion call succeeds.
            task = ParseCloud.CallFunctionAsync<System.Object>("deleteFbDuplicate", listToSend)
            .ContinueWith(t =>
            {
                if (t.IsFaulted || t.IsCanceled)
                {
                }
                else
                {
                    duplicateVerificationSuccessful = true;
                }
            });
            yield return new WaitUntil(() => task.IsCompleted);
        }

        // Linking needs an unlinked current user and either no duplicate or a deleted one.
        if (!ParseFacebookUtils.IsLinked(currentUser) && duplicateVerificationSuccessful)
        {
            task = ParseFacebookUtils.LinkAsync(currentUser, fb_Id, fb_Token, DateTime.Now.AddDays(356));
            yield return new WaitUntil(() => task.IsCompleted);

            // The save runs whether the link succeeded or failed, so progress merged from a
            // duplicate is kept either way.
            Singleton<GameManager>.Instance.UserGame.Save();
            if (task.IsFaulted || task.IsCanceled)
            {
                // Logged out of Facebook again, so the view offers the link once more.
                FB.LogOut();
                Singleton<NotificationController>.Instance.MessageNotification("Please try again!");
            }
            ChangeFBLinkStatus();
            Singleton<LoadingController>.Instance.IsLoading(false);
            yield break;
        }
        else
        {
            Singleton<LoadingController>.Instance.IsLoading(false);
        }
        yield return null;
    }

    public void ChangeFBLinkStatus()
    {
        // The button is enabled only when there is internet, the Parse user is unlinked and
        // Facebook is logged out. For example, an offline, unlinked user still sees "Linked" with
        // the check image.
        var showButton = (Singleton<Net.Net>.Instance.HasInternet && !ParseFacebookUtils.IsLinked(ParseUser.CurrentUser) && !FB.IsLoggedIn);
        syncFBButton.interactable = showButton;
        checkLinkedFB.enabled = !showButton;
        if (!showButton)
        {
            syncFBText.text = "Linked";
        }
        else
        {
            syncFBText.text = "Link with Facebook";
        }
    }
}
