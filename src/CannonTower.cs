[System.Serializable]
public class CannonTower : TowerValues
{
	public float SplashRadius = 1f; // enemies this close to the target take the hit too
}
