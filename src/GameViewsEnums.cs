/*
 * Game view identifiers; GameModeAchievement puts Campaign at 0, one below GameMode.CampaignMode.
 */
using UnityEngine;

public enum GameViewsEnums{
	GameView,
	MenuGameView,
	OptionGameView,
	WinCampaignView,
	WinIntermediate,
	WinArenaView,
	WinArenaIntermediate,
	LoseCampaignView,
	LoseHordeView,
	LoseArenaView,
	none
}



public enum GameModeAchievement{
	Campaign,
	Horde,
	Arena
}
