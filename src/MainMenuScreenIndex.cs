/// <summary>
/// Indexes of the main menu's screens; only the main view exists.
/// </summary>
public enum MainMenuScreenIndex
{
	MainMenuView = 0
};
