/// <summary>
/// Values start at 1 and equal the stars a level gives; 0 stands for no stars.
/// </summary>
public enum Difficulty
{
	None = 0,
	Easy = 1,
	Medium = 2,
	Hard = 3
};
