/*
 * Picks one target from a list of enemies according to the tower's current priority mode. GetEnemy
 * first strips destroyed entries from the caller's own list in place, then dispatches on
 * CurrentTowerPriority to a wrapper that returns null for a null or empty list. Otherwise the
 * wrapper hands off to a single linear scan that seeds with the last entry and keeps the strict
 * extreme of Distance or Enemy.Health.
 */
using UnityEngine;
using System.Collections.Generic;

public class TowerPriority {
    /// <summary>
    /// Read on every GetEnemy call, so a change takes effect on the next pick.
    /// </summary>
    public EnumTowerPriority CurrentTowerPriority;

    public TowerPriority(EnumTowerPriority priorityDefault) {
        CurrentTowerPriority = priorityDefault;
    }

    public EnemyController GetEnemy(List<EnemyController> enemies) {
        // Destroyed entries go first, so none seeds or wins a pick.
        enemies?.RemoveAll(e => e == null);
        // A priority value without a case here falls through to the null return below.
        switch (CurrentTowerPriority) {
            case EnumTowerPriority.LowestDistance:
                return GetLowestDistanceEnemy(enemies);
            case EnumTowerPriority.HighestHealth:
                return GetHighestHealthEnemy(enemies);
            case EnumTowerPriority.LowestHealth:
                return GetLowestHealthEnemy(enemies);
        }
        return null;
    }

    /// <summary>
    /// Returns the enemy with the greatest Distance value, as computed by GetMaxDistance.
    /// </summary>
    EnemyController GetLowestDistanceEnemy(List<EnemyController> enemies) {
        if (enemies == null || enemies.Count == 0) {
            return null;
        }
        return GetMaxDistance(enemies);
    }

    EnemyController GetLowestHealthEnemy(List<EnemyController> enemies) {
        if (enemies == null || enemies.Count == 0) {
            return null;
        }
        return GetMinHealth(enemies);
    }

    EnemyController GetHighestHealthEnemy(List<EnemyController> enemies) {
        if (enemies == null || enemies.Count == 0) {
            return null;
        }
        return GetMaxHealth(enemies);
    }

    //finds the maximum distance on a list and removes nulls
    EnemyController GetMaxDistance(List<EnemyController> enemies) {
        // Seeding with the last entry and comparing strictly decides ties: for distances [5, 5, 3]
        // the first 5 wins, while for [5, 5] the seed, the last 5, is kept. When reached through
        // GetEnemy the null branch below never fires, because RemoveAll already ran.
        EnemyController currentEnemy = enemies[enemies.Count - 1];
        float maxDistance = enemies[enemies.Count - 1].Distance;
        for (int i = 0; i < enemies.Count; i++) {
            if (enemies[i] == null) {
                enemies.RemoveAt(i);
                i--;
            } else {
                if (maxDistance < enemies[i].Distance) {
                    maxDistance = enemies[i].Distance;
                    currentEnemy = enemies[i];
                }
            }
        }
        return currentEnemy;
    }

    //finds the maximum health on a list and removes nulls
    EnemyController GetMaxHealth(List<EnemyController> enemies) {
        // Same seeding and strict comparison as GetMaxDistance, so among equal highest health the
        // last entry wins if it holds the maximum, otherwise the earliest.
        EnemyController currentEnemy = enemies[enemies.Count - 1];
        float maxHealth = enemies[enemies.Count - 1].Enemy.Health;
        for (int i = 0; i < enemies.Count; i++) {
            if (enemies[i] == null) {
                enemies.RemoveAt(i);
                i--;
            } else {
                if (maxHealth < enemies[i].Enemy.Health) {
                    maxHealth = enemies[i].Enemy.Health;
                    currentEnemy = enemies[i];
                }
            }
        }
        return currentEnemy;
    }

    //finds the minimum health on a list and removes nulls
    EnemyController GetMinHealth(List<EnemyController> enemies) {
        // For health [2, 2, 7] the seed is 7, the first 2 replaces it and the second 2 does not,
        // so the earliest minimum wins.
        EnemyController currentEnemy = enemies[enemies.Count - 1];
        float minHealth = enemies[enemies.Count - 1].Enemy.Health;
        for (int i = 0; i < enemies.Count; i++) {
            if (enemies[i] == null) {
                enemies.RemoveAt(i);
                i--;
            } else {
                if (minHealth > enemies[i].Enemy.Health) {
                    minHealth = enemies[i].Enemy.Health;
                    currentEnemy = enemies[i];
                }
            }
        }
        return currentEnemy;
    }
}
