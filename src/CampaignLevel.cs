/// <summary>
/// The 15 campaign levels in mission order; the name is the level data file (JSON/Levels/name). None is last.
/// </summary>
public enum CampaignLevel
{
	Prologue,
	Level_2,
	Level_3,
	Level_4,
	Level_5,
	Level_6,
	Level_7,
	Level_8,
	Level_9,
	Level_10,
	Level_11,
	Level_12,
	Level_13,
	Level_14,
	Level_15,
	None
};
