/*
 * Places enemy portals on the arena path and reroutes enemies to start at them. Initialize sizes
 * the portal arrays to the total number of enemy groups across all waves. It also finds how far
 * along the original path a portal may appear, leaving at least about 15 units of path before the
 * end. Each placement spawns a portal at a random point on a random allowed segment and rewrites
 * ArenaManager's waypoint list to begin at that portal. FixedUpdate watches the manager's state:
 * it opens a new portal and closes the previous one at Start, and closes the current one at
 * Finish.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArenaPortals : MonoBehaviour
{
    public GameObject Portal;

    /// <summary>
    /// A copy of the manager's original waypoints, taken once; ReplaceWaypointsArena always
    /// rebuilds from this copy, not from the trimmed manager list.
    /// </summary>
    private List<Transform> arenaWaypoints = new List<Transform>();
    public GameObject[] portalInstances;
    public SpriteRenderer[] portalInstancesSprites;

    private Vector2 newPosition;
    /// <summary>
    /// Highest waypoint index at which a portal's segment may end.
    /// </summary>
    public int portalMaxWaypoints;
    /// <summary>
    /// Portals left to open this wave; CalculatePortalPosition counts it down.
    /// </summary>
    public int numberOfPortals = 0;
    public int currentPortal = -1;
    /// <summary>
    /// False until the first portal is placed, so currentPortal starts at 0 and then advances by
    /// one per portal.
    /// </summary>
    private bool firstPortal = false;

    void Start()
    {
        Initialize();
        CalculatePortalPosition();
    }

    private void FixedUpdate()
    {
        
        // The manager holds Start for one fixed step per wave, so a portal opens once per wave.
        switch (Singleton<ArenaManager>.Instance.CurrentState)
        {
            case LevelState.Start:
                TotalWavePortalNumber();
                if (numberOfPortals > 0)
                {
                    CalculatePortalPosition();
                }
                HidePortal(currentPortal - 1);
                break;
            case LevelState.Finish:
                HidePortal(currentPortal);
                break;
        }
    }

    void Initialize()
    {
        TotalLevelPortalNumber();
        TotalWavePortalNumber();

        float distanceAB = 0;

        // Walks back from the last waypoint. With the last at index 5, segment 5–4 of length 10
        // and segment 4–3 of length 8, the total is 10 after i=5 and 18 after i=4, so
        // portalMaxWaypoints ends as 4.
        for (int i = arenaWaypoints.Count - 1; i >= 0; i--)
        {
            if (i > 0)
            {
                distanceAB += Vector3.Distance(arenaWaypoints[i].transform.position, arenaWaypoints[i - 1].transform.position);
                portalMaxWaypoints = i;
            }

            if (distanceAB >= 15f)
            {
                break;
            }
        }
    }

    void TotalLevelPortalNumber()
    {
        int totalPortals = 0;
        List<EnemyWave> arenaWaves = Singleton<ArenaManager>.Instance.Level.Waves;

        for (int i = 0; i < arenaWaves.Count; i++)
        {
            // One portal slot per enemy group in each wave.
            totalPortals += arenaWaves[i].EnemiesGroup.Count;
        }

        portalInstances = new GameObject[totalPortals];
        portalInstancesSprites = new SpriteRenderer[totalPortals];

        arenaWaypoints.AddRange(Singleton<ArenaManager>.Instance.WayPoints);
    }

    void HidePortal(int portal)
    {
        // Closes that portal (the previous one when a wave starts, the last one at Finish) while its sprite is shown.
        if (portal >= 0 && portalInstancesSprites[portal].enabled)
        {
            PortalAnimation portalAnimation = portalInstances[portal].GetComponentInChildren<PortalAnimation>();
            StartCoroutine(portalAnimation.ClosePortal(portalInstancesSprites[portal]));
        }
    }

    void TotalWavePortalNumber()
    {
        EnemyWave enemyWave = Singleton<ArenaManager>.Instance.Level.CurrentWave;
        // The count is the number of groups plus one, or zero for a wave without groups; only
        // whether it is above zero is checked before a placement.
        numberOfPortals = enemyWave.HasGroups() ? enemyWave.EnemiesGroup.Count + 1 : 0;
    }


    void CalculatePortalPosition()
    {
        currentPortal = firstPortal ? currentPortal + 1 : 0;
        numberOfPortals--;

        // The int Random.Range excludes its maximum, so the segment start runs from 1 to
        // portalMaxWaypoints-1 and its end never passes the limit; with a limit of 4 the start is
        // 1, 2 or 3.
        int randomWaypoint = Random.Range(1, portalMaxWaypoints);
        Vector3 pointA = arenaWaypoints[randomWaypoint].position;
        Vector3 pointB = arenaWaypoints[randomWaypoint + 1].position;

        portalInstances[currentPortal] = CreatePortal(pointA, pointB, randomWaypoint + 1);

        portalInstancesSprites[currentPortal] = portalInstances[currentPortal].GetComponentInChildren<SpriteRenderer>();

        ArenaManager arenaManager = Singleton<ArenaManager>.Instance;
        // The manager's list is changed in place, so every holder of that list reference sees the
        // new path.
        arenaManager.WayPoints.Clear();
        arenaManager.WayPoints.AddRange(ReplaceWaypointsArena(randomWaypoint));

        firstPortal = true;
    }

    GameObject CreatePortal(Vector3 point1, Vector3 point2, int randomWaypoint)
    {
        bool lastWaypoint = randomWaypoint == portalMaxWaypoints;
        // When the segment ends at the limit waypoint, t is capped at 0.2, so the portal sits
        // within the first fifth of the segment; otherwise it can land anywhere along it.
        float possiblePortalDistance = lastWaypoint ? 0.2f : 1f;
        float t = Random.Range(0f, possiblePortalDistance);
        // Linear interpolation: t=0 gives point1 and t=1 gives point2. Only x and y are kept, so
        // the portal's z becomes 0.
        newPosition = new Vector2((1 - t) * point1.x + t * point2.x, (1 - t) * point1.y + t * point2.y);

        GameObject portalInstance = Instantiate<GameObject>(Portal);
        portalInstance.transform.SetParent(Singleton<ArenaManager>.Instance.gameObject.transform, false);
        portalInstance.transform.position = newPosition;

        return portalInstance;
    }

    List<Transform> ReplaceWaypointsArena(int startingWaypoint)
    {
        List<Transform> newArenaWaypoints = new List<Transform>();
        // The new path is the portal followed by the original waypoints after the segment start,
        // so enemies skip everything before the portal.
        newArenaWaypoints.Add(portalInstances[currentPortal].transform);

        for (int i = startingWaypoint + 1; i < arenaWaypoints.Count; i++)
        {
            newArenaWaypoints.Add(arenaWaypoints[i]);
        }

        return newArenaWaypoints;
    }
}
