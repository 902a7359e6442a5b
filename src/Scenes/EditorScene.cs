/*
 * Sets up the designer's editor object and the level roots. It adds each Build* script to the
 * editor object and gives it data read from the JSON resources, then gives every campaign, horde
 * and arena prefab its level data and its Build*LevelScript. It reads the prefab arrays that
 * LevelScenes.Build fills, so those arrays must exist first.
 */
using UnityEngine;

/// <summary>The level designer's tools (Build*Script) as the editor held them: the editor object (parent) and the level roots.</summary>
public static class EditorScene
{
	public static void Build(Transform parent, GameManager gameManager)
	{
		var editor = parent.gameObject;
		editor.AddComponent<BuildAchievementsScript>().LoadAchievementsForJson();
		editor.AddComponent<BuildArenaSkills>().LoadSkillsForJson();
		var towers = Load<Towers>("Towers/towers");
		var t = editor.AddComponent<BuildTowersScript>();
		t.arrowTower = towers.ArrowTower; t.cannonTower = towers.CannonTower; t.poisonTower = towers.PoisonTower; t.teslaTower = towers.TeslaTower;
		var enemies = Load<Enemies>("Enemies/enemies");
		var e = editor.AddComponent<BuildEnemiesScript>();
		e.elfEnemy = enemies.elfEnemy; e.grinderEnemy = enemies.grinderEnemy; e.paladinEnemy = enemies.paladinEnemy; e.ramEnemy = enemies.ramEnemy;
		editor.AddComponent<BuildSpellsScript>().mySpells = Load<Spells>("Spells/spells");
		editor.AddComponent<BuildYoutubeUrlsScript>().myUrls = Load<YoutubeUrlAddresses>("Social/youtubeUrls");
		editor.AddComponent<BuildSocialScript>();

		// The level roots hold their level as the designer last saved it (the manager's inspector data).
		var campaign = gameManager.levelCampaignPrefabs;
		for (int i = 0; i < campaign.Length; i++)
		{
			// Index i is cast to CampaignLevel and its name forms the asset path, so the asset
			// names must follow the enum names.
			campaign[i].GetComponent<LevelManager>().Level = Load<LevelMap>("Levels/" + (CampaignLevel)i);
			campaign[i].AddComponent<BuildCampaignLevelScript>();
		}
		gameManager.hordeModePrefab.GetComponent<HordeManager>().levelHorde = Load<LevelHordeController>("Levels/levelHorde");
		gameManager.hordeModePrefab.AddComponent<BuildHordeLevelScript>();
		var arenas = gameManager.arenaModePrefab;
		for (int i = 0; i < arenas.Length; i++)
		{
			arenas[i].GetComponent<ArenaManager>().Level = Load<LevelMapArena>("LevelsArena/" + (ArenaBundle)i);
			arenas[i].AddComponent<BuildArenaLevelScript>();
		}
	}

	static T Load<T>(string path)
	{
		// Every path is read under Resources/JSON and parsed with JsonUtility; Resources.Load
		// returns null for a missing asset, so the .text read then throws.
		return JsonUtility.FromJson<T>(Resources.Load<TextAsset>("JSON/" + path).text);
	}
}
