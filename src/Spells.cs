[System.Serializable]
public class Spells
{
	public SpellValues HailOfArrows = new SpellValues();
	public SpellValues Fireball = new SpellValues();
	public SpellValues PoisonBottles = new SpellValues();
	public SpellValues Frostnova = new SpellValues();

	/// <summary>
	/// Any value not matched below, including undefined ones, gets HailOfArrows.
	/// </summary>
	public SpellValues GetSpell(SpellName spell)
	{
		switch (spell)
		{
			case SpellName.Fireball: return Fireball;
			case SpellName.PoisonBottles: return PoisonBottles;
			case SpellName.FrostNova: return Frostnova;
			default: return HailOfArrows;
		}
	}
}
