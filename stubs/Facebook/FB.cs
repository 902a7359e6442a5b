// Stand-in for the Facebook SDK for Unity (Facebook.Unity): sign-in and sharing with one stand-in account
// (id 10000000000001, "Stand-in Player") and three stand-in friends. Every callback arrives on a later frame.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<in T>(T result) where T : IResult;

    public enum HttpMethod { GET }

    public interface IResult
    {
        bool Cancelled { get; }
        string Error { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IGraphResult : IResult { }
    public interface IAppRequestResult : IResult { }
    public interface IShareResult : IResult { string PostId { get; } }

    public class AccessToken
    {
        public string TokenString { get; private set; }

        internal AccessToken(string tokenString) { TokenString = tokenString; }
    }

    public static class FB
    {
        const string UserId = "10000000000001", Token = "stand-in-access-token";
        const string Friends = "10000000000002,10000000000003,10000000000004";

        // Logged in on this device (persistentDataPath), like the token the real SDK keeps.
        static string loggedInOn;

        public static bool IsLoggedIn { get { return loggedInOn != null && loggedInOn == Application.persistentDataPath; } }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            // onHideUnity is never invoked, unlike the SDK, which calls it when its dialogs cover
            // the game.
            Later(() => { if (onInitComplete != null) onInitComplete(); });
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            Later(() =>
            {
                // Permissions are ignored and no login dialog appears: every call succeeds, never
                // cancelled or failed.
                loggedInOn = Application.persistentDataPath;
                Answer(callback, new Result { RawResult = "{\"user_id\":\"" + UserId + "\",\"access_token\":\"" + Token + "\"}", AccessToken = new AccessToken(Token) });
            });
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            // The query and method are ignored; every Graph call answers with the same profile.
            Later(() => Answer(callback, new Result { RawResult = "{\"id\":\"" + UserId + "\",\"name\":\"Stand-in Player\",\"email\":\"standin.player@example.com\"}" }));
        }

        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds,
            int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            // Recipients, filters and exclusions are ignored; the answer always names the same
            // three friends.
            Later(() => Answer(callback, new Result { RawResult = "{\"request\":\"1\",\"to\":\"" + Friends + "\"}" }));
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            Later(() => Answer(callback, new Result { RawResult = "{}", PostId = string.Empty }));
        }

        public static void LogOut() { loggedInOn = null; }

        static void Answer<T>(FacebookDelegate<T> callback, T result) where T : IResult { if (callback != null) callback(result); }

        static void Later(Action work)
        {
            Task.Factory.StartNew(work, CancellationToken.None, TaskCreationOptions.None, EngineHost.Scheduler);
        }

        class Result : ILoginResult, IGraphResult, IAppRequestResult, IShareResult
        {
            public bool Cancelled { get; set; }
            public string Error { get; set; }
            public string RawResult { get; set; }
            public AccessToken AccessToken { get; set; }
            public string PostId { get; set; }
        }
    }
}
