/// <summary>
/// One tower level. A class with plain fields: towers mutate it in place and pass AttackTimer by ref.
/// </summary>
[System.Serializable]
public class Level
{
	public int Ammo;
	public int AmmoMax;
	public int AmmoConsumption = 1;
	public float AttackTimer;
	public float AttackCoolDown;
	public float Range;
	public float Damage;
	public int UpgradePrice;
	public int SellPrice;
}
