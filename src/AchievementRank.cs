/// <summary>
/// Three ranks, Rank0 to Rank2, with the values 0, 1 and 2.
/// </summary>
public enum AchievementRank
{
	Rank0,
	Rank1,
	Rank2
};
