/// <summary>
/// The values of one spell at each rank (1 to 4).
/// </summary>
[System.Serializable]
public class SpellValues
{
	public SpellRankValues rank1 = new SpellRankValues();
	public SpellRankValues rank2 = new SpellRankValues();
	public SpellRankValues rank3 = new SpellRankValues();
	public SpellRankValues rank4 = new SpellRankValues();

	public SpellRankValues GetRank(int rank)
	{
		switch (rank)
		{
			case 2: return rank2;
			case 3: return rank3;
			case 4: return rank4;
			default: return rank1;
		}
	}
}
