/// <summary>
/// View indexes of the game window: the game itself and the pause menu.
/// </summary>
public enum GameMenuScreenIndex
{
	MainGameMenu = 0,
	OptionScreen = 1
};
