/// <summary>
/// Tower values for the poison tower, adding nothing to TowerValues.
/// </summary>
[System.Serializable]
public class PoisonTower : TowerValues
{
}
