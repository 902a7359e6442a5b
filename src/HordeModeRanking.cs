using System.Collections.Generic;
using Invader.Net;
using UnityEngine;

/// <summary>
/// In the horde level: compares the points being made with the scores of the horde leaderboard last downloaded and
/// tells the player each time they climb past someone (GameView.DisplayTextRankClimbed).
/// </summary>
public class HordeModeRanking : MonoBehaviour
{
    private List<double> scores = new List<double>(); // the others' scores, best first
    private int rank;                                  // zero-based place the points would take

    void Start()
    {
        List<UserView> users;
        if (LeaderboardController.Instance != null && LeaderboardController.Instance.users.TryGetValue(LeaderboardType.hordeHighscore, out users))
        {
            foreach (UserView user in users)
            {
                if (user.Username != GameManager.Instance.UserGame.Username)
                {
                    scores.Add(user.Score);
                }
            }
        }
        scores.Sort((a, b) => b.CompareTo(a));
        rank = scores.Count;
    }

    void FixedUpdate()
    {
        double points = Security.GetBijectiveValue(ResourcesManager.Instance.GetPoints());
        int newRank = rank;
        while (newRank > 0 && points > scores[newRank - 1])
        {
            newRank--;
        }
        if (newRank < rank)
        {
            rank = newRank;
            GameView.Instance.DisplayTextRankClimbed(rank);
        }
    }
}
