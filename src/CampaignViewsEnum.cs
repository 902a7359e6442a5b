/// <summary>
/// The three maps of the campaign window, by view index.
/// </summary>
public enum CampaignViewsEnum
{
	MapView = 0,
	MapHordeMode = 1,
	MapArenaView = 2
};
