/*
 * Horde highscore board kinds: overall at 0, then weekly, monthly and seasonal.
 */
using UnityEngine;

public enum LeaderboardType
{
	hordeHighscore,
	hordeHighscoreWeekly,
	hordeHighscoreMonthly,
	hordeHighscoreSeasonal
};
