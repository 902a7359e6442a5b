using UnityEngine;

/// <summary>
/// Arrow tower: each shot hits the chosen enemy with the level's damage.
/// </summary>
public class ArrowTowerController : TowerController
{
    void Start()
    {
        InitializeTower(TowerName.Arrow);
    }

    protected override void DealDamage(EnemyController enemy)
    {
        enemy.Hit(CurrentLevel.Damage, TowerType);
    }
}
