using System;
using Invader.Net;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>Scene 1: the persistent objects and the window prefabs.</summary>
public static class MainScene
{
	public static void Build()
	{
		// Created inactive, so the window and level templates parented under it never run.
		// DontDestroyOnLoad keeps them across scene loads.
		var prefabs = SceneKit.Obj("Prefabs", null, false);
		Object.DontDestroyOnLoad(prefabs);
		// At z = -10 the camera sits in front of the objects at z = 0 that it looks at along +z.
		SceneKit.Obj("Main Camera", null, true, "MainCamera").AddComponent<Camera>().transform.position = new Vector3(0f, 0f, -10f);
		SceneKit.Add<EventSystem>("EventSystem");
		var background = SceneKit.Obj("Background", null, true, "background");
		var parallax = SceneKit.Add<Animator>("Parallax", background.transform);
		parallax.Play("parallax");
		// Name and tag are the same string. For example, "UI_AudioPack" gets 11 AudioSources, all
		// with the same loop flag.
		Pack("UI_AudioPack", 11, false);
		Pack("Tower_AudioPack", 6, false);
		Pack("Spell_AudioPack", 4, false);
		Pack("Other_AudioPack", 1, true);
		Pack("Music_Collection", 3, true);

		// Built inactive, then switched on in this order: Net's Start (Parse set-up) runs before GUIManager's.
		var gameManager = Root<GameManager>("GameManager");
		Root<Net.Net>("Net");
		Root<Net.CheckInternet>("CheckInternet");
		Root<MainThreads>("MainThreads").BackgroundAnimator = parallax;
		Loading(Root<LoadingController>("LoadingController"));
		Notifications(Root<NotificationController>("NotificationController"));
		Root<SoundManager>("SoundManager");
		Root<MusicManager>("MusicManager");
		var achievements = Root<AchievementsManager>("AchievementsManager");
		// Enum.GetValues sorts by underlying value. Sprite names use the position, not the value,
		// so the third name gets "Achievement2" and "AchievementLocked2".
		var names = (AchievementName[])Enum.GetValues(typeof(AchievementName));
		achievements.achievementsSprites = new AchievementsSprites[names.Length];
		for (int i = 0; i < names.Length; i++)
			achievements.achievementsSprites[i] = new AchievementsSprites { Name = names[i], Sprites = new AchievementSprites { ImageAchievement = SceneKit.Art("Achievement" + i), ImageAchievementLoked = SceneKit.Art("AchievementLocked" + i) } };
		Stories(Root<StoryController>("StoryController"));
		Tutorials(Root<TutorialsController>("TutorialsController"));
		Root<FacebookController>("FacebookController");
		Root<GoogleAnalyticsV4>("GoogleAnalytics");
		Root<FacebookHandler>("FacebookHandler");
		Root<NativeShare>("NativeShare");
		Root<PushNotificationController>("PushNotificationController");
		Root<LeaderboardController>("LeaderboardController");
		Root<FacebookLink>("FacebookLink");

		var gui = Root<GUIManager>("GUIManager");
		// GUIManager looks windows up by (int)Windows, so this list must keep the Windows enum
		// order.
		gui.windowsGO = new System.Collections.Generic.List<GameObject> {
			StartWindowScene.Build(prefabs.transform), MainMenuWindowScene.Build(prefabs.transform),
			CampaignWindowScene.Build(prefabs.transform), GameWindowScene.Build(prefabs.transform) };
		Potato(gui.windowsGO[(int)Windows.MainMenuWindow].transform);
		gui.LeaderboardsView = Leaderboards(gui.transform, prefabs.transform);
		LevelScenes.Build(prefabs.transform, gameManager);
		// The roots switch on in the order Root was called. They switch on only now, after every
		// field is wired, so each Awake sees filled references.
		foreach (var c in roots) c.gameObject.SetActive(true);
		// The list is static, so clearing it stops a second Build from switching on the components
		// of the first.
		roots.Clear();
		// The editor is built after the roots are switched on, so it takes no part in their
		// ordered activation.
		EditorScene.Build(SceneKit.Obj("Editor").transform, gameManager);
	}

	static readonly System.Collections.Generic.List<Component> roots = new System.Collections.Generic.List<Component>();

	/// <summary>
	/// Builds the component on an inactive object and queues it for the ordered switch-on in Build.
	/// </summary>
	static T Root<T>(string name) where T : Component
	{
		var c = SceneKit.Add<T>(name, null, false);
		roots.Add(c);
		return c;
	}

	static void Pack(string tag, int count, bool loop)
	{
		var go = SceneKit.Obj(tag, null, true, tag);
		for (int i = 0; i < count; i++) go.AddComponent<AudioSource>().loop = loop;
	}

	static void Loading(LoadingController loading)
	{
		var overlay = SceneKit.Add<Image>("Loading", loading.transform, false).gameObject;
		loading.loadingController = overlay;
		loading.imageBlack = SceneKit.Add<Image>("imageBlack", overlay.transform).gameObject;
		loading.imageMap = SceneKit.Add<Image>("imageMap", overlay.transform, false).gameObject;
	}

	// The nine pop-ups: each an inactive panel named after its NotificationController field.
	static void Notifications(NotificationController nc)
	{
		// The object name is the field name with its first letter raised, e.g.
		// "messageNotification" gives "MessageNotification". Member names passed to Wire are
		// strings, so a rename in the target type is not caught by the compiler.
		Transform Panel(string field, string title = "", string message = "")
		{
			var n = Of(field);
			var p = SceneKit.Add<Image>(char.ToUpper(field[0]) + field.Substring(1), nc.transform, false).transform;
			SceneKit.Wire(n, "notificationPrefab", p.gameObject, "titleText", SceneKit.Label(p, "titleText", title),
				"messageText", SceneKit.Label(p, "messageText", message), "closeButton", SceneKit.Button(p, "closeButton"));
			return p;
		}
		// Reads the object the field already holds, so Wire sets members on that object rather
		// than replacing it.
		object Of(string field) => SceneKit.Field(typeof(NotificationController), field).GetValue(nc);

		Panel("messageNotification");
		var p = Panel("achievementNotification");
		SceneKit.Wire(Of("achievementNotification"), "achievementImage", SceneKit.Add<Image>("achievementImage", p));
		p = Panel("rateAppNotification", "Rate the game", "Do you like the game? Rate it!");
		SceneKit.Wire(Of("rateAppNotification"), "confirmButton", SceneKit.Button(p, "confirmButton"));
		p = Panel("ravenNotification");
		SceneKit.Wire(Of("ravenNotification"), "numberOfText", SceneKit.Label(p, "numberOfText"), "imageRaven", SceneKit.Add<Image>("imageRaven", p),
			"spriteRaven", SceneKit.Art("Raven"), "spriteMedallions", SceneKit.Art("Medallions"),
			"titleNotificationRaven", "Ravens", "messageNotificationRaven", "", "titleNotificationMedalions", "Medallions",
			"messageNotificationMedalions", "You received medallions!");
		p = Panel("shareNotification", "Share", "Share your achievement!");
		SceneKit.Wire(Of("shareNotification"), "facebookButton", SceneKit.Button(p, "facebookButton"));
		Panel("levelNotification");
		p = Panel("poolNotification", "Poll", "What should come next?");
		var group = SceneKit.Group(p, "poolOptions");
		var options = new Toggle[4];
		// Object names count from 1 while the array counts from 0: options[0] is "Option1".
		for (int i = 0; i < 4; i++) options[i] = SceneKit.Toggle(group.transform, "Option" + (i + 1), group);
		var vote = SceneKit.Button(p, "castVoteButton");
		// The vote button starts disabled.
		vote.interactable = false;
		SceneKit.Wire(Of("poolNotification"), "castVoteButton", vote, "poolRadioButtons", options, "poolImage", SceneKit.Add<Image>("poolImage", p).gameObject);
		Panel("rewardNotification");
		p = Panel("policyNotification", "Privacy Policy", "Please read and accept our privacy policy to continue.");
		SceneKit.Wire(Of("policyNotification"), "confirmButton", SceneKit.Button(p, "confirmButton"));
	}

	static void Stories(StoryController sc)
	{
		// Each story gets three sprites named from its field, and its panel is named like the
		// notification panels.
		foreach (var field in new[] { "completeStory", "storyCampaign", "storyHorde", "storycampaignOutro", "storyArenaIntro" })
		{
			var p = SceneKit.Add<Image>(char.ToUpper(field[0]) + field.Substring(1), sc.transform, false).transform;
			var story = SceneKit.Field(typeof(StoryController), field).GetValue(sc);
			SceneKit.Wire(story, "storyPrefab", p.gameObject, "imageStory", SceneKit.Add<Image>("imageStory", p), "tapImage", SceneKit.Add<Image>("tapImage", p),
				"nextButton", SceneKit.Button(p, "nextButton"), "skipButton", SceneKit.Button(p, "skipButton"),
				"continuuButton", SceneKit.Button(p, "continuuButton"),
				"spritesStory", new System.Collections.Generic.List<Sprite>(SceneKit.Arts(field, 3)));
		}
	}

	static void Tutorials(TutorialsController tc)
	{
		var panel = SceneKit.Add<Image>("TutorialPanel", tc.transform, false).transform;
		tc.TutorialPanel = panel.gameObject;
		tc.TutorialText = SceneKit.Label(panel, "TutorialText");
		tc.TutorialTouchScreen = SceneKit.Button(panel, "TutorialTouchScreen");
		tc.TutorialClose = SceneKit.Button(panel, "TutorialClose");
		// The tutorial panel sits 200 units below the centre in the campaign and 200 above it in a
		// game.
		tc.CampaignPosition = new Vector3(0f, -200f, 0f);
		tc.GamePosition = new Vector3(0f, 200f, 0f);
	}

	// The 9GAG potato of the main menu window: shows for a while, a tap unlocks gag9.
	static void Potato(Transform mainMenuWindow)
	{
		var gag = SceneKit.Add<Controller9GAG>("Controller9GAG", mainMenuWindow);
		gag.TimeToAppear = 20f;
		gag.TimeToDissapear = 10f;
		var potato = SceneKit.Button(gag.transform, "PotatoObj");
		potato.onClick.AddListener(gag.DestroyPotato);
		// The potato starts hidden.
		potato.gameObject.SetActive(false);
		gag.PotatoObj = potato.gameObject;
		gag.DeathPotatoObj = SceneKit.Add<Image>("DeathPotatoObj", gag.transform, false).gameObject;
	}

	static LeaderboardsView Leaderboards(Transform gui, Transform prefabs)
	{
		var view = SceneKit.Add<LeaderboardsView>("LeaderboardsView", gui, false);
		// The row and dots templates sit under the inactive Prefabs object, so they never show
		// themselves.
		var line = SceneKit.Add<Image>("LeaderboardLine", prefabs).transform;
		SceneKit.Add<Image>("Star", line);
		foreach (var n in new[] { "Index", "Username", "InvadersSlain", "WavesSurvived", "Score" }) SceneKit.Label(line, n);
		view.linePrefabLeaderboard = line.gameObject;
		view.dotsPrefabLeaderboard = SceneKit.Add<Image>("LeaderboardDots", prefabs).gameObject;
		view.starsImages = SceneKit.Arts("Star", 3);
		view.leaderboardTitles = new[] { "Weekly", "Monthly", "All Time", "Seasonal" };
		view.leftButtons = new Button[4];
		view.imageButtons = new Image[4];
		// The buttons and their selection images share the index of leaderboardTitles. Spaces are
		// dropped from the names, so "All Time" gives "AllTimeButton".
		for (int i = 0; i < 4; i++)
		{
			view.leftButtons[i] = SceneKit.Button(view.transform, view.leaderboardTitles[i].Replace(" ", "") + "Button");
			view.imageButtons[i] = SceneKit.Add<Image>("Selected" + i, view.leftButtons[i].transform);
		}
		return view;
	}
}
