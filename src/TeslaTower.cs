[System.Serializable]
public class TeslaTower : TowerValues
{
	public int ChainCount = 2; // further enemies the bolt jumps to
	public float ChainRange = 1.5f;
}
