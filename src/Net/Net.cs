/*
 * Connects the game to its online back end through a single Unity component. Parse handles
 * accounts, version checks, balancing data and a shared counter, Amazon S3 takes screenshot
 * uploads, and PlayerPrefs keeps saved credentials. Most operations start a Parse task whose
 * continuation writes results into public fields or GameManager and then raises a completion flag.
 * Callers, usually coroutines, poll IsCompleted or a per-category flag and then read State, title
 * and message to decide what to show. Start must run before any request, because it sets up the
 * Parse client and the S3 client.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Amazon;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;
using Facebook.Unity;
using Parse;
using UnityEngine;

namespace Net
{
    /// <summary>
    /// Reached through the Singleton base; it starts coroutines and attaches the AWS SDK to its own
    /// gameObject, so it has to live on a scene object.
    /// </summary>
    public class Net : Singleton<Net>
    {
        #region Variables

        /// <summary>
        /// Created in SetAmazonStorage; PostObject depends on it, so an upload before Start fails
        /// with a null reference.
        /// </summary>
        private AmazonS3Client s3Client;

        /// <summary>
        /// Signal that callers read after an operation: LoginUser once the privacy agreement is
        /// confirmed or sent, OpenMain when game values are loaded, Notification when title and
        /// message should be shown, and None when idle.
        /// </summary>
        public enum States
        {
            LoginUser,
            OpenMain,
            Notification,
            None
        };

        public States State = States.None;
        /// <summary>
        /// Filled by a successful log-in or sign-up and persisted by SaveUserCredentials; the
        /// automatic log-in in LoginOperation reads it back from PlayerPrefs under the same key.
        /// </summary>
        private string sessionToken;
        /// <summary>
        /// Outputs that task continuations fill for the UI: title and message go with State
        /// Notification, and versionApp comes from GetVersion.
        /// </summary>
        public string usernameUser, fbID, fbToken, title, message, versionApp;
        public ParseUser userParse;
        private readonly string baseParseURL = "https://parseapi.back4app.com";

        /// <summary>
        /// Serialized, so the values set on the scene object replace these defaults before SetParse
        /// reads them in Start.
        /// </summary>
        [SerializeField] private string applicationIdParse = "YOUR_PARSE_APPLICATION_ID";
        [SerializeField] private string windowsKeyParse = "YOUR_PARSE_WINDOWS_KEY";

        public readonly string amazonStorageURL = "https://s3.eu-central-1.amazonaws.com/hooman-invaders/screenshots/";
        public readonly string hoomansWebSiteUrl = "https://game-site.example/leaderboard/";
        /// <summary>
        /// Both keys go to the AmazonS3Client constructor in SetAmazonStorage.
        /// </summary>
        private readonly string accessKeyS3 = "YOUR_AWS_ACCESS_KEY";
        private readonly string secretKeyS3 = "YOUR_AWS_SECRET_KEY";

        #endregion

        #region Get

        /// <summary>
        /// Raised when a fetched balancing value is missing or fails to decrypt or parse. Each
        /// fetch clears it when it starts, so it only reflects the fetch that ran last.
        /// </summary>
        public bool IsErrorGettingBalacing { get; private set; }
        public bool IsServerUp { get; private set; }
        /// <summary>
        /// Shared by version, log-in, sign-up, reset, level, upload and privacy calls, because they
        /// all write it. When two of them overlap, the flag cannot tell which one finished.
        /// </summary>
        public bool IsCompleted { get; set; }
        /// <summary>
        /// This flag and the three below are per-category flags that GetOnlineGameValues waits on
        /// one after another.
        /// </summary>
        public bool IsEnemiesCompleted { get; private set; }
        public bool IsTowersCompleted { get; private set; }
        public bool IsSpellsCompleted { get; private set; }
        public bool IsSocialCompleted { get; private set; }
        public bool IsYoutubeUrlsCompleted { get; private set; }
        public bool IsFBLogin { get; private set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Parse is configured first and S3 second; every request method assumes both are ready.
        /// </summary>
        private void Start()
        {
            SetParse();
            SetAmazonStorage();
        }

        private void SetParse()
        {
            var configuration = new ParseClient.Configuration
            {
                ApplicationId = applicationIdParse,
                WindowsKey = windowsKeyParse,
                Server = baseParseURL
            };

            // Sets the global Parse configuration that every ParseQuery, ParseUser and ParseCloud
            // call in this class uses.
            ParseClient.Initialize(configuration);
        }

        private void SetAmazonStorage()
        {
            // Hooks the AWS Unity SDK to this object so the SDK can deliver its callbacks inside
            // Unity.
            UnityInitializer.AttachToGameObject(gameObject);
            s3Client = new AmazonS3Client(accessKeyS3, secretKeyS3, RegionEndpoint.EUCentral1);
            AWSConfigs.HttpClient = AWSConfigs.HttpClientOption.UnityWebRequest;
        }

        #endregion

        /// <summary>
        /// Only checks which kind of network the device reports and contacts no host, so true does
        /// not mean the back end is reachable.
        /// </summary>
        public bool HasInternet
        {
            get
            {
                var wifi = Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
                var mobileData = Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork;

                return wifi || mobileData;
            }
        }

        #region Version

        /// <summary>
        /// Reads the first VersionApp row. On success it sets versionApp and IsServerUp, sets State
        /// to None and raises IsCompleted. On an invalid session it logs out, wipes saved data and
        /// restarts. On a server response error it only restarts. Each restart is a new coroutine,
        /// and retries continue for as long as the error repeats.
        /// </summary>
        public IEnumerator GetVersion()
        {
            var query = new ParseQuery<ParseObject>("VersionApp");
            // These locals are written by the continuation on a task thread and read here only
            // after the wait, so the retry decisions run inside the coroutine.
            var errorInvalidSession = false;
            var errorServerResponse = false;

            var task = query.FindAsync().ContinueWith(t =>
            {
                if (t.IsFaulted || t.IsCanceled)
                {
                    foreach (var e in t.Exception.InnerExceptions)
                    {
                        // The handler sets both out flags on each call, so when there are several
                        // inner exceptions the last one decides.
                        var parseException = (ParseException) e;

                        ParseErrorHandler.HandleParseError(parseException, out errorInvalidSession,
                            out errorServerResponse);
                    }
                }
                else
                {
                    var enumerable = t.Result;

                    // Only the first row is read. An empty result leaves versionApp and IsServerUp
                    // unchanged but still completes.
                    foreach (var ob in enumerable)
                    {
                        versionApp = ob.Get<string>("VersionAndroid");
                        IsServerUp = ob.Get<bool>("ServerUp");
                        break;
                    }

                    State = States.None;
                    IsCompleted = true;
                }
            });

            yield return new WaitUntil(() => task.IsCompleted);

            // Logging out, clearing PlayerPrefs and the Facebook session, then asking again means
            // the retried query runs without the rejected session.
            if (errorInvalidSession)
            {
                task = ParseUser.LogOutAsync();

                yield return new WaitUntil(() => task.IsCompleted);

                DeleteUserCredentials();

                StartCoroutine(GetVersion());
            }

            if (errorServerResponse)
                StartCoroutine(GetVersion());
        }

        #endregion

        #region Login

        /// <summary>
        /// IsCompleted is cleared before the coroutine starts, so a caller polling right after this
        /// call cannot see the previous operation's true.
        /// </summary>
        public void LogIn(string username, string password)
        {
            IsCompleted = false;
            StartCoroutine(LoginOperation(username, password));
        }

        /// <summary>
        /// On failure it sets the LoginFailed message and State Notification; on success it keeps
        /// the username and the session token. IsCompleted is raised either way, and only a success
        /// continues to VerifyPrivacy.
        /// </summary>
        private IEnumerator LoginOperation(string username, string password)
        {
            var loggedIn = false;

            // Without a password (the automatic log-in) the session kept at the last log-in is resumed.
            var logIn = password == null ? ParseUser.BecomeAsync(PlayerPrefs.GetString("sessionToken")) : ParseUser.LogInAsync(username, password);
            var task = logIn.ContinueWith(t =>
            {
                if (t.IsFaulted || t.IsCanceled)
                {
                    message = Messages.errorMessages[EnumType.ErrorMessages.LoginFailed];
                    State = States.Notification;
                }
                else
                {
                    // On the automatic path the username given by the caller is stored as is,
                    // because BecomeAsync only takes the token.
                    usernameUser = username;
                    sessionToken = t.Result.SessionToken;
                    loggedIn = true;
                }

                IsCompleted = true;
            });

            yield return new WaitUntil(() => task.IsCompleted || task.IsFaulted || task.IsFaulted);

            // Called after the wait, so the privacy check runs in the coroutine rather than inside
            // the task continuation.
            if (loggedIn)
                VerifyPrivacy();
        }

        /// <summary>
        /// Clears IsCompleted first for the same reason as LogIn.
        /// </summary>
        public void LoginFB(string nameFB, string idFB, string tokenFB, DateTime experationToken)
        {
            IsCompleted = false;
            StartCoroutine(LoginFBOperation(nameFB, idFB, tokenFB, experationToken));
        }

        private IEnumerator LoginFBOperation(string nameFB, string idFB, string tokenFB, DateTime experationToken)
        {
            // The Facebook id, token and expiry are exchanged for a Parse user; a rejection goes
            // down the failure branch below.
            var task = ParseFacebookUtils.LogInAsync(idFB, tokenFB, experationToken).ContinueWith(t =>
            {
                if (t.IsFaulted || t.IsCanceled)
                {
                    IsFBLogin = false;
                    message = Messages.errorMessages[EnumType.ErrorMessages.LoginFailed];
                    State = States.Notification;
                    // Wipes every saved preference and logs out of Facebook after a rejected
                    // log-in.
                    Task.Run(() => DeleteUserCredentials());
                }
                else
                {
                    fbID = idFB;
                    fbToken = tokenFB;
                    IsFBLogin = true;

                    userParse = t.Result;

                    // Picks the display name. Example: with nameFB "Player1" and no email on the
                    // Parse user, usernameUser becomes "Player1". If the user has an email, it
                    // becomes userParse.Username whatever nameFB is. With both empty, it keeps its
                    // previous value.
                    if (!string.IsNullOrEmpty(nameFB) && string.IsNullOrEmpty(userParse.Email))
                        usernameUser = nameFB;
                    else if (!string.IsNullOrEmpty(userParse.Email))
                        usernameUser = userParse.Username;

                    Debug.Log("Successfully logged in");
                }

                IsCompleted = true;
            });

            yield return new WaitUntil(() => task.IsCompleted || task.IsFaulted || task.IsFaulted);

            // IsFBLogin was set inside the continuation, so reading it after the wait shows
            // whether this attempt succeeded.
            if (IsFBLogin)
            {
                Debug.Log("Verifying FB Agreement!");
                VerifyPrivacy();
            }
        }

        #endregion

        #region SignUp

        /// <summary>
        /// The dictionary must hold the keys username, password, email and usergame, or the indexer
        /// throws. Unlike LogIn, this does not clear IsCompleted.
        /// </summary>
        public void SignUp(IDictionary<string, string> parameters)
        {
            StartCoroutine(SignUpOperation(parameters));
        }

        private IEnumerator SignUpOperation(IDictionary<string, string> parameters)
        {
            var user = new ParseUser
            {
                Username = parameters["username"],
                Password = parameters["password"],
                Email = parameters["email"]
            };

            // Stored as an extra column on the user, next to the built-in fields.
            user["usergame"] = parameters["usergame"];
            var userCreated = false;

            var task = user.SignUpAsync().ContinueWith(t =>
            {
                if (t.IsFaulted || t.IsCanceled)
                {
                    // Every failure, whatever its cause, shows this same text.
                    message = "This account is already used!";
                    State = States.Notification;
                    IsCompleted = true;
                }
                else
                {
                    usernameUser = parameters["username"];
                    sessionToken = user.SessionToken;
                    userCreated = true;
                }

                // Runs after either outcome and raises IsCompleted again when the save task ends.
                // On success it is the only place that raises it before the privacy step.
                user.SaveAsync().ContinueWith(y => { IsCompleted = true; });
            });

            yield return new WaitUntil(() => task.IsCompleted);

            // A new account skips VerifyPrivacy and records the agreement directly, which ends
            // with State LoginUser.
            if (userCreated)
                AcceptedPrivacyPolicyAgreement();
        }

        /// <summary>
        /// Uploads bytes as a public-read object. Example: fileName "shot.png" gives the key
        /// "screenshots/shot.png". IsCompleted is raised from the SDK callback whether or not the
        /// upload succeeded.
        /// </summary>
        public void PostObject(string fileName, byte[] bytes)
        {
            var memoryStream = new MemoryStream(bytes);
            var key = string.Format("{0}/{1}", "screenshots", fileName);

            var request = new PostObjectRequest
            {
                Bucket = "hooman-invaders",
                Key = "YOUR_AWS_ACCESS_KEY",
                InputStream = memoryStream,
                CannedACL = S3CannedACL.PublicRead,
                Region = RegionEndpoint.EUCentral1
            };

            // This assignment decides the stored key, because it replaces the one set in the
            // initializer.
            request.Key = key;

            s3Client.PostObjectAsync(request, responseObj => { IsCompleted = true; }, null);
        }

        #endregion

        #region Reset Password

        /// <summary>
        /// An invalid address gets an immediate notification with an empty title and no request.
        /// Otherwise the reset is requested, and the ResetPassword message appears when the task
        /// ends, whatever its outcome.
        /// </summary>
        public void ResetPassword(string email)
        {
            if (!RegistrationView.IsValidEmail(email))
            {
                title = string.Empty;
                message = Messages.errorMessages[EnumType.ErrorMessages.NotEmailValid];
                State = States.Notification;
                IsCompleted = true;
                return;
            }

            ParseUser.RequestPasswordResetAsync(email).ContinueWith(t =>
            {
                title = "Password Reset";
                message = Messages.errorMessages[EnumType.ErrorMessages.ResetPassword];
                State = States.Notification;
                IsCompleted = true;
            });
        }

        #endregion

        #region Level

        /// <summary>
        /// Reads the first Levels row and takes the column named by the string form of
        /// GameManager's current campaign level. A failed query applies the default level and
        /// leaves the error flag false. A missing or undecodable value raises the flag and applies
        /// no default here.
        /// </summary>
        public void GetOnlineCampaignLevel(CampaignLevel levelName)
        {
            IsCompleted = false;
            IsErrorGettingBalacing = false;
            // Captured before the query, so the column matches the level that was current when the
            // call was made.
            var currentLevel = GameManager.Instance.currentCampaignLevel;

            var query = new ParseQuery<ParseObject>("Levels");

            query.FindAsync().ContinueWith(t =>
            {
                if (t.IsFaulted || t.IsCanceled)
                {
                    GameManager.Instance.SetDefaultCampaignLevel();
                }
                else
                {
                    var enumerable = t.Result;

                    foreach (var ob in enumerable)
                    {
                        try
                        {
                            // A missing column, a decryption failure and invalid JSON all end in
                            // the catch below.
                            var value = Security.DecryptText(ob.Get<string>(currentLevel.ToString()), null);
                            GameManager.Instance.currentCampaignLevelValues = JsonUtility.FromJson<LevelMap>(value);
                        }
                        catch
                        {
                            IsErrorGettingBalacing = true;
                        }

                        break;
                    }
                }

                IsCompleted = true;
            });
        }

        /// <summary>
        /// Same flow as the campaign fetch, but it reads the fixed column levelHorde and falls back
        /// to the default horde level when the query fails.
        /// </summary>
        public void GetOnlineHordeLevel()
        {
            IsCompleted = false;
            IsErrorGettingBalacing = false;

            var query = new ParseQuery<ParseObject>("Levels");

            query.FindAsync().ContinueWith(t =>
            {
                if (t.IsFaulted || t.IsCanceled)
                {
                    GameManager.Instance.SetDefaultHordeLevel();
                }
                else
                {
                    var enumerable = t.Result;

                    foreach (var ob in enumerable)
                    {
                        try
                        {
                            var value = Security.DecryptText(ob.Get<string>("levelHorde"), null);
                            GameManager.Instance.hordeLevelValues = JsonUtility.FromJson<LevelHordeController>(value);
                        }
                        catch
                        {
                            IsErrorGettingBalacing = true;
                        }

                        break;
                    }
                }

                IsCompleted = true;
            });

        }

	/// <summary>
	/// Same flow as the campaign fetch, but for the current arena level: a failed query applies the
	/// default arena level, and a bad value raises the error flag.
	/// </summary>
	public void GetOnlineArenaLevel(ArenaBundle levelName){
	IsCompleted = false;
	IsErrorGettingBalacing = false;
	
	var currentLevel = GameManager.Instance.CurrentArenaLevel;
	var query = new ParseQuery<ParseObject>("Levels");
	
	query.FindAsync().ContinueWith(t =>{
		if (t.IsFaulted || t.IsCanceled){
			GameManager.Instance.SetDefaultArenaLevel();
		}else{
			var enumerable = t.Result;
			
			foreach (var ob in enumerable){
				
				try{
					var value = Security.DecryptText(ob.Get<string>(currentLevel.ToString()),null);
					GameManager.Instance.CurrentArenaLevelValues = JsonUtility.FromJson<LevelMapArena>(value);
				}
				catch{
					IsErrorGettingBalacing = true;
					
                }
                
                	break;
                }
            }
            
            IsCompleted = true;
        });
    }
        #endregion

        #region Values

        /// <summary>
        /// Fetches enemies, towers, spells, social points and video links one at a time. Each fetch
        /// clears the shared error flag when it starts, so a check right after its wait sees only
        /// that category's result. It ends with IsCompleted true, the flag cleared and State
        /// OpenMain.
        /// </summary>
        public IEnumerator GetOnlineGameValues()
        {
            IsCompleted = false;

            GetEnemiesValue();
            yield return new WaitUntil(() =>
            {
                return IsEnemiesCompleted;
            });

            // A failed query already applied defaults inside GetEnemiesValue, so this applies them
            // for a decrypt or parse failure.
            if (IsErrorGettingBalacing)
                GameManager.Instance.EnemiesValueDefault();

            GetTowersValue();
            yield return new WaitUntil(() =>
            {
                return IsTowersCompleted;
            });
            if (IsErrorGettingBalacing)
                GameManager.Instance.TowersValueDefault();

            GetSpellsValue();
            yield return new WaitUntil(() =>
            {
                return IsSpellsCompleted;
            });
            if (IsErrorGettingBalacing)
                GameManager.Instance.SpellsValueDefault();

            // GetSocialValue never touches the error flag, and no default is applied for social
            // points.
            GetSocialValue();
            yield return new WaitUntil(() =>
            {
                return IsSocialCompleted;
            });

            // A failed video-link query raises the error flag instead of applying defaults, so
            // this check covers both a query failure and a bad value.
            GetYoutubeLinksValue();
            yield return new WaitUntil(() =>
            {
                return IsYoutubeUrlsCompleted;
            });
            
            if (IsErrorGettingBalacing)
                GameManager.Instance.YoutubeUrlsDefault();
            
            IsCompleted = true;
            IsErrorGettingBalacing = false;
            State = States.OpenMain;
        }

        /// <summary>
        /// Social points are read as plain JSON with no decryption. Any failure keeps the points
        /// already set, and the completion flag is still raised.
        /// </summary>
        public void GetSocialValue()
        {
            IsSocialCompleted = false;
            var query = new ParseQuery<ParseObject>("Social");

            query.FindAsync().ContinueWith(t =>
            {
                if (t.IsFaulted || t.IsCanceled)
                {
                }
                else
                {
                    var enumerable = t.Result;

                    foreach (var ob in enumerable)
                    {
                        try
                        {
                            var value = ob.Get<string>("ravens");

                            GameManager.Instance.SocialPoints = JsonUtility.FromJson<SocialPoints>(value);
                        }
                        catch
                        {
                            // A missing or malformed value keeps the points already set.
                        }

                        break;
                    }
                }

                IsSocialCompleted = true;
            });

        }

        /// <summary>
        /// Retrive all the enemies values from server
        /// </summary>
        public void GetEnemiesValue()
        {
            // Clearing both flags here lets GetOnlineGameValues judge each category on its own.
            IsEnemiesCompleted = false;
            IsErrorGettingBalacing = false;
            var query = new ParseQuery<ParseObject>("Enemies");

            query.FindAsync().ContinueWith(t =>
            {
                if (t.IsFaulted || t.IsCanceled)
                {
                    GameManager.Instance.EnemiesValueDefault();
                }
                else
                {
                    var enumerable = t.Result;

                    foreach (var ob in enumerable)
                    {
                        try
                        {
                            var value = Security.DecryptText(ob.Get<string>("enemies"), null);

                            GameManager.Instance.Enemies = JsonUtility.FromJson<Enemies>(value);
                        }
                        catch
                        {
                            IsErrorGettingBalacing = true;
                        }

                        break;
                    }
                }

                IsEnemiesCompleted = true;
            });
        }

        /// <summary>
        /// Retrive all the towers values from server
        /// </summary>
        public void GetTowersValue()
        {
            // Reads the towers_new column; a failed query applies TowersValueDefault, and a bad
            // value raises the error flag.
            IsTowersCompleted = false;
            IsErrorGettingBalacing = false;
            var query = new ParseQuery<ParseObject>("Towers");

            query.FindAsync().ContinueWith(t =>
            {
                if (t.IsFaulted || t.IsCanceled)
                {
                    GameManager.Instance.TowersValueDefault();
                }
                else
                {
                    var enumerable = t.Result;

                    foreach (var ob in enumerable)
                    {
                        try
                        {
                            var value = Security.DecryptText(ob.Get<string>("towers_new"), null);
                            GameManager.Instance.Towers = JsonUtility.FromJson<Towers>(value);
                        }
                        catch
                        {
                            IsErrorGettingBalacing = true;
                        }

                        break;
                    }
                }

                IsTowersCompleted = true;
            });
        }

        /// <summary>
        /// Retrive all the spells values from server
        /// </summary>
        public void GetSpellsValue()
        {
            // Reads the spells column; a failed query applies SpellsValueDefault, and a bad value
            // raises the error flag.
            IsSpellsCompleted = false;
            IsErrorGettingBalacing = false;
            var query = new ParseQuery<ParseObject>("Spells");

            query.FindAsync().ContinueWith(t =>
            {
                if (t.IsFaulted || t.IsCanceled)
                {
                    GameManager.Instance.SpellsValueDefault();
                }
                else
                {
                    var enumerable = t.Result;

                    foreach (var ob in enumerable)
                    {
                        try
                        {
                            var value = Security.DecryptText(ob.Get<string>("spells"), null);
                            GameManager.Instance.Spells = JsonUtility.FromJson<Spells>(value);
                        }
                        catch
                        {
                            IsErrorGettingBalacing = true;
                        }

                        break;
                    }
                }

                IsSpellsCompleted = true;
            });
        }

        #endregion

        #region Privacy

        /// <summary>
        /// A user who has already agreed moves on to LoginUser; anyone else is shown the policy
        /// notification, and State stays as it was.
        /// </summary>
        public void VerifyPrivacy()
        {
            if (CheckPrivacyPolicyAgreement())
                State = States.LoginUser;
            else
                NotificationController.Instance.ShowPolicyNotification(null);
        }

        /// <summary>
        /// TryGetValue leaves privacyAccepted false when the field is absent or not a bool, so a
        /// missing agreement counts as not accepted. No current user also returns false.
        /// </summary>
        public bool CheckPrivacyPolicyAgreement()
        {
            if (ParseUser.CurrentUser != null)
            {
                bool privacyAccepted;
                ParseUser.CurrentUser.TryGetValue<bool>("privacyPolicyAgreement", out privacyAccepted);
                return privacyAccepted;
            }

            return false;
        }

        public void AcceptedPrivacyPolicyAgreement()
        {
            StartCoroutine(SendPrivacyPolicyAgreement());
        }

        /// <summary>
        /// Shows the loading screen, calls the cloud function with no arguments and waits for it.
        /// It then sets State to LoginUser whether the call succeeded or failed.
        /// </summary>
        private IEnumerator SendPrivacyPolicyAgreement()
        {
            LoadingController.Instance.IsLoading(true, true);
            IsCompleted = false;
            var task = ParseCloud.CallFunctionAsync<object>("savePrivacyPolicyAgreement",
                new Dictionary<string, object>());
            yield return new WaitUntil(() => task.IsCompleted);
            IsCompleted = true;
            State = States.LoginUser;
        }

        #endregion

        #region Youtube

        /// <summary>
        /// Unlike the other balancing fetches, a failed query only raises the error flag;
        /// GetOnlineGameValues then applies YoutubeUrlsDefault.
        /// </summary>
        public void GetYoutubeLinksValue()
        {
            IsYoutubeUrlsCompleted = false;
            IsErrorGettingBalacing = false;
            var query = new ParseQuery<ParseObject>("YoutubeUrls");

            query.FindAsync().ContinueWith(t =>
            {
                if (t.IsFaulted || t.IsCanceled)
                {
                    IsErrorGettingBalacing = true;
                }
                else
                {
                    var enumerable = t.Result;

                    foreach (var ob in enumerable)
                    {
                        try
                        {
                            var value = Security.DecryptText(ob.Get<string>("urls"), null);
                            GameManager.Instance.YoutubeUrls = JsonUtility.FromJson<YoutubeUrlAddresses>(value);
                        }
                        catch
                        {
                            IsErrorGettingBalacing = true;
                        }

                        break;
                    }
                }

                IsYoutubeUrlsCompleted = true;
            });
        }

        #endregion

        #region Pool

        /// <summary>
        /// Adds 1 to the named column of the first Pool row and saves without waiting. UserGame is
        /// saved at once, before the server update finishes.
        /// </summary>
        public void IncrementPoolOption(string optionName)
        {
            var query = new ParseQuery<ParseObject>("Pool");

            query.FindAsync().ContinueWith(t =>
            {
                if (t.IsFaulted || t.IsCanceled)
                {
                }
                else
                {
                    var enumerable = t.Result;

                    foreach (var ob in enumerable)
                    {
                        // Parse sends Increment as a server-side add, so increments from different
                        // players add up instead of overwriting each other.
                        ob.Increment(optionName, 1);
                        ob.SaveAsync();
                        break;
                    }
                }
            });

            GameManager.Instance.UserGame.Save();
        }

        #endregion

        #region Login Reset

        /// <summary>
        /// Returns flags, State and identity fields to their idle values. message, versionApp,
        /// IsServerUp and IsYoutubeUrlsCompleted keep their current values.
        /// </summary>
        public void ResetResponses()
        {
            IsCompleted = false;
            IsErrorGettingBalacing = false;
            IsEnemiesCompleted = false;
            IsTowersCompleted = false;
            IsSpellsCompleted = false;
            IsSocialCompleted = false;
            IsFBLogin = false;
            State = States.None;
            title = null;

            usernameUser = null;
            sessionToken = null;
            fbToken = null;
            fbID = null;
        }

        #endregion

        #region User Credentials

        public void SaveUserCredentials()
        {
            // The sessionToken written here is what LoginOperation resumes when it is called
            // without a password; any stored password key is removed.
            PlayerPrefs.SetString("username", usernameUser);
            PlayerPrefs.SetString("sessionToken", sessionToken);
            PlayerPrefs.DeleteKey("password");
            PlayerPrefs.Save();
        }

        public void SaveFBToken()
        {
            // Stores the Facebook token and id under their own keys, apart from the Parse session.
            PlayerPrefs.SetString("fbToken", fbToken);
            PlayerPrefs.SetString("fbID", fbID);
            PlayerPrefs.Save();
        }

        public void DeleteUserCredentials()
        {
            // DeleteAll removes every PlayerPrefs key, not only the credential keys, and the
            // Facebook session is then logged out as well.
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
            FB.LogOut();
        }

        #endregion
    }
}
