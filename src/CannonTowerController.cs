using UnityEngine;

/// <summary>
/// Cannon tower: the shot hits the chosen enemy and splashes the enemies around it with SplashShare of the damage.
/// </summary>
public class CannonTowerController : TowerController
{
    public float[] SplashRadius = { 1.5f, 1.75f, 2f }; // by tower level
    public float SplashShare = 0.5f;

    private float splashRadius;

    void Start()
    {
        InitializeTower(TowerName.Cannon);
    }

    protected override void DealDamage(EnemyController enemy)
    {
        Vector3 center = enemy.transform.position;
        foreach (EnemyController other in FindObjectsOfType<EnemyController>())
        {
            if (other != enemy && other.tag.Equals(EnemyTag) && Vector3.Distance(other.transform.position, center) <= splashRadius)
            {
                other.Hit(CurrentLevel.Damage * SplashShare, TowerType);
            }
        }
        enemy.Hit(CurrentLevel.Damage, TowerType);
    }

    protected override void SetTowerSpecialValues()
    {
        splashRadius = SplashRadius[(int)Level - 1];
    }
}
