/// <summary>
/// One leaderboard row.
/// </summary>
public class UserView
{
	public int Index;
	public string Username;
	public int InvadersSlain;
	public int WavesSurvived;
	public double Score;
}
