/// <summary>
/// Three values, LowestDistance, HighestHealth and LowestHealth, numbered 0 to 2.
/// </summary>
public enum EnumTowerPriority
{
	LowestDistance,
	HighestHealth,
	LowestHealth
};
