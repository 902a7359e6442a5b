/*
 * Groups many of the game's shared enumerations as nested types of one static class, so each one
 * is named as EnumType.X; the class has no state or methods. Members without explicit values take
 * 0, 1, 2 and onward in declaration order, so reordering or inserting a member changes the integer
 * of every member after it.
 */
using UnityEngine;

public static class EnumType
{
	/// <summary>
	/// Twenty-one members numbered 0 to 20 in order, so over9000 is 20.
	/// </summary>
	public enum Achievements
	{
		social,
		apprentice,
		collector1,
		builder,
		elfSlayer,
		brawler,
		collector2,
		arcaneArcher,
		gruntSlayer,
		fireMage,
		paladinSlayer,
		chemist,
		aNewHope,
		frostMage,
		theFullSet,
		warrior,
		twoIsBetter,
		collector3,
		champion,
		archMage,
		over9000
	};
	public enum CampaignLevelTutorial
	{
		/// <summary>
		/// Numbering starts at 0, so the tutorial for level N has value N - 1; for example,
		/// Level_5_tutorial is 4.
		/// </summary>
		Level_1_tutorial,
		Level_2_tutorial,
		Level_3_tutorial,
		Level_4_tutorial,
		Level_5_tutorial,
		Level_6_tutorial,
		Level_7_tutorial,
		Level_8_tutorial,
		Level_9_tutorial,
		Level_10_tutorial,
		Level_11_tutorial,
		Level_12_tutorial,
		Level_13_tutorial,
		Level_14_tutorial,
		Level_15_tutorial
	};
	public enum CampaignPanel
	{
		Campaign,
		Map,
		Towers,
		Spells,
		Achievements,
		Menu
	};
	public enum Difficulty 
	{
		Easy,
		Normal,
		Hard
	};
	public enum EndPoint
	{
		Login,
		SignUp,
		UserInfo
	};
	public enum ErrorMessages
	{
		NotInternet,
		NotUsernameAndPassword,
		LoginFailed,
		NotUsername,
		NotPassword,
		NotEmail,
		NotEmailValid,
		NotConfirmEmailEquals,
		NotPasswordEquals,
		NotInternetHorde,
		ResetPassword,
		AppVersion,
		ServerMaintenance,
		PlayingOfflineMode,
		LostInternetConnection,
		RecoveredInternetConnection,
		IncorectUserName
	};
	public enum GamePanel
	{
		game,
		gameMenu,
		gameOver,
	};
	public enum LevelOneTutorialMessages {
	
		None,
		IntroductionOne,
		DestroyTowersDelay,
		DestroyTowers,
		IntroductionTwo,
		TileHighlight,
		BuildTowerHighlight,
		GoNowButtonHighlight,
		ReloadButtonHighlight,
		GoNowButton2Highlight,
		WinMessage,
		Medalions
	};
	public enum MainMenuPanel
	{
		Menu,
		Options,
		Achievements,
		Leaderboard,
		Help,
		PlayMode
	};
	public enum MapTutorial
	{
		/// <summary>
		/// Values are written out from 0 to 9 and match declaration order, so they stay fixed even
		/// if lines are moved.
		/// </summary>
		Medallions = 0,
		ShopTutorial = 1,
		MissionTutorial = 2,
		MedallionsOportunity = 3,
		TalentsTutorial = 4,
		SpellsTutorial = 5,
		OrcopediaTutorial = 6,
		AchieviementsTutorial = 7,
		LeaderboardTutorial = 8,
		FinalTutorialMap = 9,
	};
	public enum PlayMode
	{
		Campaign,
		Horde
	};
	public enum PriorityTarget
	{
		Nearest,
		Highest,
		Lowest
	};
	public enum Scene
	{
		LoadingScene,
		LoginSignUpScene ,
		MainmenuScene,
		StoryScene,
		CampaignScene,
		GameScene
	};
	/// <summary>
	/// Same members in the same order as SpellName, so casting through int maps each member to its
	/// namesake.
	/// </summary>
	public enum Spell
	{
		HailOfArrows,
		Fireball,
		PoisonBottles,
		FrostNova
	}
	/// <summary>
	/// Same order as the global TowerName, with Arrow at 0 and Tesla at 3.
	/// </summary>
	public enum Tower
	{
		Arrow,
		Cannon,
		Poison,
		Tesla
	};
	/// <summary>
	/// Starts at 1, unlike FactoryLevel, so the integer equals the level number: level2 casts to 2,
	/// and 0 matches no member.
	/// </summary>
	public enum TowerLevel 
	{
		level1 = 1,
		level2 = 2,
		level3 = 3
	};
}
