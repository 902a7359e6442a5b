/// <summary>
/// One value, AdjustmentsMenu, explicitly set to 0.
/// </summary>
public enum GameMenuState
{
	AdjustmentsMenu = 0
};
