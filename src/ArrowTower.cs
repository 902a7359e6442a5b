/// <summary>
/// Serializable TowerValues subtype that adds no members of its own.
/// </summary>
[System.Serializable]
public class ArrowTower : TowerValues
{
}
