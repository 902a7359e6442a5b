// Stand-in for the Parse backend (the game's server and its cloud code): an in-process server whose data is one
// JSON file, Application.persistentDataPath/parse-server.json ({ "ClassName": [ { "objectId": ..., fields } ] }),
// seeded from stubs/Parse/seed.json. Work runs on EngineHost.Scheduler, i.e. on the frame thread between frames.
// Horde leaderboard rows: class "Leaderboard", one object per user and board (see SaveHordeDetails).
// Sessions: class "_Session" (sessionToken, userId), one per sign-up or log-in; ParseUser.BecomeAsync resumes one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Code = Parse.ParseException.ErrorCode;
using Record = System.Collections.Generic.Dictionary<string, object>;

namespace Parse
{
    internal static class ParseServer
    {
        internal const string Users = "_User", Sessions = "_Session", Leaderboard = "Leaderboard";
        static readonly (string position, LeaderboardType board)[] Boards =
        {
            ("HighPosition", LeaderboardType.hordeHighscore), ("WeeklyPosition", LeaderboardType.hordeHighscoreWeekly),
            ("MonthlyPosition", LeaderboardType.hordeHighscoreMonthly), ("SeasonalPosition", LeaderboardType.hordeHighscoreSeasonal)
        };

        static string file;
        static DateTime stamp;
        static Dictionary<string, List<Record>> db;
        static ParseUser current;

        // Reloads when persistentDataPath changes (each data folder is its own server; the current user is forgotten)
        // or when the file was changed or removed by someone else.
        static Dictionary<string, List<Record>> Db
        {
            get
            {
                var path = Path.Combine(Application.persistentDataPath, "parse-server.json");
                var time = File.Exists(path) ? File.GetLastWriteTimeUtc(path) : DateTime.MinValue;
                if (path == file && time == stamp) return db;
                if (path != file) current = null;
                file = path;
                stamp = time;
                var source = File.Exists(path) ? path : Path.Combine(AppContext.BaseDirectory, "stubs", "Parse", "seed.json");
                using (var doc = JsonDocument.Parse(File.ReadAllText(source)))
                    db = ((Record)FromJson(doc.RootElement)).Where(c => c.Value is List<object>).ToDictionary(c => c.Key, c => ((List<object>)c.Value).Cast<Record>().ToList());
                return db;
            }
        }

        internal static ParseUser CurrentUser
        {
            get { return Db != null ? current : null; }
            set { current = value; }
        }

        internal static Task Run(Action work)
        {
            return Task.Factory.StartNew(work, CancellationToken.None, TaskCreationOptions.None, EngineHost.Scheduler);
        }

        internal static Task<T> Run<T>(Func<T> work)
        {
            return Task.Factory.StartNew(work, CancellationToken.None, TaskCreationOptions.None, EngineHost.Scheduler);
        }

        internal static List<Record> Class(string name)
        {
            List<Record> list;
            if (!Db.TryGetValue(name, out list)) Db[name] = list = new List<Record>();
            return list;
        }

        internal static Record Find(string className, string objectId)
        {
            return Class(className).FirstOrDefault(r => Equals(r["objectId"], objectId))
                ?? throw new ParseException(Code.ObjectNotFound, "Object not found: " + className + " " + objectId);
        }

        static object Field(Record r, string key) { object v; return r != null && r.TryGetValue(key, out v) ? v : null; }

        /// <summary>
        /// Ids here are the lowest counter value not yet used in any class, zero-padded to ten
        /// digits, so the first is "0000000001"; Parse Server makes random ten-character
        /// alphanumeric ids instead.
        /// </summary>
        static string NewId()
        {
            var n = 0;
            string id;
            do id = (++n).ToString("D10"); while (Db.Values.Any(c => c.Any(r => Equals(r["objectId"], id))));
            return id;
        }

        static void Persist()
        {
            File.WriteAllText(file, JsonSerializer.Serialize(db, new JsonSerializerOptions { WriteIndented = true }));
            stamp = File.GetLastWriteTimeUtc(file);
        }

        // Stored values: string, long, double, bool, null, List<object>, Dictionary<string, object> (always fresh copies).
        internal static object Norm(object v)
        {
            switch (v)
            {
                case null: case string _: case bool _: case long _: case double _: return v;
                case float _: case decimal _: return Convert.ToDouble(v);
                case DateTime d: return d.ToUniversalTime().ToString("o");
                case IDictionary<string, object> d: return d.ToDictionary(f => f.Key, f => Norm(f.Value));
                case IEnumerable e: return e.Cast<object>().Select(Norm).ToList();
                case IConvertible _: return Convert.ToInt64(v);
                default: return v.ToString();
            }
        }

        static object FromJson(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => FromJson(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(FromJson).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: long l; return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        internal static void Save(ParseObject o, Record set, Dictionary<string, long> increments)
        {
            Record r;
            if (o.ObjectId != null) r = Find(o.ClassName, o.ObjectId);
            else if (o is ParseUser) throw new ParseException(Code.MustCreateUserThroughSignup, "Sign the user up first");
            else Class(o.ClassName).Add(r = new Record { ["objectId"] = o.ObjectId = NewId() });
            foreach (var f in set) r[f.Key] = f.Value;
            foreach (var f in increments) r[f.Key] = Convert.ToInt64(Field(r, f.Key) ?? 0L) + f.Value;
            Persist();
        }

        internal static void SignUp(ParseUser user, Record set, string password)
        {
            if (Class(Users).Any(r => Equals(Field(r, "username"), Field(set, "username"))))
                throw new ParseException(Code.UsernameTaken, "Username already taken");
            var record = new Record(set) { ["objectId"] = user.ObjectId = NewId(), ["password"] = password };
            Class(Users).Add(record);
            Session(user);
            Persist();
        }

        internal static ParseUser LogIn(string username, string password)
        {
            var r = Class(Users).FirstOrDefault(u => Equals(Field(u, "username"), username) && Equals(Field(u, "password"), password))
                ?? throw new ParseException(Code.ObjectNotFound, "Invalid username/password");
            var user = Session((ParseUser)ParseObject.FromRecord(Users, r));
            Persist();
            return user;
        }

        // A new session for the user, who becomes the current user holding its token.
        static ParseUser Session(ParseUser user)
        {
            var token = "r:" + Guid.NewGuid().ToString("N");
            Class(Sessions).Add(new Record { ["objectId"] = NewId(), ["sessionToken"] = token, ["userId"] = user.ObjectId });
            user.data["sessionToken"] = token;
            return current = user;
        }

        internal static ParseUser Become(string token)
        {
            var s = Class(Sessions).FirstOrDefault(r => Equals(r["sessionToken"], token))
                ?? throw new ParseException(Code.InvalidSessionToken, "Invalid session token");
            var user = (ParseUser)ParseObject.FromRecord(Users, Find(Users, (string)s["userId"]));
            user.data["sessionToken"] = token;
            return current = user;
        }

        /// <summary>
        /// Only checks that some user has this email and sends nothing, whereas Parse Server sends
        /// a password reset email.
        /// </summary>
        internal static void PasswordReset(string email)
        {
            if (!Class(Users).Any(r => Equals(Field(r, "email"), email)))
                throw new ParseException(Code.EmailNotFound, "No user found with email " + email);
        }

        internal static string FacebookId(Record r)
        {
            return Field(Field(Field(r, "authData") as Record, "facebook") as Record, "id") as string;
        }

        static Record AuthData(string id, string token, DateTime expiration)
        {
            return new Record { ["facebook"] = new Record { ["id"] = id, ["access_token"] = token, ["expiration_date"] = Norm(expiration) } };
        }

        /// <summary>
        /// The Facebook token is stored but never checked, a new user is named "fb" plus the id,
        /// and no session row is created here; Parse Server verifies the token with Facebook, gives
        /// a new user a random username and starts a session.
        /// </summary>
        internal static ParseUser FacebookLogIn(string id, string token, DateTime expiration)
        {
            var r = Class(Users).FirstOrDefault(u => FacebookId(u) == id);
            if (r == null) Class(Users).Add(r = new Record { ["objectId"] = NewId(), ["username"] = "fb" + id });
            r["authData"] = AuthData(id, token, expiration);
            Persist();
            return current = (ParseUser)ParseObject.FromRecord(Users, r);
        }

        internal static void FacebookLink(ParseUser user, string id, string token, DateTime expiration)
        {
            if (Class(Users).Any(u => FacebookId(u) == id && !Equals(u["objectId"], user.ObjectId)))
                throw new ParseException(Code.AccountAlreadyLinked, "Another user is already linked to this Facebook id");
            var r = Find(Users, user.ObjectId);
            r["authData"] = AuthData(id, token, expiration);
            user.data["authData"] = Norm(r["authData"]);
            Persist();
        }

        // Cloud code. The caller is the current user (the session of this process).
        internal static object Call(string name, IDictionary<string, object> parameters)
        {
            var me = current == null ? null : Class(Users).FirstOrDefault(r => Equals(r["objectId"], current.ObjectId));
            if (me == null) throw new ParseException(Code.SessionMissing, "No current user");
            object result = null;
            switch (name)
            {
                case "savePrivacyPolicyAgreement":
                    me["privacyPolicyAgreement"] = true;
                    break;
                case "checkIsUsernameUnique":
                    // Counts the other users showing that name on the leaderboard; a free name becomes this user's.
                    var newName = (string)parameters["usernameNew"];
                    var others = Class(Leaderboard).Where(r => Equals(r["username"], newName) && !Equals(r["userId"], me["objectId"]))
                        .Select(r => r["userId"]).Distinct().Count();
                    if (others == 0)
                    {
                        var usergame = JsonNode.Parse(SecurityNew.DecryptText((string)me["usergame"]));
                        usergame["Username"] = newName;
                        me["usergame"] = SecurityNew.EncryptText(usergame.ToJsonString());
                        me["usernameUniqueVerification"] = newName;
                        SaveHordeDetails(me);
                    }
                    result = others;
                    break;
                case "getFbDuplicateUser":
                    var duplicate = Duplicates(me, parameters).FirstOrDefault();
                    return duplicate == null ? null : ParseObject.FromRecord(Users, duplicate);
                case "deleteFbDuplicate":
                    foreach (var r in Duplicates(me, parameters).ToList())
                    {
                        Class(Users).Remove(r);
                        Class(Leaderboard).RemoveAll(row => Equals(row["userId"], r["objectId"]));
                    }
                    break;
                case "saveUserHordeDetails":
                    SaveHordeDetails(me);
                    break;
                case "rewardCollected":
                    me.Remove("pendingRewards");
                    break;
                default:
                    throw new ParseException(Code.ScriptFailed, "Invalid function: " + name);
            }
            Persist();
            return result;
        }

        static IEnumerable<Record> Duplicates(Record me, IDictionary<string, object> parameters)
        {
            var id = (string)parameters["facebookId"];
            return Class(Users).Where(u => u != me && FacebookId(u) == id);
        }

        // One "Leaderboard" row per user and board: userId, username (the player's shown name), leaderboard
        // (LeaderboardType name), Score (encoded as the game stores it), WavesSurvived, InvadersSlain — read from the
        // user's saved game (usergame, SecurityNew cipher), ProgressHorde.<board position>.
        static void SaveHordeDetails(Record me)
        {
            var usergame = JsonNode.Parse(SecurityNew.DecryptText((string)me["usergame"]));
            var rows = Class(Leaderboard);
            foreach (var (position, board) in Boards)
            {
                var progress = usergame["ProgressHorde"][position];
                var row = rows.FirstOrDefault(r => Equals(r["userId"], me["objectId"]) && Equals(r["leaderboard"], board.ToString()));
                if (row == null) rows.Add(row = new Record { ["objectId"] = NewId(), ["userId"] = me["objectId"], ["leaderboard"] = board.ToString() });
                row["username"] = (string)usergame["Username"];
                row["Score"] = (double)progress["Score"];
                row["WavesSurvived"] = (long)progress["WavesSurvived"];
                row["InvadersSlain"] = (long)progress["InvadersSlain"];
            }
        }
    }
}
