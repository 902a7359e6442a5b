[System.Serializable]
public class PoisonTower : TowerValues
{
	public float PoisonDamage = 1f; // damage per second while poisoned
	public float PoisonDuration = 3f;
}
