/*
 * Window and view identifiers for the start, main menu and game screens, each enum ending with
 * none.
 */
using UnityEngine;

public enum StartViewsEnum{

	LogInView,
	RegistrationPanelView,
	ResetPasswordView,
	none

}
public enum MainMenuViewsEnum{
	MainMenuView,
	OptionView,
	GameModeView,
	AccountView,
	none
}

public enum Windows{
	StartWindow,
	MainMenuWindow,
	CampainWindow,
	GameWindow,
	none
}
