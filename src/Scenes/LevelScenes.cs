/*
 * Builds in code every level prefab and the shared prefabs they point to: shot effects, towers,
 * enemies, spell effects, build tiles and arena items. It then builds fifteen campaign levels, one
 * horde level and five arenas through Level<T> and stores them in GameManager's arrays. The static
 * effect fields are filled at the top of Build and read by Tower, so every Tower call, including
 * the tutorial's, must come after them. Tiles hold the tower prefabs and levels hold a tile, so
 * towers are built before tiles and tiles before levels.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level prefabs (inactive, under prefabs) and the prefabs they use. One plain layout for every level: a straight
/// road of waypoints every 4 units from (-12, 0) to the village at (12, 0), ten build tiles beside it at x -8, -4, 0,
/// 4, 8 and y 2 (Tile0..4) and -2 (Tile5..9), the ammo factory at (0, -6) (the host's "tap X Y" hits them at those
/// points; arena portals open along the road's first half). Inside a level the managers come first:
/// GameSpeeds clears the game view's speed and go-now listeners before ResourcesManager adds its go-now listener, and
/// SpellManager sets its spell listeners before the arena items add theirs.
/// </summary>
public static class LevelScenes
{
	/// <summary>
	/// Physics layer of the tiles and the ammo factory; the masks of TowerManager and the watcher
	/// are built from it as 1 &lt;&lt; 8 = 256, so they follow any change.
	/// </summary>
	const int TileLayer = 8;
	/// <summary>
	/// Shared by every tower view; each one gets the same arrays rather than a copy.
	/// </summary>
	static GameObject[] fireEffects, towerParticles;
	static GameObject projectile;

	/// <summary>
	/// Index 0..3 is cast to TowerName, EnemyType and SpellName in turn, so each of those enums
	/// needs its first four values in the order the tile buttons list.
	/// </summary>
	public static void Build(Transform prefabs, GameManager gameManager)
	{
		// Shot effects (one per tower level, four direction children) and projectiles: blank art, kept inactive.
		fireEffects = new GameObject[3];
		// One effect per tower level: i = 0..2 gives FireEffect1..FireEffect3.
		for (int i = 0; i < 3; i++)
		{
			fireEffects[i] = SceneKit.Obj("FireEffect" + (i + 1), prefabs, false);
			foreach (var d in new[] { "BottomLeft", "BottomRight", "TopLeft", "TopRight" }) SceneKit.Obj(d, fireEffects[i].transform);
		}
		projectile = SceneKit.Obj("Projectile", prefabs, false);
		// Three particle systems, turned into their GameObjects because TowerView takes
		// GameObjects.
		towerParticles = Array.ConvertAll(SceneKit.Many<ParticleSystem>(prefabs, "TowerParticles", 3), p => p.gameObject);

		var towers = new GameObject[4];
		var enemies = new GameObject[4];
		var spells = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			towers[i] = Tower(prefabs, (TowerName)i).gameObject;
			enemies[i] = Enemy(prefabs, (EnemyType)i);
			// The enum name plus "Spell" names the object, and Spell keeps the same index.
			var spell = SceneKit.Add<SpellEffect>((SpellName)i + "Spell", prefabs);
			spell.Spell = (SpellName)i;
			spells[i] = spell.gameObject;
		}
		// This one plain tile serves every campaign level, the horde and four of the five arenas.
		var tile = Tile(prefabs, "Tile", towers, false);

		// Fifteen campaign roots; the name of CampaignLevel i names each root, the same name
		// EditorScene uses for its JSON path.
		gameManager.levelCampaignPrefabs = new GameObject[15];
		for (int i = 0; i < 15; i++)
		{
			var level = Level<LevelManager>(prefabs, ((CampaignLevel)i).ToString(), tile, enemies, spells);
			SceneKit.Add<RiverSound>("River", level.transform);
			// Only the first campaign level gets the tutorial.
			if (i == 0) Tutorial(prefabs, level.transform);
			gameManager.levelCampaignPrefabs[i] = level.gameObject;
		}

		var horde = Level<HordeManager>(prefabs, "HordeLevel", tile, enemies, spells);
		// The level root is inactive, so includeInactive must be true or the ResourcesManager
		// under Managers is not found.
		horde.GetComponentInChildren<ResourcesManager>(true).gameObject.AddComponent<HordeModeRanking>();
		gameManager.hordeModePrefab = horde.gameObject;

		// One portal prefab, shared by every arena's ArenaPortals.
		var portal = SceneKit.Add<PortalAnimation>("Portal", prefabs);
		portal.gameObject.AddComponent<SpriteRenderer>();
		portal.anim = portal.gameObject.AddComponent<Animator>();
		// Random spells are drawn between Rank1 and Rank4.
		var spellRandomizer = SceneKit.Add<SpellRandomizer>("SpellRandomizer", prefabs);
		spellRandomizer.MinimumRank = SpellRank.Rank1;
		spellRandomizer.MaximumRank = SpellRank.Rank4;
		var randomizer = SceneKit.Add<ArenaRandomizer>("Randomizer", prefabs);
		randomizer.SpellsRandomized = spellRandomizer.gameObject;
		// The special item of each arena (ArenaBundle order); the giants have none to cast.
		var items = new[] { Watcher(prefabs), ArenaItem<ArenaEnlargeEnemies>(prefabs, "Enlarge", 20).gameObject,
			SceneKit.Obj("GiantItem", prefabs), Mallet(prefabs), randomizer.gameObject };
		// Tile for the RandomTowers arena only: its buttons pick a tower level instead of a tower
		// type.
		var randomTile = Tile(prefabs, "RandomTile", towers, true);

		// Five arenas; index i cast to ArenaBundle names each arena and picks its tile.
		gameManager.arenaModePrefab = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			var arena = Level<ArenaManager>(prefabs, "Arena_" + (ArenaBundle)i, i == (int)ArenaBundle.RandomTowers ? randomTile : tile, enemies, spells);
			// Arenas unlock all four towers at rank 3 and all four spells at rank 2 here, instead
			// of from JSON.
			arena.Towers = new TowerUnlocked[4];
			arena.Spells = new SpellCampaignUnlock[4];
			for (int k = 0; k < 4; k++)
			{
				arena.Towers[k] = new TowerUnlocked { Name = (TowerName)k, Rank = 3 };
				arena.Spells[k] = new SpellCampaignUnlock { Spell = new SpellUnlocked { Name = (SpellName)k, Rank = 2 }, IsUnlocked = true };
			}
			arena.RewardMedallions = 5;
			SceneKit.Add<ArenaPortals>("ArenaPortals", arena.transform).Portal = portal.gameObject;
			// Every arena gets the same five-item array, listed in ArenaBundle order.
			SceneKit.Add<ArenaSpecialItems>("ArenaSpecialItems", arena.transform).SpecialItems = items;
			gameManager.arenaModePrefab[i] = arena.gameObject;
		}
	}

	/// <summary>
	/// Builds one inactive level root with its wave manager, the Managers object, the tiles, the
	/// ammo factory and the road. Because the root is inactive, Awake on the added components waits
	/// until the level is activated, so LevelManager's Awake does not read GameManager while the
	/// prefabs are built.
	/// </summary>
	static T Level<T>(Transform prefabs, string name, GameObject tile, GameObject[] enemies, GameObject[] spells) where T : WaveManager<T>
	{
		var root = SceneKit.Obj(name, prefabs, false).transform;
		var manager = root.gameObject.AddComponent<T>();
		manager.enemyPrefabs = enemies;
		var managers = SceneKit.Obj("Managers", root);
		managers.AddComponent<GameSpeeds>();
		managers.AddComponent<ResourcesManager>();
		var spellManager = managers.AddComponent<SpellManager>();
		spellManager.spellPrefabs = spells;
		// Writes into spellRankSprites by index, so that array must already hold at least four
		// entries; each spell gets four rank sprites.
		for (int i = 0; i < 4; i++) spellManager.spellRankSprites[i] = new SpellSpriteArray { spellLevels = SceneKit.Arts((SpellName)i + "Rank", 4) };
		spellManager.FrostnovaScreenEffect = SceneKit.Many<Image>(SceneKit.Obj("FrostnovaScreenEffect", root).transform, "Frost", 2);

		// The tiles replace the slots at Start; the selection starts on a hidden stand-in (no placeholder among the tiles).
		var tiles = SceneKit.Obj("Tiles", root);
		var towerManager = tiles.AddComponent<TowerManager>();
		// Raycasts then hit only objects on layer 8: the tiles and the ammo factory.
		towerManager.gameLayer = 1 << TileLayer;
		SceneKit.Wire(towerManager, "TileSelected", SceneKit.Obj("NoTileSelected", root, false));
		tiles.AddComponent<LevelTiles>().tilePrefab = tile;
		// Column i % 5 gives x = -8 + 4 * column, and rows are y = 2 for i < 5 and -2 otherwise;
		// for example, i = 7 is column 2, at (0, -2).
		for (int i = 0; i < 10; i++) SceneKit.Obj("Slot" + i, tiles.transform).transform.localPosition = new Vector3(-8 + 4 * (i % 5), i < 5 ? 2 : -2, 0);

		// The ammo factory: its menu active at Start, then the level 1..3 particles before the medallions one.
		var f = SceneKit.Obj("AmmoFactory", root, true, "factory");
		// On the tile layer so TowerManager's mask also hits the factory.
		f.layer = TileLayer;
		f.transform.localPosition = new Vector3(0, -6, 0);
		// A 3 by 3 touch area centred on (0, -6).
		f.AddComponent<BoxCollider2D>().size = new Vector2(3, 3);
		var factory = f.AddComponent<AmmoFactory>();
		factory.FactoryCurrentSprite = f.AddComponent<SpriteRenderer>();
		factory.FactoryLevelSprites = SceneKit.Arts("Factory", 3);
		// Indexed by factory level: the first level costs 0 and gives 10 income, the third costs
		// 300 and gives 25.
		factory.AmmoUpgradeCost = new[] { 0, 150, 300 };
		factory.AmmoIncomeUpgrade = new[] { 10, 15, 25 };
		factory.HealthUpgradeCost = 50;
		var view = factory.factoryMenu = SceneKit.Add<AmmoFactoryView>("AmmoFactoryView", f.transform);
		view.UpgradeButton = SceneKit.Button(view.transform, "UpgradeButton", "Upgrade factory");
		view.UpgradeText = SceneKit.Label(view.UpgradeButton.transform, "UpgradeText");
		view.HealthButton = SceneKit.Button(view.transform, "HealthButton", "Buy health");
		view.HealthText = SceneKit.Label(view.HealthButton.transform, "HealthText");
		SceneKit.Many<ParticleSystem>(f.transform, "LevelParticles", 3);
		factory.medalionsIncomeParticle = SceneKit.Add<ParticleSystem>("MedallionsIncomeParticle", f.transform);
		// The label sits on the level root, outside the factory; LevelManager.Win writes "+N"
		// medallions into it.
		factory.MedallionsIncomeText = SceneKit.Label(root, "MedallionsText");
		factory.MedallionsIncomeText.gameObject.AddComponent<Animation>();

		var path = SceneKit.Obj("WayPoints", root).transform;
		// Seven points at x = -12 + 4i: i = 0 is -12, where enemies start, and i = 6 is 12, the
		// village. They are added to WayPoints in that order.
		for (int i = 0; i < 7; i++)
		{
			var point = SceneKit.Obj("WayPoint" + i, path).transform;
			point.localPosition = new Vector3(-12 + 4 * i, 0, 0);
			manager.WayPoints.Add(point);
		}
		return manager;
	}

	/// <summary>
	/// With random, it adds a TileRandomizer with three level buttons; otherwise a TileBuild with
	/// one button per tower in TowerName order. Both take the same tower prefabs.
	/// </summary>
	static GameObject Tile(Transform prefabs, string name, GameObject[] towers, bool random)
	{
		var tile = SceneKit.Obj(name, prefabs, true, "tile");
		tile.layer = TileLayer;
		tile.AddComponent<BoxCollider2D>().size = new Vector2(3, 1.8f);
		tile.AddComponent<AudioSource>();
		var menu = SceneKit.Obj("TileMenu", tile.transform, false, "tile_menu");
		TileBuild build = random ? menu.AddComponent<TileRandomizer>() : menu.AddComponent<TileBuild>();
		build.BuildPanel = SceneKit.Obj("BuildPanel", menu.transform);
		build.ModifyPanel = SceneKit.Obj("ModifyPanel", menu.transform, false);
		var names = random ? new[] { "BuildLevel1", "BuildLevel2", "BuildLevel3" } : new[] { "BuildArrow", "BuildCannon", "BuildPoison", "BuildTesla" };
		// The buttons carry no label text.
		build.buttonBuildTowers = Array.ConvertAll(names, n => SceneKit.Button(build.BuildPanel.transform, n, ""));
		build.towerPrefabs = towers;
		// True only for the random tile, which also needs its level sprites for normal, pressed
		// and gray states.
		if (build is TileRandomizer randomizer)
		{
			randomizer.LevelsNormal = SceneKit.Arts("LevelNormal", 3);
			randomizer.LevelsPressed = SceneKit.Arts("LevelPressed", 3);
			randomizer.LevelsGray = SceneKit.Arts("LevelGray", 3);
		}
		return tile;
	}

	// A tower; its buttons sit in TowerMenu, which TileBuild shows while the tile's menu is open.
	static TowerController Tower(Transform parent, TowerName type)
	{
		// The object is named after the type, e.g. ArrowTower.
		var go = SceneKit.Obj(type + "Tower", parent);
		TowerController tower;
		switch (type)
		{
			case TowerName.Arrow: tower = go.AddComponent<ArrowTowerController>(); break;
			case TowerName.Cannon: tower = go.AddComponent<CannonTowerController>(); break;
			case TowerName.Poison: tower = go.AddComponent<PoisonTowerController>(); break;
			// Tesla and any value past the first three fall here.
			default: tower = go.AddComponent<TeslaTowerController>(); break;
		}
		// This code adds no CircleCollider2D or TowerView itself; it expects both on the object
		// once the controller is added. The collider is made a trigger so the range reports
		// overlaps instead of pushing bodies.
		go.GetComponent<CircleCollider2D>().isTrigger = true;
		var view = go.GetComponent<TowerView>();
		Transform t = go.transform;
		view.TowerSprite = SceneKit.Add<SpriteRenderer>("TowerSprite", t);
		SceneKit.Add<ParticleSystem>("Particles", view.TowerSprite.transform);
		view.GlowSprite = SceneKit.Add<SpriteRenderer>("GlowSprite", t);
		view.TowerSleeping = SceneKit.Add<SpriteRenderer>("TowerSleeping", t, false);
		SceneKit.Label(view.TowerSleeping.transform, "Text", "Zzz");
		view.TowerLowAmmo = SceneKit.Add<SpriteRenderer>("TowerLowAmmo", t, false);
		SceneKit.Label(view.TowerLowAmmo.transform, "Text", "Low ammo");
		// Three sprites each, one per tower level.
		view.UpgradeSprites = SceneKit.Arts("Tower", 3);
		view.GlowSprites = SceneKit.Arts("Glow", 3);
		// The statics filled at the top of Build; they are null if Tower runs before that.
		view.TowerParticles = towerParticles;
		view.RadiusObject = SceneKit.Obj("Radius", t, false);
		view.firingEffects = fireEffects;
		view.projectiles = projectile;
		view.LowAmmoObject = SceneKit.Obj("LowAmmo", t, false);
		view.AmmoBarObject = SceneKit.Obj("AmmoFill", SceneKit.Obj("AmmoBar", t).transform);
		var menu = SceneKit.Obj("TowerMenu", t, false).transform;
		view.FiringButton = SceneKit.Button(menu, "FiringButton", "Sleep/Wake");
		view.ReloadButton = SceneKit.Button(menu, "ReloadButton", "Reload");
		view.ConstructionButton = SceneKit.Button(menu, "ConstructionButton", "Build");
		view.UpgradeButton = SceneKit.Button(menu, "UpgradeButton", "Upgrade");
		view.UpgradeText = SceneKit.Label(view.UpgradeButton.transform, "UpgradeText");
		view.SellButton = SceneKit.Button(menu, "SellButton", "Sell");
		view.SellText = SceneKit.Label(view.SellButton.transform, "SellText");
		// A new tower shows only the firing, reload, construction and priority buttons.
		view.UpgradeButton.gameObject.SetActive(false);
		view.SellButton.gameObject.SetActive(false);
		view.PriorityButton = SceneKit.Button(menu, "PriorityButton", "Priority");
		view.PrioritySprites = SceneKit.Arts("Priority", 3);
		return tower;
	}

	static GameObject Enemy(Transform prefabs, EnemyType type)
	{
		// Each enemy type gets its own prefab named after its EnemyType.
		var go = SceneKit.Obj(type.ToString(), prefabs, true, "enemy");
		go.AddComponent<EnemyController>().Type = type;
		go.AddComponent<CircleCollider2D>().radius = 0.5f;
		// The Rigidbody2D lets the enemy's collider raise trigger events against the towers'
		// trigger ranges.
		go.AddComponent<Rigidbody2D>();
		var mods = go.AddComponent<ArenaEnemyModifications>();
		Transform t = go.transform;
		// The first three sprites are the body and the shield bar's frame (the bar aligns with the third).
		SceneKit.Add<SpriteRenderer>("Body", t);
		SceneKit.Add<SpriteRenderer>("ShieldFrame", t);
		SceneKit.Add<SpriteRenderer>("ShieldBack", t);
		mods.shield.ShieldRenderer = SceneKit.Add<SpriteRenderer>("ShieldBar", t, false);
		mods.shield.ShieldParticles = SceneKit.Add<ParticleSystem>("ShieldParticles", t, false);
		// The rest sets the values of the shield, invisible, small and giant arena modifiers.
		mods.shield.ShieldRechargeCooldown = 5;
		SceneKit.Add<Spine.Unity.SkeletonAnimation>("Skeleton", t);
		mods.invisible.InvisibleAlphaValue = 51;
		mods.invisible.InvisibleTimeDelay = 2;
		mods.small.ModifiedSpeed = 1.5f;
		mods.small.ModifiedHP = 2;
		mods.small.EnemyShrinkScale = new Vector3(0.5f, 0.5f, 0.5f);
		mods.giant.GoldPerHit = 1;
		mods.giant.ModifiedSpeed = 1.5f;
		mods.giant.ModifiedHP = 3;
		mods.giant.EnemyGrowScale = new Vector2(2, 2);
		return go;
	}

	// An arena spell item; the toggle it binds at Start is the game view's (hidden stand-ins until then).
	static T ArenaItem<T>(Transform prefabs, string name, float cooldown) where T : ArenaSpellModel
	{
		// Cooldowns set here: Enlarge 20, Watcher 10, Mallet 5.
		var item = SceneKit.Add<T>(name, prefabs);
		item.Cooldown = cooldown;
		item.ToggleSpell = SceneKit.Toggle(item.transform, "ToggleSpell");
		// The item's own toggle and reload image start hidden.
		item.ToggleSpell.gameObject.SetActive(false);
		item.ToggleReload = SceneKit.Add<Image>("ToggleReload", item.transform, false);
		return item;
	}

	static GameObject Watcher(Transform prefabs)
	{
		// The buff prefab the watcher places; its trigger circle and radius object mark the area.
		var vision = SceneKit.Add<ArenaWatcherVision>("WatcherVision", prefabs);
		vision.Radius = vision.gameObject.AddComponent<CircleCollider2D>();
		vision.Radius.isTrigger = true;
		vision.RadiusObject = SceneKit.Obj("Radius", vision.transform);
		vision.WatcherBubble = SceneKit.Obj("WatcherBubble", vision.transform);
		vision.tower = SceneKit.Add<TowerView>("tower", vision.transform, false); // set to the buffed tower at the cast
		var watcher = ArenaItem<ArenaWatcher>(prefabs, "Watcher", 10);
		watcher.WatcherBuffPrefab = vision.gameObject;
		watcher.WatcherBuffRadius = 3;
		// The same tile-layer mask that TowerManager uses.
		watcher.gameLayer = 1 << TileLayer;
		return watcher.gameObject;
	}

	static GameObject Mallet(Transform prefabs)
	{
		// The mallet strikes through a trigger circle of radius 1.5; a Rigidbody2D is added so the
		// trigger reports contacts.
		var mallet = ArenaItem<ArenaMallet>(prefabs, "Mallet", 5);
		mallet.gameObject.AddComponent<Rigidbody2D>();
		mallet.MalletCollider = mallet.gameObject.AddComponent<CircleCollider2D>();
		mallet.MalletCollider.isTrigger = true;
		mallet.MalletCollider.radius = 1.5f;
		mallet.Mallet = SceneKit.Obj("Hammer", mallet.transform);
		mallet.MalletParticle = SceneKit.Add<ParticleSystem>("MalletParticle", mallet.transform);
		mallet.RadiusAnimation = SceneKit.Add<Animation>("RadiusAnimation", mallet.transform, false);
		// The charges counter is a separate prefab under prefabs, not a child of the mallet.
		var charges = SceneKit.Add<Image>("MalletCharges", prefabs);
		SceneKit.Label(charges.transform, "Charges");
		mallet.ChargesPrefab = charges.gameObject;
		return mallet.gameObject;
	}

	// Level 1: two ready-made (built, level-1) towers the catapults knock down, and the build and reload steps on Tile0.
	static void Tutorial(Transform prefabs, Transform level)
	{
		var tutorial = SceneKit.Add<TutorialLevelOne>("TutorialLevelOne", level);
		// Tile 0 is Slot0, at (-8, 2).
		tutorial.TutorialTile = 0;
		// Trigger type 0 is given to the build step and 1 to the reload step.
		tutorial.BuildTrigger = Trigger(prefabs, "BuildTrigger", 0);
		tutorial.ReloadTrigger = Trigger(prefabs, "ReloadTrigger", 1);
		// Two arrow towers at x = -11, y = 2 and -2, left of the first slots and beside the road
		// start at (-12, 0).
		foreach (int y in new[] { 2, -2 })
		{
			var tower = Tower(level, TowerName.Arrow);
			tower.Level = TowerLevel.Level1;
			tower.transform.localPosition = new Vector3(-11, y, 0);
			tower.gameObject.AddComponent<TowerCatapultDestroyTrigger>();
		}
	}

	static GameObject Trigger(Transform prefabs, string name, int type)
	{
		var trigger = SceneKit.Add<TileTriggerEvent>(name, prefabs, false);
		// tileTriggerType is set through reflection; Enum.ToObject turns the int into the field's
		// enum type, which SetValue needs because a boxed int does not match an enum field.
		var field = SceneKit.Field(typeof(TileTriggerEvent), "tileTriggerType");
		field.SetValue(trigger, Enum.ToObject(field.FieldType, type));
		trigger.HighlightTile = SceneKit.Add<SpriteRenderer>("HighlightTile", trigger.transform);
		// The "Tap here" label is created under prefabs, not under the trigger.
		trigger.HighlightBuildTower = SceneKit.Label(prefabs, name + "Highlight", "Tap here").gameObject;
		return trigger.gameObject;
	}
}
