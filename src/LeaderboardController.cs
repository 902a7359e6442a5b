/*
 * Keeps a list of UserView rows for each horde leaderboard type. UpdateUsers clears usersDownload
 * and queries all Leaderboard rows through Parse. It keeps the rows whose leaderboard column
 * equals the current type's name and sorts them by Score, highest first. It stores the top rows
 * plus the player's own, and sets usersDownload to true when finished or at once when offline.
 * After a download where the player's own score is positive, the player's rank goes to the
 * matching achievement check.
 */
using System.Collections.Generic;
using System.Linq;
using Parse;
using UnityEngine;

namespace Invader.Net
{
    /// <summary>
    /// Downloads the horde leaderboards: the server keeps one "Leaderboard" row per user and board
    /// (cloud function saveUserHordeDetails), with the score encoded as the game stores it.
    /// </summary>
    public class LeaderboardController : Singleton<LeaderboardController>
    {
        public LeaderboardType leaderboardType;
        /// <summary>
        /// All four types start with empty lists, so LeaderboardUsers returns an empty list before
        /// any download.
        /// </summary>
        public Dictionary<LeaderboardType, List<UserView>> users = new Dictionary<LeaderboardType, List<UserView>>()
        {
            { LeaderboardType.hordeHighscore, new List<UserView>() },
            { LeaderboardType.hordeHighscoreWeekly, new List<UserView>() },
            { LeaderboardType.hordeHighscoreMonthly, new List<UserView>() },
            { LeaderboardType.hordeHighscoreSeasonal, new List<UserView>() }
        };
        public bool usersDownload;
        /// <summary>
        /// Number of top rows kept besides the player's own.
        /// </summary>
        public int topUsers = 10;

        public List<UserView> LeaderboardUsers()
        {
            return users[leaderboardType];
        }

        // Rows of the current tab: the top users by score, then the player's own row when it ranks lower.
        public void UpdateUsers()
        {
            usersDownload = false;
            // Copied so the callback fills the tab that was current at request time, even if
            // leaderboardType changes meanwhile.
            LeaderboardType type = leaderboardType;
            if (!global::Net.Net.Instance.HasInternet)
            {
                // Offline: the lists are left unchanged and flagged as downloaded at once.
                usersDownload = true;
                return;
            }
            // Fetches the rows of every board; filtering and sorting happen on the client.
            new ParseQuery<ParseObject>("Leaderboard").FindAsync().ContinueWith(t =>
            {
                UserView own = null;
                // On a faulted or cancelled query no list is replaced, but usersDownload still
                // becomes true.
                if (!t.IsFaulted && !t.IsCanceled)
                {
                    own = SetUsers(type, t.Result.Where(row => row.Get<string>("leaderboard") == type.ToString())
                        .OrderByDescending(row => row.Get<double>("Score")).ToList());
                }
                usersDownload = true;
                // The own score here is the decoded value set in SetUsers.
                if (own != null && own.Score > 0)
                {
                    VerifyAchievements(type, own.Index);
                }
            });
        }

        // Returns the player's own row, if the player is on this board.
        UserView SetUsers(LeaderboardType type, List<ParseObject> rows)
        {
            ParseUser currentUser = ParseUser.CurrentUser;
            // An own row is marked only when logged in; otherwise only the top rows are kept.
            string userId = GameManager.Instance.LoggedIn && currentUser != null ? currentUser.ObjectId : null;
            List<UserView> list = new List<UserView>();
            UserView own = null;
            for (int i = 0; i < rows.Count; i++)
            {
                bool isOwn = userId != null && rows[i].Get<string>("userId") == userId;
                // E.g. with topUsers 10 and the player 23rd: rows 1 to 10 and the player's row,
                // with Index 23, are kept.
                if (i >= topUsers && !isOwn) { continue; }
                UserView user = new UserView();
                user.Index = i + 1;
                user.Username = rows[i].Get<string>("username");
                user.InvadersSlain = rows[i].Get<int>("InvadersSlain");
                user.WavesSurvived = rows[i].Get<int>("WavesSurvived");
                // Decoded here, so UserView.Score holds the same plain value HordeModeRanking
                // compares against.
                user.Score = Security.GetBijectiveValue(rows[i].Get<double>("Score"));
                list.Add(user);
                if (isOwn) { own = user; }
            }
            // Replaces the whole list rather than changing the old one.
            users[type] = list;
            return own;
        }

        void VerifyAchievements(LeaderboardType type, int rank)
        {
            // hordeHighscoreSeasonal has no case, so it triggers no achievement check.
            switch (type)
            {
                case LeaderboardType.hordeHighscore:
                    AchievementsManager.Instance.VerifyLeaderboardPermanent(rank);
                    break;
                case LeaderboardType.hordeHighscoreWeekly:
                    AchievementsManager.Instance.VerifyLeaderboardWeekly(rank);
                    break;
                case LeaderboardType.hordeHighscoreMonthly:
                    AchievementsManager.Instance.VerifyLeaderboardMonthly(rank);
                    break;
            }
        }
    }
}
