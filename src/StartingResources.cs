/// <summary>
/// Serializable, so Unity saves it as a field of the objects that hold it.
/// </summary>
[System.Serializable]
public class StartingResources
{
	public int Gold;
	public int Ammo;
	public float VillageHealth;
}
