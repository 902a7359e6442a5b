using UnityEngine;

/// <summary>
/// Poison tower: the shot hits the chosen enemy, and the poison deals the same damage again over PoisonDuration
/// seconds (a new shot renews the dose).
/// </summary>
public class PoisonTowerController : TowerController
{
    public float[] PoisonDuration = { 3f, 3.5f, 4f }; // by tower level

    private float poisonDuration;

    void Start()
    {
        InitializeTower(TowerName.Poison);
    }

    protected override void DealDamage(EnemyController enemy)
    {
        float damage = enemy.DamageTaken(CurrentLevel.Damage, TowerType);
        enemy.TakeDamage(damage);
        enemy.Poison(damage, poisonDuration);
    }

    protected override void SetTowerSpecialValues()
    {
        poisonDuration = PoisonDuration[(int)Level - 1];
    }
}
