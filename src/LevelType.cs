/// <summary>
/// Quick play is a level outside the campaign range; no path sets it.
/// </summary>
public static class LevelType
{
	public const CampaignLevel QuickPlay = (CampaignLevel)(-1);
}
