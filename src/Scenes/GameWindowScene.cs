using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game window prefab (Windows.GameWindow): the views in GameViewsEnums order; the HUD (TopPanel: resources,
/// village health, tutorial and menu toggles) is the game view's, hidden with it. Unnamed buttons are the placeholders.
/// </summary>
public static class GameWindowScene
{
	public static GameObject Build(Transform prefabs)
	{
		var root = SceneKit.Obj("GameWindow", prefabs, false);
		var window = root.AddComponent<GameMenuWindowViewController>();
		Transform r = root.transform;
		// The pause menu's panel, shown with views 0..2 and hidden by the game view: outside the menu view, so the
		// campaign button's label is found in the menu's Awake (after the view has closed itself).
		var standard = SceneKit.Add<Image>("PauseMenu", r).gameObject;

		// 0 GameView: the HUD, go now, speeds, spells (one group that may be all off) and the arena spell with its parent.
		var game = SceneKit.Add<GameView>("GameView", r);
		Transform g = game.transform, top = SceneKit.Obj("TopPanel", g).transform;
		window.tutorialToggle = SceneKit.Toggle(top, "tutorialToggle");
		window.menuToggle = SceneKit.Toggle(top, "menuToggle");
		game.TopPanel = top.gameObject;
		game.standardViewPrefab = standard;
		game.GameGold = Stat(top, "Gold");
		game.GameAmmo = Stat(top, "Ammo");
		game.GameWave = Stat(top, "Wave");
		game.PointsObject = SceneKit.Obj("PointsObject", top);
		game.GamePoints = Stat(game.PointsObject.transform, "Points");
		SceneKit.Label(top, "HealthLabel", "Village");
		game.VillageHealth = SceneKit.Add<Image>("VillageHealth", top);

		game.GoNowToggle = SceneKit.Toggle(g, "GoNowToggle");
		var speeds = SceneKit.Group(g, "Speeds");
		game.StopToggle = SceneKit.Toggle(speeds.transform, "StopToggle", speeds);
		game.PlayToggle = SceneKit.Toggle(speeds.transform, "PlayToggle", speeds, true);
		game.FastToggle = SceneKit.Toggle(speeds.transform, "FastToggle", speeds);
		var spells = SceneKit.Group(g, "Spells", true);
		game.HailOfArrowsToggle = Spell(spells, "HailOfArrows", out game.HailOfArrowsGlow, out game.HailOfArrowsReload);
		game.FireballToggle = Spell(spells, "Fireball", out game.FireballGlow, out game.FireballReload);
		game.PoisonBottlesToggle = Spell(spells, "PoisonBottles", out game.PoisonBottlesGlow, out game.PoisonBottlesReload);
		game.FrostnovaToggle = Spell(spells, "Frostnova", out game.FrostnovaGlow, out game.FrostnovaReload);
		var arena = SceneKit.Obj("ArenaSpell", g);
		game.ArenaToggle = SceneKit.Toggle(arena.transform, "ArenaToggle");
		game.ArenaGlow = SceneKit.Add<Image>("ArenaGlow", game.ArenaToggle.transform);
		game.ArenaReload = SceneKit.Add<Image>("ArenaReload", game.ArenaToggle.transform);
		game.ArenaSliderObject = SceneKit.Obj("ArenaSliderObject", g, false);
		game.ArenaSlidebar = SceneKit.Add<Image>("ArenaSlidebar", game.ArenaSliderObject.transform);
		game.OutroStoryObj = SceneKit.Obj("OutroStoryObj", g, false);
		game.ContinuuOutro = SceneKit.Button(game.OutroStoryObj.transform, "ContinuuOutro");
		game.closeButton = SceneKit.Button(game.OutroStoryObj.transform, "closeButton");

		// 1 pause menu: its buttons on the panel; the campaign button's label sits on the button's parent.
		var menu = View<MenuGameView>(r, "MenuGameView", "Paused", standard);
		menu.restartButton = SceneKit.Button(standard.transform, "restartButton", "Restart");
		menu.settingsButton = SceneKit.Button(standard.transform, "settingsButton", "Settings");
		var map = SceneKit.Obj("CampaignMap", standard.transform).transform;
		SceneKit.Label(map, "Text");
		menu.campaignButton = SceneKit.Button(map, "campaignButton");
		menu.mainMenuButton = SceneKit.Button(standard.transform, "mainMenuButton", "Main Menu");
		menu.CampainToggleSprite = SceneKit.Arts("CampaignMap", 2);
		menu.HordeToggleSprite = SceneKit.Arts("HordeMap", 2);
		menu.ArenaToggleSprite = SceneKit.Arts("ArenaMap", 2);
		menu.colorTitle = Color.white;

		// 2 settings; the first Image of each toggle is its swapped graphic.
		var options = View<OptionView>(r, "OptionView", "Settings", standard);
		options.isGameMode = true;
		SceneKit.Sound(options);

		// 3..9 results; their TopPanel (hidden on show) is their own.
		var win = View<WinCampaignView>(r, "WinCampaignView", "Victory!", null);
		win.WinLosePanel = Panel(win.transform, "Mission", out win.nrMission, out win.winLoseImage);
		win.winLoseSprites = SceneKit.Arts("Difficulty", 3);
		View<GenericViews>(r, "WinIntermediate", "", null);
		var winArena = View<WinArenaView>(r, "WinArenaView", "Arena cleared!", null);
		winArena.WinLosePanel = Panel(winArena.transform, "", out winArena.nrMission, out winArena.winLoseImage);
		View<GenericViews>(r, "WinArenaIntermediate", "", null);
		var lose = View<LoseCampaignView>(r, "LoseCampaignView", "Defeat", null);
		lose.WinLosePanel = Panel(lose.transform, "Mission", out lose.nrMission, out lose.winLoseImage);
		lose.HardAndYouTubeChannel = SceneKit.Label(lose.transform, "HardAndYouTubeChannel", "Too hard? Watch how this mission is won on our YouTube channel.");
		SceneKit.Button(lose.WinLosePanel.transform, "youTubeButton", "Walkthrough video").onClick.AddListener(lose.OpenYouTubeChannel);
		// ActivateRestartMenuCampaign shows and hides each button's parent.
		lose.restartButton = SceneKit.Button(SceneKit.Obj("Restart", lose.transform).transform, "restartButton", "Restart");
		lose.campaignButton = SceneKit.Button(SceneKit.Obj("Campaign", lose.transform).transform, "campaignButton", "Campaign Map");
		lose.mainMenuButton = SceneKit.Button(SceneKit.Obj("MainMenu", lose.transform).transform, "mainMenuButton", "Main Menu");
		var loseHorde = View<LoseHordeView>(r, "LoseHordeView", "The village has fallen", null);
		loseHorde.colorTitle = Color.white;
		var loseArena = View<LoseArenaView>(r, "LoseArenaView", "Defeat", null);
		loseArena.WinLosePanel = Panel(loseArena.transform, "", out loseArena.nrMission, out loseArena.winLoseImage);

		// The level intro panel (OpenNotification).
		window.NotificationPanel = SceneKit.Obj("NotificationPanel", r, false);
		window.TitleLevel = SceneKit.Label(window.NotificationPanel.transform, "TitleLevel");
		window.DescriptionLevel = SceneKit.Label(window.NotificationPanel.transform, "DescriptionLevel");
		window.ContinuuDescription = SceneKit.Button(window.NotificationPanel.transform, "ContinuuDescription", "Continue");
		return root;
	}

	static Text Stat(Transform parent, string name)
	{
		SceneKit.Label(parent, name + "Label", name);
		return SceneKit.Label(parent, "Game" + name, "0");
	}

	static Toggle Spell(ToggleGroup group, string name, out Image glow, out Image reload)
	{
		var toggle = SceneKit.Toggle(group.transform, name + "Toggle", group);
		glow = SceneKit.Add<Image>(name + "Glow", toggle.transform);
		reload = SceneKit.Add<Image>(name + "Reload", toggle.transform);
		return toggle;
	}

	static T View<T>(Transform parent, string name, string title, GameObject standard) where T : GenericViews
	{
		var view = SceneKit.Add<T>(name, parent);
		view.titleView = title;
		view.standardViewPrefab = standard;
		return view;
	}

	static GameObject Panel(Transform view, string label, out Text mission, out Image image)
	{
		var panel = SceneKit.Obj("WinLosePanel", view, false);
		SceneKit.Label(panel.transform, "MissionLabel", label);
		mission = SceneKit.Label(panel.transform, "nrMission");
		image = SceneKit.Add<Image>("winLoseImage", panel.transform);
		return panel;
	}
}
