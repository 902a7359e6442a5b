/*
 * Builds read-only-by-convention lookup tables that map enum keys, and ArenaBundle values, to
 * player-facing text: login and network errors, level one tutorial lines, map tutorial lines,
 * arena round hints and campaign level tutorials. The static constructor fills every table once,
 * before any member is first used, so callers just read the public fields. Each entry goes through
 * Dictionary.Add, which throws on a repeated key, so a duplicate would make the type initializer
 * fail and every later access raise TypeInitializationException. Reading a key with no entry
 * through the indexer throws KeyNotFoundException; TryGetValue avoids that.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Messages  {
	/// <summary>
	/// NotUsername, NotPassword and NotEmail all map to the same "Please fill all the fields!"
	/// text, so the shown message does not tell the player which field was empty.
	/// </summary>
	public static Dictionary<EnumType.ErrorMessages, string> errorMessages;
	/// <summary>
	/// Messages for Level 1.
	/// </summary>
	public static Dictionary<EnumType.LevelOneTutorialMessages, string> LevelOneTutorialMessages;
	/// <summary>
	/// Messages for Tutorial on Map 1.
	/// </summary>
	public static Dictionary<EnumType.MapTutorial, string> mapTutorials;

	/// <summary>
	/// Messages for tutorial for arena rounds on Map 1.
	/// </summary>
	public static Dictionary<ArenaBundle, string> arenaLevelTutorials;

	/// <summary>
	/// Values are arrays so one level can show several lines in sequence; only Level_2_tutorial
	/// holds more than one, so reading index 1 on any other level throws IndexOutOfRangeException.
	/// </summary>
	public static Dictionary<EnumType.CampaignLevelTutorial, string[]> campaignLevelTutorials;
	/// <summary>
	/// The runtime runs this once, on first access to the class, and guards it against concurrent
	/// first use; the blocks below are independent, so their order does not matter.
	/// </summary>
	static Messages()
	{
		errorMessages = new Dictionary<EnumType.ErrorMessages, string> ();

		// Every key in this block must be distinct; adding an existing key again throws
		// ArgumentException and aborts the whole constructor.
		errorMessages.Add(EnumType.ErrorMessages.LoginFailed, "Wrong username/password");
		errorMessages.Add(EnumType.ErrorMessages.NotUsernameAndPassword, "Please enter username and password!");
		errorMessages.Add(EnumType.ErrorMessages.NotInternet, "No internet connection!");
		errorMessages.Add(EnumType.ErrorMessages.NotUsername, "Please fill all the fields!");
		errorMessages.Add(EnumType.ErrorMessages.NotPassword, "Please fill all the fields!");
		errorMessages.Add(EnumType.ErrorMessages.NotEmailValid, "Email address is invalid!");
		errorMessages.Add(EnumType.ErrorMessages.NotPasswordEquals, "Passwords do not match!");
		errorMessages.Add(EnumType.ErrorMessages.NotConfirmEmailEquals, "Emails do not match!");
		errorMessages.Add(EnumType.ErrorMessages.NotInternetHorde, "It seems you are no longer connected to internet. Please reconnect in order to benefit from leaderboards and achievements features!");
		errorMessages.Add(EnumType.ErrorMessages.NotEmail, "Please fill all the fields!");
		errorMessages.Add(EnumType.ErrorMessages.ResetPassword, "Please check your email for password reset instructions!");
		errorMessages.Add(EnumType.ErrorMessages.AppVersion, "You are missing a new update, please visit the App store");
		errorMessages.Add(EnumType.ErrorMessages.ServerMaintenance, "Server is undergoing maintenance, please try again later");
		errorMessages.Add(EnumType.ErrorMessages.PlayingOfflineMode, "You are now in Offline mode. In this mode, your progress is saved locally.");
		// The "\n" forces a line break, and the space after it stays at the start of the second
		// line.
		errorMessages.Add(EnumType.ErrorMessages.LostInternetConnection, "You've lost all internet connections!\n Unless you reconnect, the game can't save your progress.");
		errorMessages.Add(EnumType.ErrorMessages.RecoveredInternetConnection, "You've recovered your internet connection!");
		errorMessages.Add(EnumType.ErrorMessages.IncorectUserName, "Please use only letters and numbers!");

		LevelOneTutorialMessages = new Dictionary<EnumType.LevelOneTutorialMessages, string> (); 

		// The leading "\t" is part of the stored text and is rendered however the display
		// component treats tabs. The two literals are joined at compile time into one string, so
		// the trailing space on the first piece is what keeps the words apart.
		LevelOneTutorialMessages.Add (EnumType.LevelOneTutorialMessages.IntroductionOne, "\tOh, you are in for a treat rookie. " +
			"Those hoomans are attacking us... again. And they will fail... again!! Just look at them-haha!");
		LevelOneTutorialMessages.Add (EnumType.LevelOneTutorialMessages.DestroyTowersDelay, "That all you got, greedy hoomans?");
		// Three pieces form one message; each ends with a space so the sentences do not run
		// together, for example "defences" followed by "while".
		LevelOneTutorialMessages.Add (EnumType.LevelOneTutorialMessages.DestroyTowers, "Aaaaargh nooo!! We need to rebuild our defences" +
			" while our warriors take care of their siege weapons. " +
			"Help me defend the village!" );
		LevelOneTutorialMessages.Add (EnumType.LevelOneTutorialMessages.IntroductionTwo, "\tHere they come again! " +
			"Not many of them left though.");
		// Concatenated pieces; "leveled... " ends with a space before "like", or the words would
		// merge.
		LevelOneTutorialMessages.Add (EnumType.LevelOneTutorialMessages.TileHighlight, "\tTOWERS are the key to a good defense!"+
			" We can build them on patches of ground that are leveled... "+ 
			"like that one right there!");
		LevelOneTutorialMessages.Add (EnumType.LevelOneTutorialMessages.BuildTowerHighlight, "\tOur carpenters can build an Archer Tower... for now."+
			" Towers are not free, you know?!");
		LevelOneTutorialMessages.Add (EnumType.LevelOneTutorialMessages.GoNowButtonHighlight, "\tGold from the slain enemies can be used to build or upgrade the towers. Ready for the next wave?");
		// Only the first piece carries the tab, so the whole message starts with one indent rather
		// than one per sentence.
		LevelOneTutorialMessages.Add (EnumType.LevelOneTutorialMessages.ReloadButtonHighlight, "\tWe need to resupply our towers once in a while. " +
			"You will see the sign outside the towers anyhow.");
		LevelOneTutorialMessages.Add (EnumType.LevelOneTutorialMessages.GoNowButton2Highlight, "\tMake sure you keep an eye on the ammo supplies..." +
			" we produce them at a steady pace and each type of tower consumes different amounts.");
		LevelOneTutorialMessages.Add (EnumType.LevelOneTutorialMessages.WinMessage, "\tThe village is safe, but the invaders will not stop... they never do!"+
			" I see great potential here... let's stick together.");
		LevelOneTutorialMessages.Add (EnumType.LevelOneTutorialMessages.Medalions, "\tMy name is Ral'uku by the way, " +
			"welcome to our lands, my friend! Take these medallions as a reward for your help.");



		// Map tutorial texts carry no leading tab, unlike the level one and arena texts, and use
		// "\n" for fixed line breaks.
		mapTutorials = new Dictionary<EnumType.MapTutorial, string> ();

		mapTutorials.Add (EnumType.MapTutorial.Medallions, "Allright, so around here you need medallions if you wanna defeat the invaders.");
		mapTutorials.Add (EnumType.MapTutorial.ShopTutorial, "Telling others about the hooman invaders is a quick way to get your hands on some easy medallions.");
		// The "\n " leaves a leading space on the second displayed line.
		mapTutorials.Add (EnumType.MapTutorial.MissionTutorial, "But of course, the most fun way is to \n help me defend our villages!");
		mapTutorials.Add (EnumType.MapTutorial.MedallionsOportunity, "Good, let me show you what these \n medallions can buy you.");
		mapTutorials.Add (EnumType.MapTutorial.TalentsTutorial, "Passive upgrades for each type of tower...");
		mapTutorials.Add (EnumType.MapTutorial.SpellsTutorial, "...and better spells to aid you in battle!");
		mapTutorials.Add (EnumType.MapTutorial.OrcopediaTutorial, "This is the Orcopedia, our glorious history book. You might want to check it out.");
		mapTutorials.Add (EnumType.MapTutorial.AchieviementsTutorial, "All your amazing feats are remembered here. Not mention that you can brag.");
		// Here "\n" has no space after it, so the second line starts directly with "the".
		mapTutorials.Add (EnumType.MapTutorial.LeaderboardTutorial, "Only the bravest of us make it on the Leaderboards. Prove yourself in\nthe Horde game mode!");
		mapTutorials.Add (EnumType.MapTutorial.FinalTutorialMap, "That's it... see you around!");

		// Only five ArenaBundle values get an entry; looking up any other bundle with the indexer
		// throws KeyNotFoundException.
		arenaLevelTutorials = new Dictionary<ArenaBundle, string> ();

		// Each hint starts with a tab, matching the level one tutorial texts.
		arenaLevelTutorials.Add (ArenaBundle.InvisibleHoomans, "\tWe need to buff our towers with the 'Detect' spell.");
		arenaLevelTutorials.Add (ArenaBundle.LittleHoomans, "\tTiny hoomans are hard to hit. Make them normal again when they're around our towers.");
		arenaLevelTutorials.Add (ArenaBundle.GiantHoomans, "\tWe must stop every one of them, or else we're doomed!");
		arenaLevelTutorials.Add (ArenaBundle.Whack_A_Hooman, "\tNothing breaks a magic shield like a good 'Whack'!");
		arenaLevelTutorials.Add (ArenaBundle.RandomTowers, "\tTowers so cheap, what did you expect??");


		// The collection initializer calls Add for each pair, so a repeated level key still
		// throws, just as in the blocks above.
		campaignLevelTutorials = new Dictionary<EnumType.CampaignLevelTutorial, string[]> (){
			{EnumType.CampaignLevelTutorial.Level_1_tutorial, new string[]{
			"You can build Arrow Tower Level 1 now!\nNew enemy : Elf.\nYour first spell to use : Hail of Arrows!"}},
			{EnumType.CampaignLevelTutorial.Level_2_tutorial, new string[]{
				"\tYou can build Cannon Tower Level 1 now!",
				"\tAlmost forgot... we have skilled shamans back in the village, and they will cast spells for us...",
					"... all you need to do is show them where to cast their magic. " +
					" On the enemy, of course! " +
					"First spell is Hail of Arrows-try it out!",
				"\tUse them as you seem fit, but keep in mind " +
					" they have a cooldown...",
			}},
			{EnumType.CampaignLevelTutorial.Level_3_tutorial, new string[]{				"You can upgrade Arrow Tower to Level 2 now!\nNew enemy : Grunt."
			}},
			{EnumType.CampaignLevelTutorial.Level_4_tutorial, new string[]{				"You have a new spell : Fireball."
			}},
			{EnumType.CampaignLevelTutorial.Level_5_tutorial, new string[]{				"You can upgrade Arrow Tower to Level 3 now!"
			}},
			{EnumType.CampaignLevelTutorial.Level_6_tutorial, new string[]{				"You can build Posion Tower Level 1 now!\nNew enemy : Paladin."
			}},
			{EnumType.CampaignLevelTutorial.Level_7_tutorial, new string[]{				"You can upgrade Cannon Tower to Level 2 now!"
			}},
			{EnumType.CampaignLevelTutorial.Level_8_tutorial, new string[]{				"You have a new spell : Poison Bomb."
			}},
			{EnumType.CampaignLevelTutorial.Level_9_tutorial, new string[]{				"You can upgrade Cannon Tower to Level 3 now!"
			}},
			{EnumType.CampaignLevelTutorial.Level_10_tutorial, new string[]{				"You can upgrade Poison Tower to Level 2 now!"
			}},
			{EnumType.CampaignLevelTutorial.Level_11_tutorial, new string[]{				"You can build Tesla Tower Level 1 now!\nNew enemy : Ram."
			}},
			{EnumType.CampaignLevelTutorial.Level_12_tutorial, new string[]{				"You have a new spell : Frostnova."
			}},
			{EnumType.CampaignLevelTutorial.Level_13_tutorial, new string[]{				"You can upgrade Poison Tower to Level 3 now!"
			}},
			{EnumType.CampaignLevelTutorial.Level_14_tutorial, new string[]{				"You can upgrade Tesla Tower to Level 2 now!"
			}},
			{EnumType.CampaignLevelTutorial.Level_15_tutorial, new string[]{				"You can upgrade Tesla Tower to Level 3 now!"
			}},

		};
	}
}
