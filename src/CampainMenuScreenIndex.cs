/// <summary>
/// View indexes of the campaign window; OptionView is the menu the campaign options go back to.
/// </summary>
public enum CampainMenuScreenIndex
{
	CampaignMenuView = 0,
	CblocksView = 1,
	ExtraModeView = 2,
	OptionView = 6
};
