using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tesla tower: the bolt hits the chosen enemy and then jumps to the nearest enemy not hit yet within ChainRange,
/// up to ChainTargets more times, losing ChainFalloff of its damage at each jump.
/// </summary>
public class TeslaTowerController : TowerController
{
    public int[] ChainTargets = { 1, 2, 3 }; // by tower level
    public float ChainRange = 2f;
    public float ChainFalloff = 0.3f;

    private int chainTargets;

    void Start()
    {
        InitializeTower(TowerName.Tesla);
    }

    protected override void DealDamage(EnemyController enemy)
    {
        List<EnemyController> hit = new List<EnemyController> { enemy };
        EnemyController[] enemies = FindObjectsOfType<EnemyController>();
        float damage = CurrentLevel.Damage;
        enemy.Hit(damage, TowerType);

        for (int jump = 0; jump < chainTargets; jump++)
        {
            EnemyController next = null;
            float nearest = ChainRange;
            foreach (EnemyController other in enemies)
            {
                float distance = Vector3.Distance(other.transform.position, enemy.transform.position);
                if (!hit.Contains(other) && other.tag.Equals(EnemyTag) && other.Enemy.Health > 0 && distance <= nearest)
                {
                    next = other;
                    nearest = distance;
                }
            }
            if (next == null)
            {
                break;
            }
            damage *= 1 - ChainFalloff;
            next.Hit(damage, TowerType);
            hit.Add(next);
            enemy = next;
        }
    }

    protected override void SetTowerSpecialValues()
    {
        chainTargets = ChainTargets[(int)Level - 1];
    }
}
