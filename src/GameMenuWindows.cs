/// <summary>
/// View indexes of the game window (see GameViewsEnums).
/// </summary>
public enum GameMenuWindows
{
	MenuGame = 0,
	Settings = 2
};
