// Stand-in for the Parse .NET/Unity SDK (namespace Parse): the client API the game calls, backed by the
// in-process server stand-in in ParseServer.cs. Every call returns a Task that completes on a later frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
    public static class ParseClient
    {
        public struct Configuration
        {
            public string ApplicationId { get; set; }
            public string WindowsKey { get; set; }
            public string Server { get; set; }
        }

        /// <summary>
        /// Does nothing here; the real SDK keeps these settings and sends every request to the
        /// given server.
        /// </summary>
        public static void Initialize(Configuration configuration) { }
    }

    public class ParseException : Exception
    {
        public enum ErrorCode
        {
            OtherCause = -1, InternalServerError = 1, ConnectionFailed = 100, ObjectNotFound = 101, InvalidQuery = 102,
            InvalidClassName = 103, MissingObjectId = 104, InvalidKeyName = 105, InvalidPointer = 106, InvalidJSON = 107,
            CommandUnavailable = 108, NotInitialized = 109, IncorrectType = 111, InvalidChannelName = 112,
            PushMisconfigured = 115, ObjectTooLarge = 116, OperationForbidden = 119, CacheMiss = 120, InvalidNestedKey = 121,
            InvalidFileName = 122, InvalidACL = 123, Timeout = 124, InvalidEmailAddress = 125, DuplicateValue = 137,
            InvalidRoleName = 139, ExceededQuota = 140, ScriptFailed = 141, ValidationFailed = 142, FileDeleteFailed = 153,
            RequestLimitExceeded = 155, InvalidEventName = 160, UsernameMissing = 200, PasswordMissing = 201,
            UsernameTaken = 202, EmailTaken = 203, EmailMissing = 204, EmailNotFound = 205, SessionMissing = 206,
            MustCreateUserThroughSignup = 207, AccountAlreadyLinked = 208, InvalidSessionToken = 209,
            LinkedIdMissing = 250, InvalidLinkedSession = 251, UnsupportedService = 252
        }

        public ErrorCode Code { get; private set; }

        public ParseException(ErrorCode code, string message) : base(message) { Code = code; }
    }

    public class ParseObject
    {
        internal readonly string ClassName;
        internal readonly Dictionary<string, object> data = new Dictionary<string, object>();
        readonly Dictionary<string, object> changed = new Dictionary<string, object>();
        readonly Dictionary<string, long> increments = new Dictionary<string, long>();

        internal ParseObject(string className) { ClassName = className; }

        public string ObjectId { get; internal set; }

        public object this[string key]
        {
            get { return data[key]; }
            set { data[key] = value; changed[key] = value; }
        }

        public T Get<T>(string key) { return Convert<T>(data[key]); }

        public bool TryGetValue<T>(string key, out T result)
        {
            object value;
            // A value that cannot be converted to T throws here; the SDK's TryGetValue catches
            // that and returns false with the default.
            result = data.TryGetValue(key, out value) ? Convert<T>(value) : default(T);
            return data.ContainsKey(key);
        }

        public void Increment(string key, long amount)
        {
            object value;
            data[key] = System.Convert.ToInt64(data.TryGetValue(key, out value) ? value ?? 0L : 0L) + amount;
            increments[key] = (increments.TryGetValue(key, out var sum) ? sum : 0) + amount;
        }

        public Task SaveAsync()
        {
            var set = TakeChanges();
            var inc = new Dictionary<string, long>(increments);
            increments.Clear();
            return ParseServer.Run(() => ParseServer.Save(this, set, inc));
        }

        internal Dictionary<string, object> TakeChanges()
        {
            var set = changed.ToDictionary(c => c.Key, c => ParseServer.Norm(c.Value));
            changed.Clear();
            return set;
        }

        internal static ParseObject FromRecord(string className, Dictionary<string, object> record)
        {
            var o = className == ParseServer.Users ? new ParseUser() : new ParseObject(className);
            o.ObjectId = (string)record["objectId"];
            foreach (var field in record.Where(f => f.Key != "objectId" && f.Key != "password"))
                o.data[field.Key] = ParseServer.Norm(field.Value);
            return o;
        }

        static T Convert<T>(object value)
        {
            if (value is T) return (T)value;
            return (T)System.Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), CultureInfo.InvariantCulture);
        }
    }

    public class ParseUser : ParseObject
    {
        internal string password;

        public ParseUser() : base(ParseServer.Users) { }

        public string Username { get { return Field("username"); } set { this["username"] = value; } }
        public string Email { get { return Field("email"); } set { this["email"] = value; } }
        public string Password { set { password = value; } }
        public string SessionToken { get { return Field("sessionToken"); } }

        string Field(string key) { object v; return data.TryGetValue(key, out v) ? v as string : null; }

        public Task SignUpAsync()
        {
            var set = TakeChanges();
            var pw = password;
            return ParseServer.Run(() => ParseServer.SignUp(this, set, pw));
        }

        public static ParseUser CurrentUser { get { return ParseServer.CurrentUser; } }

        public static Task<ParseUser> LogInAsync(string username, string password)
        {
            return ParseServer.Run(() => ParseServer.LogIn(username, password));
        }

        public static Task<ParseUser> BecomeAsync(string sessionToken)
        {
            return ParseServer.Run(() => ParseServer.Become(sessionToken));
        }

        public static Task LogOutAsync() { return ParseServer.Run(() => { ParseServer.CurrentUser = null; }); }

        public static Task RequestPasswordResetAsync(string email)
        {
            return ParseServer.Run(() => ParseServer.PasswordReset(email));
        }
    }

    public class ParseQuery<T> where T : ParseObject
    {
        readonly string className;

        /// <summary>
        /// The parameterless form always queries the user class here, whatever T is; the SDK takes
        /// the class name registered for T.
        /// </summary>
        public ParseQuery() : this(ParseServer.Users) { }
        public ParseQuery(string className) { this.className = className; }

        public Task<IEnumerable<T>> FindAsync()
        {
            // Returns every record of the class with no limit, unlike the SDK, whose queries
            // return at most 100 results unless a limit is set.
            return ParseServer.Run(() => (IEnumerable<T>)ParseServer.Class(className)
                .Select(r => (T)ParseObject.FromRecord(className, r)).ToList());
        }

        public Task<T> GetAsync(string objectId)
        {
            return ParseServer.Run(() => (T)ParseObject.FromRecord(className, ParseServer.Find(className, objectId)));
        }
    }

    public static class ParseCloud
    {
        public static Task<T> CallFunctionAsync<T>(string name, IDictionary<string, object> parameters)
        {
            return ParseServer.Run(() => (T)ParseServer.Call(name, parameters));
        }
    }

    public static class ParseFacebookUtils
    {
        public static Task<ParseUser> LogInAsync(string userId, string accessToken, DateTime expiration)
        {
            return ParseServer.Run(() => ParseServer.FacebookLogIn(userId, accessToken, expiration));
        }

        public static Task LinkAsync(ParseUser user, string userId, string accessToken, DateTime expiration)
        {
            return ParseServer.Run(() => ParseServer.FacebookLink(user, userId, accessToken, expiration));
        }

        public static bool IsLinked(ParseUser user) { return user != null && ParseServer.FacebookId(user.data) != null; }
    }
}
