using UnityEngine;
using System;

/// <summary>
/// A campaign level (JSON/Levels/LevelName): starting resources per difficulty, the waves, and the towers and
/// spells the level unlocks. The waves are played as LevelWaves says.
/// </summary>
[System.Serializable]
public class LevelMap : LevelWaves
{
	public CampaignLevel LevelName;

	[Header("Initial Resources")]
	public LevelDifficulties difficulties = new LevelDifficulties();

	[Header("Unlocked in this level, in TowerName and SpellName order")]
	public TowerUnlocked[] Towers = new TowerUnlocked[Enum.GetNames(typeof(TowerName)).Length];
	public SpellCampaignUnlock[] Spells = new SpellCampaignUnlock[Enum.GetNames(typeof(SpellName)).Length];
}
