/// <summary>
/// Stored as ints in saves; 0-20 follow EnumType.Achievements, 21 is gag9, the rest were appended later.
/// </summary>
public enum AchievementName
{
	social, apprentice, collector1, builder, elfSlayer, brawler, collector2, arcaneArcher, gruntSlayer, fireMage,
	paladinSlayer, chemist, aNewHope, frostMage, theFullSet, warrior, twoIsBetter, collector3, champion, archMage,
	over9000, gag9,
	One_Down, Three_Down, Five_Down,
	Ten_Pieces, Twenty_Pieces, Thirty_Pieces,
	Production_Line,
	Ten_Waves, Twenty_Waves, Thirty_Waves, Fourty_Waves, Fifty_Waves, Sixty_Waves,
	Build_Them_All, Full_Decked, Economic_Way, Control_Yourself, Just_Once, Ant_Lover, Archer_Master, Flawless, Scottish_Descent,
	Top_100_Weekly, Top_30_Weekly, Top_10_Weekly,
	Top_100_Monthly, Top_30_Monthly, Top_10_Monthly
};
