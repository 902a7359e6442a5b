using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One invader on the enemy prefab (tagged "enemy", with the Collider2D towers, the mallet and the watcher find).
/// Copies its stats from GameManager.Enemies by Type in Awake, walks the path the manager gives it at Enemy.Speed,
/// pays gold and points when killed and hurts the village when it gets there.
/// </summary>
public class EnemyController : MonoBehaviour
{
    public EnemyType Type; // which template of Enemies; one prefab per EnemyType

    public Enemy Enemy { get; private set; }
    public float Distance { get; private set; } // walked so far
    public Spine.Unity.SkeletonAnimation anim { get; private set; }

    private List<Vector3> wayPoints = new List<Vector3>();
    private int nextWayPoint;
    private Action<EnemyController, bool> removed;
    private bool isGone;
    private float slow, slowTimer, poisonPerSecond, poisonTimer;

    void Awake()
    {
        Enemy = Enemy.CopyEnemy(Template(GameManager.Instance.Enemies, Type));
        anim = GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
    }

    static Enemy Template(Enemies enemies, EnemyType type)
    {
        switch (type)
        {
            case EnemyType.Grinder:
                return enemies.grinderEnemy;
            case EnemyType.Paladin:
                return enemies.paladinEnemy;
            case EnemyType.Ram:
                return enemies.ramEnemy;
            default:
                return enemies.elfEnemy;
        }
    }

    // Called by the level manager right after spawning: the path is copied, the first point is where it appears.
    public void Init(List<Transform> path, Action<EnemyController, bool> onRemoved)
    {
        foreach (Transform point in path)
        {
            wayPoints.Add(point.position);
        }
        removed = onRemoved;
        if (wayPoints.Count > 0)
        {
            transform.position = wayPoints[0];
        }
        nextWayPoint = 1;
    }

    void FixedUpdate()
    {
        if (isGone)
        {
            return;
        }
        if (poisonTimer > 0)
        {
            float step = Mathf.Min(Time.deltaTime, poisonTimer);
            poisonTimer -= step;
            TakeDamage(poisonPerSecond * step);
            if (isGone)
            {
                return;
            }
        }
        slowTimer -= Time.deltaTime;

        if (nextWayPoint >= wayPoints.Count)
        {
            ReachVillage();
            return;
        }
        float speed = Enemy.Speed * (slowTimer > 0 ? 1 - slow : 1);
        Vector3 position = transform.position;
        Vector3 target = wayPoints[nextWayPoint];
        transform.position = Vector3.MoveTowards(position, target, speed * Time.deltaTime);
        Distance += Vector3.Distance(position, transform.position);
        if (transform.position == target)
        {
            nextWayPoint++;
        }
    }

    // Damage after the enemy's reduction against that tower type (percent).
    public float DamageTaken(float damage, TowerName tower)
    {
        return damage * (1 - Enemy.DamageReduction(tower) / 100f);
    }

    public void Hit(float damage, TowerName tower)
    {
        TakeDamage(DamageTaken(damage, tower));
    }

    public void TakeDamage(float damage)
    {
        if (isGone)
        {
            return;
        }
        Enemy.Health -= damage;
        if (Enemy.Health <= 0)
        {
            Die();
        }
    }

    // Damage spread over the seconds given; a new dose replaces the one running.
    public void Poison(float damage, float seconds)
    {
        poisonPerSecond = damage / seconds;
        poisonTimer = seconds;
    }

    // Takes that share (0..1) of the speed away for the seconds given.
    public void Slow(float share, float seconds)
    {
        slow = share;
        slowTimer = Mathf.Max(slowTimer, seconds);
    }

    private void Die()
    {
        ResourcesManager.Instance.AddResources(Enemy.GoldPerKill, 0, Enemy.PointsPerKill);

        ProgressCampainUser progress = GameManager.Instance.UserGame.ProgressCampain;
        switch (Type)
        {
            case EnemyType.Elf:
                AchievementsManager.Instance.VerifyIfElfSlayersCompleted(ref progress.ElfsSlayer);
                break;
            case EnemyType.Grinder:
                AchievementsManager.Instance.VerifyGrindersSlayersCompleted(ref progress.GrindersSlayer);
                break;
            case EnemyType.Paladin:
                AchievementsManager.Instance.VerifyPaladinsSlayersCompleted(ref progress.PaladinsSlayer);
                break;
        }
        Remove(true);
    }

    private void ReachVillage()
    {
        ResourcesManager.Instance.DecreaseHealth(Enemy.DamageToOrc);
        Remove(false);
    }

    private void Remove(bool killed)
    {
        isGone = true;
        // Off at once, so the towers drop it before the destroy at the end of the frame.
        GetComponent<Collider2D>().enabled = false;
        removed?.Invoke(this, killed);
        Destroy(gameObject);
    }
}
