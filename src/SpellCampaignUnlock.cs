/// <summary>
/// Serializable, so Unity saves it as a field of the objects that hold it.
/// </summary>
[System.Serializable]
public class SpellCampaignUnlock
{
	public SpellUnlocked Spell;
	public bool IsUnlocked;
}
