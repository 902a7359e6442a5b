/// <summary>
/// Arena levels in mission order; the name is the level data file (JSON/LevelsArena/name). None is last.
/// </summary>
public enum ArenaBundle
{
	InvisibleHoomans,
	LittleHoomans,
	GiantHoomans,
	Whack_A_Hooman,
	RandomTowers,
	None
};
