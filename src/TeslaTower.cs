/// <summary>
/// Adds nothing to TowerValues; it gives Towers.TeslaTower its own type.
/// </summary>
[System.Serializable]
public class TeslaTower : TowerValues
{
}
