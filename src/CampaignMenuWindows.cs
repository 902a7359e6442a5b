/// <summary>
/// View indexes of the campaign window. MenuCampaign opens the arena mission selection (SelectArenaModeView).
/// </summary>
public enum CampaignMenuWindows
{
	Map = 0,
	HordeMap = 1,
	ArenaMap = 2,
	Orcopedia = 4,
	StartLevel = 7,
	DifficultyHordeSelection = 8,
	MenuCampaign = 12
};
