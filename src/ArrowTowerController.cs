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

    protected override void Attack(EnemyController enemy)
    {
        if (enemy == null || !enemy.tag.Equals(EnemyTag))
        {
            return;
        }
        base.Attack(enemy);
        enemy.Hit(CurrentLevel.Damage, TowerType);
    }

    protected override void SetTowerSpecialValues()
    {
        TowerView.AmmoConsumption = CurrentLevel.AmmoConsumption;
    }
}
