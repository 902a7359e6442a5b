/*
 * Builds the campaign window prefab in code: a root object under the prefabs transform holding the
 * window controller, its eight tab toggles and one child view per screen, each wired to the fields
 * its component reads. Build adds the views in a fixed order that the view index enums rely on,
 * and fills each view's lists and sprite arrays as it goes. Put does most of the wiring: it makes
 * a child per field name and stores that child or a new component of the field's type, so later
 * lines reach nested parts through fields it set. Lore is public and builds the Orcopedia view on
 * its own.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The campaign window prefab (Windows.CampainWindow) and its views, in the index order the code opens.</summary>
public static class CampaignWindowScene
{
	public static GameObject Build(Transform prefabs)
	{
		var root = SceneKit.Obj("CampainWindow", prefabs, false);
		root.AddComponent<Animation>();
		var window = root.AddComponent<CampaignMenuWindowViewController>();
		Transform r = root.transform;
		// The eight toggles are tabs: turning one on turns the others off; the one on can be turned off.
		var toggles = new[] { "menuToggle", "shopToggle", "orcopediaViewToggle", "spellViewToggle", "achievementsViewToggle", "leaderboardsViewToggle", "tutorialsViewToggle", "talentsToggle" };
		Put(window, r, toggles);
		var tabs = SceneKit.Group(r, "Toggles", true);
		// Only the eight tab toggles exist under r at this point, so they alone join the tab
		// group; moving this below the views would also pull in the difficulty toggles and
		// overwrite their own group.
		foreach (var t in r.GetComponentsInChildren<Toggle>(true)) t.group = tabs;

		// 0 campaign map: one slot per level plus the poll ship's slot.
		var map = SceneKit.Add<MapView>("MapView", r);
		// i runs 1 to 16: slots Level1 to Level15 for the fifteen CampaignLevel entries, then i ==
		// 16 becomes ShipSlot.
		map.levelPositionGO = Enumerable.Range(1, 16).Select(i => SceneKit.Obj(i < 16 ? "Level" + i : "ShipSlot", map.transform)).ToArray();
		map.mapButtonPrefab = SceneKit.Button(prefabs, "LevelButton", "").gameObject;
		// Four star sprites, as many as Difficulty has values from None (0 stars) to Hard (3).
		map.DifficultyStars = SceneKit.Arts("Stars", 4);
		var ship = SceneKit.Button(prefabs, "PollShip");
		ship.gameObject.AddComponent<Animator>();
		SceneKit.Add<Image>("Glow", ship.transform);
		map.PoolObj = ship.gameObject;
		// Views take their index from this order: MapView, MapHordeModeView and MapArenaView are 0
		// to 2 as in CampaignViewsEnum, and adding a view before another shifts every later index.
		SceneKit.Add<MapHordeModeView>("MapHordeModeView", r);
		SceneKit.Add<MapArenaView>("MapArenaView", r);

		// 3 shop: the raven panel replaces the shop panel until the next click.
		var shop = SceneKit.Add<ShopView>("ShopView", r);
		// ShopViewPanel is set here first; the raven panel and the two share buttons below both
		// reach it through the field.
		Put(shop, shop.transform, "ShopViewPanel");
		// Made inactive; RavensWins and WinPanelView are the same object, and it keeps a link back
		// to the panel it swaps with.
		shop.RavensWins = SceneKit.Add<RavensWin>("WinPanelView", shop.transform, false);
		shop.WinPanelView = shop.RavensWins.gameObject;
		shop.RavensWins.ShopViewPanel = shop.ShopViewPanel;
		Put(shop, shop.ShopViewPanel.transform, "shareThisGameButton", "inviteAFriendButton");

		// Index 4, the Orcopedia of CampaignMenuWindows.
		Lore(r);

		// 5 spells: one card per SpellName, saved inactive.
		var spells = SceneKit.Add<SpellView>("SpellView", r);
		string[] spellNames = { "Hail of Arrows", "Fireball", "Poison Bottles", "Frost Nova" };
		spells.SpellsPrefab = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			// spells.Cost.Spells is not created here, so it must already hold at least four
			// entries or this index throws; each spell gets four upgrade levels priced 2, 4, 6 and
			// 8.
			spells.Cost.Spells[i] = new Cost { levels = new byte[] { 2, 4, 6, 8 } };
			var card = SceneKit.Add<SpellPrefab>(((SpellName)i).ToString(), spells.transform, false);
			card.Name = (SpellName)i;
			// spellNames pairs with SpellName by position only, so the two orders must agree.
			card.NameText = spellNames[i];
			card.rankSprites = SceneKit.Arts("Rank", 4);
			card.upgradeButtonSprites = SceneKit.Arts("Upgrade", 4);
			Put(card, card.transform, "SpellInfoObject", "SpellUpgradeCost", "Title", "TextContext", "SpellImage");
			// These two Put calls use objects the previous one made, so they must follow it.
			Put(card, card.SpellInfoObject.transform, "UpgradeButton");
			Put(card, card.SpellUpgradeCost.transform, "SpellUpgradeCostText", "ConfirmButton", "CloseButton");
			card.SpellUpgradeCost.SetActive(false);
			spells.SpellsPrefab[i] = card.gameObject;
		}

		// 6 menu (music, sound, main menu); the first Image of each toggle is its swapped graphic.
		var menu = SceneKit.Add<MenuCampaignView>("MenuCampaignView", r);
		SceneKit.Sound(menu);

		// 7 difficulty.
		var difficulty = SceneKit.Add<DifficultyView>("DifficultyView", r);
		var group = SceneKit.Group(difficulty.transform, "Difficulties");
		// The difficulty toggles share a group of their own, made after the tab toggles were
		// grouped.
		difficulty.easyDifficultyToggle = SceneKit.Toggle(difficulty.transform, "easyDifficultyToggle", group);
		difficulty.mediumDifficultyToggle = SceneKit.Toggle(difficulty.transform, "mediumDifficultyToggle", group);
		difficulty.hardDifficultyToggle = SceneKit.Toggle(difficulty.transform, "hardDifficultyToggle", group);
		SceneKit.Add<DifficultyHordeModeView>("DifficultyHordeModeView", r);

		// 9 achievements: rows from the prefab; tab Images (child 0 an Image) and rank frames by enum.
		var achievements = SceneKit.Add<AchievementsView>("AchievementsView", r);
		// The row lives under prefabs, not the window, so it stays a template outside the view's
		// hierarchy.
		var row = SceneKit.Add<AchievementGUI>("AchievementRow", prefabs);
		Put(row, row.transform, "frameImage", "imageAchivement", "titleAchievement", "textAchievement", "shareButton", "sharePanel");
		Put(row, row.sharePanel.transform, "facebookButtonShare");
		row.sharePanel.SetActive(false);
		achievements.achivementPrefab = row.gameObject;
		achievements.rankAchievements = SceneKit.Arts("RankFrame", 3);
		Put(achievements, achievements.transform, "campaignPanel", "hordePanel", "arenaPanel");
		// Put gave each panel button an Image; the lambda adds a Tab child Image but returns the
		// button's own image, and ToArray runs it at once.
		achievements.leftButtons = new[] { achievements.campaignPanel, achievements.hordePanel, achievements.arenaPanel }
			.Select(b => { SceneKit.Add<Image>("Tab", b.transform); return b.image; }).ToArray();
		achievements.titleColor = achievements.contentColor = Color.white;
		achievements.grayColor = Color.gray;

		// 10 towers: one card per TowerName, saved inactive.
		var towers = SceneKit.Add<TowersView>("TowersView", r);
		towers.TowersPrefab = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			var card = SceneKit.Add<TowerViewPrefab>(((TowerName)i).ToString(), towers.transform, false);
			card.Name = (TowerName)i;
			// Three rank sprites, one per tower level.
			card.rankSprites = SceneKit.Arts("Rank", 3);
			card.NextButtonSprites = SceneKit.Arts("Next", 2);
			card.PreviousButtonSprites = SceneKit.Arts("Previous", 2);
			Put(card, card.transform, "PreviousLevelButton", "NextLevelButton", "Title");
			// Set only after Put made Title; TowerName.Arrow, for one, gives "Arrow Tower".
			card.Title.text = (TowerName)i + " Tower";
			towers.TowersPrefab[i] = card.gameObject;
		}

		// 11 talents: a plain view holding the panel, one tab per tower.
		var talents = SceneKit.Add<DefenseTalendsPanel>("DefenseTalendsPanel", SceneKit.Add<GenericViews>("TalentsView", r).transform);
		// The panel sits inside the GenericViews object, which takes index 11; TowerName.Arrow
		// yields a button named ArrowTalents.
		talents.leftButtons = Enum.GetNames(typeof(TowerName)).Select(n => SceneKit.Button(talents.transform, n + "Talents")).ToArray();
		talents.backgroundsSpites = SceneKit.Arts("TalentsBackground", 4);

		// 12 arena missions in ArenaBundle order.
		var arena = SceneKit.Add<SelectArenaModeView>("SelectArenaModeView", r);
		// i stops at 4, so None gets no mission; the title turns underscores into spaces, so
		// Whack_A_Hooman becomes "Whack A Hooman". The description uses the dictionary indexer, so
		// each of the five arenas needs an entry or it throws.
		for (int i = 0; i < 5; i++)
			arena.arenaMissions.Add(new ArenaSelectMision { titleMissionArena = ((ArenaBundle)i).ToString().Replace('_', ' '),
				descriptionMissionArena = Messages.arenaLevelTutorials[(ArenaBundle)i].Trim(), rewardMissionArena = 5 });

		// 13 campaign options, then the views nothing opens.
		SceneKit.Sound(SceneKit.Add<OptionView>("OptionView", r));
		SceneKit.Add<PoolWindowController>("PoolWindowController", r);
		SceneKit.Add<SelectTowersView>("SelectTowersView", r);
		SceneKit.Add<SelectSpellsView>("SelectSpellsView", r);

		// The map tutorial: one highlight per EnumType.MapTutorial step.
		var tutorial = SceneKit.Add<TutorialCampaignMap>("TutorialCampaignMap", r);
		// One TutorialElement on a new Image object per MapTutorial name, in enum order.
		tutorial.ElementImages = Enum.GetNames(typeof(EnumType.MapTutorial))
			.Select(n => SceneKit.Add<Image>(n, tutorial.transform).gameObject.AddComponent<TutorialElement>()).ToArray();

		// The towers view's handler, joined as the inspector would to a ninth button.
		SceneKit.Button(r, "towersViewButton").onClick.AddListener(() => window.OnOpenTowerView(true));
		return root;
	}

	/// <summary>The Orcopedia: shelf, four books (child 1 the content page) and the pages 0-3 enemies, 4-8 towers.</summary>
	public static LoreView Lore(Transform parent)
	{
		var lore = SceneKit.Add<LoreView>("LoreView", parent);
		lore.gameObject.AddComponent<Animation>();
		Put(lore, lore.transform, "backButton", "enemiesButton", "towersButton", "campaignStoryButton", "creditsButton",
			"FirstBook", "EnemiesBook", "TowersBook", "StoryBook", "CreditsBook", "LastBooks");
		lore.BookButtons = new[] { lore.enemiesButton, lore.towersButton, lore.campaignStoryButton, lore.creditsButton };
		foreach (var book in new[] { lore.FirstBook, lore.EnemiesBook, lore.TowersBook, lore.StoryBook, lore.CreditsBook, lore.LastBooks })
		{
			book.AddComponent<Image>();
			// Cover is made first and Content second, so GetChild(1) below finds each book's
			// content page.
			SceneKit.Obj("Cover", book.transform);
			SceneKit.Obj("Content", book.transform, false);
		}
		Transform enemies = lore.EnemiesBook.transform.GetChild(1), towers = lore.TowersBook.transform.GetChild(1);
		// These Puts need the content pages found above, and NormalStats must exist before its
		// stats are put in it.
		Put(lore, enemies, "dangerousTower", "dangerousTowerName", "dangerousTowerInfo", "enemyName", "infoEnemy", "NextEnemies", "PreviousEnemies");
		Put(lore, towers, "towerImage", "towerTitleImage", "towerName", "infoTower", "NormalStats", "StatsForFactory", "NextTowers", "PreviousTowers");
		Put(lore, lore.NormalStats.transform, "rangeText", "rangeValue", "speedText", "speedValue", "damageText", "damageValue", "splashText", "splashValue");
		lore.SpineGameObjects = Enum.GetNames(typeof(EnemyType)).Select(n => SceneKit.Obj(n, enemies)).ToArray();
		// Nine entries, one per page; pages 0 to 3 are enemies and hold null, while i = 4 makes
		// TowerAnimation4 on the towers page.
		lore.TowersAnimation = Enumerable.Range(0, 9).Select(i => i < 4 ? null : SceneKit.Obj("TowerAnimation" + i, towers)).ToArray();
		// i below 4 puts Page1 to Page4 on the enemies page, Page5 to Page9 on the towers page.
		lore.PageNumbers = Enumerable.Range(0, 9).Select(i => SceneKit.Add<Image>("Page" + (i + 1), i < 4 ? enemies : towers)).ToArray();
		// Four EnemyType names plus five titles make nine, one per page.
		lore.loreTitleTexts = Enum.GetNames(typeof(EnemyType)).Concat(new[] { "Arrow Tower", "Cannon Tower", "Poison Tower", "Tesla Tower", "Factory House" }).ToArray();
		lore.loreContaintTexts = Enumerable.Repeat("", 9).ToArray();
		lore.dangerTowersInfo = Enumerable.Repeat("", 4).ToArray();
		lore.dangerTowersImages = SceneKit.Arts("DangerTower", 4);
		lore.loreImages = SceneKit.Arts("Lore", 9);
		lore.towerImagesTitleRef = SceneKit.Arts("TowerTitle", 9);
		lore.BackButtons = SceneKit.Arts("Back", 2);
		return lore;
	}

	/// <summary>Sets c's engine-object fields to new children of parent named after them (Selectables get an Image).</summary>
	static void Put(Component c, Transform parent, params string[] fields)
	{
		foreach (string n in fields)
		{
			// Each name must be a field of c's type, since the field is looked up by the same
			// string the child is named after.
			var f = SceneKit.Field(c.GetType(), n);
			var g = SceneKit.Obj(n, parent);
			// The Image is added before the Selectable, so a Button or Toggle field gets a graphic
			// on its own object.
			if (typeof(Selectable).IsAssignableFrom(f.FieldType)) g.AddComponent<Image>();
			// A GameObject field takes the child itself; any other field gets a new component of
			// exactly its type.
			f.SetValue(c, f.FieldType == typeof(GameObject) ? g : (object)g.AddComponent(f.FieldType));
		}
	}
}
