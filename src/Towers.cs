/// <summary>
/// Groups one ArrowTower, CannonTower, PoisonTower and TeslaTower, set together by the constructor;
/// serializable, so Unity can store all four fields.
/// </summary>
[System.Serializable]
public class Towers
{
	public ArrowTower ArrowTower;
	public CannonTower CannonTower;
	public PoisonTower PoisonTower;
	public TeslaTower TeslaTower;

	public Towers(ArrowTower arrowTower, CannonTower cannonTower, PoisonTower poisonTower, TeslaTower teslaTower)
	{
		ArrowTower = arrowTower;
		CannonTower = cannonTower;
		PoisonTower = poisonTower;
		TeslaTower = teslaTower;
	}
}
