/*
 * Game modes with None at 0, so CampaignMode is 1, HordeMode 2 and ArenaMode 3.
 */
using UnityEngine;

public enum GameMode
{
	None,
	CampaignMode,
	HordeMode,
	ArenaMode
};
