/// <summary>
/// One special item per arena, cast from ArenaBundle by value, so the order must match it.
/// </summary>
public enum ArenaSpecials
{
	InvisibleHoomans,
	LittleHoomans,
	GiantHoomans,
	Whack_A_Hooman,
	RandomTowers,
	None
};
