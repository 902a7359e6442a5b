/*
 * Lets the player put a watcher buff on a tower. Turning the shared toggle on sets the global
 * casting flag and makes each tower without a watcher glow as a target. While casting, a click
 * raycasts through the game layer, and the first tile hit gets the buff under its tower's parent
 * if it holds a tower and no watcher. A successful cast turns the toggle off, clears the casting
 * flag and starts the base cooldown.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ArenaWatcher : ArenaSpellModel
{
    [Header("Watcher Buff")]
    public GameObject WatcherBuffPrefab;
    public float WatcherBuffRadius;

    public LayerMask gameLayer;
    private const string TileTag = "tile";
    private const string TowerTag = "tower";

    /// <summary>
    /// Static count of clicks made while casting, including clicks that place no buff.
    /// </summary>
    public static int spellUseCount = 0;

    void Start()
    {
        SetArenaToggle();

        ToggleSpell.onValueChanged.AddListener((bool lis) =>
        {
            Singleton<TowerManager>.Instance.CastingSpell = lis;
            TowerView[] allTowers = FindObjectsOfType<TowerView>();
            for (int i = 0; i < allTowers.Length; i++)
            {
                // Towers whose parent already holds a watcher keep their current glow.
                ArenaWatcherVision watcherVision = allTowers[i].transform.parent.GetComponentInChildren<ArenaWatcherVision>();
                if (watcherVision != null)
                {
                    continue;
                }

                allTowers[i].EnableTowerGlow(lis);
            }
        });
    }


    void Update()
    {
        if (Singleton<TowerManager>.Instance.CastingSpell && ToggleSpell.isOn && !EventSystem.current.IsPointerOverGameObject())
        {
            if (Input.GetMouseButtonDown(0))
            {
                CastSpell();

                spellUseCount++;
            }
        }
    }

    void CastSpell()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Returns every collider on the layer along the ray, not just the nearest.
        RaycastHit2D[] hit = Physics2D.GetRayIntersectionAll(ray, 1000f, gameLayer);

        for (int i = 0; i < hit.Length; i++)
        {
            // Only the first tile hit is handled: the loop returns if that tile already has a
            // watcher and breaks after it in every other case.
            if (hit[i].collider != null && hit[i].collider.gameObject.tag.Equals(TileTag))
            {
                ArenaWatcherVision watcherVision = hit[i].collider.gameObject.GetComponentInChildren<ArenaWatcherVision>();
                if (watcherVision != null)
                {
                    return;
                }

                TowerView towerView = hit[i].collider.gameObject.GetComponentInChildren<TowerView>();
                if (towerView != null)
                {
                    GameObject watcherBuff = Instantiate<GameObject>(WatcherBuffPrefab);
                    watcherBuff.transform.SetParent(towerView.transform.parent, false);
                    towerView.EnableTowerGlow(false);
                    ArenaWatcherVision arenaWatcherVision = watcherBuff.GetComponent<ArenaWatcherVision>();
                    arenaWatcherVision.SetParent(towerView);
                    // ArenaWatcherVision.Start reads this radius to scale its radius sprite, so it
                    // must be set before that Start runs.
                    arenaWatcherVision.Radius.radius = WatcherBuffRadius;

                    ToggleSpell.isOn = false;
                    StartCoroutine(SpellCooldown());
                    Singleton<TowerManager>.Instance.CastingSpell = false;
                }
                break;
            }
        }
    }
}
