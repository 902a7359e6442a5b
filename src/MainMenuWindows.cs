/// <summary>
/// Indexes of the main menu's windows; only the start prompt exists.
/// </summary>
public enum MainMenuWindows
{
	TapScreenForStart = 0
};
