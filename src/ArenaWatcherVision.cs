/*
 * A watcher buff placed beside a tower that reveals hidden enemies inside its circle trigger and
 * hides them again when they leave. Its radius sprite follows the tower's own radius display, and
 * it destroys itself once the tower is gone. SetParent must be called before Start, which reads
 * the tower.
 */
using UnityEngine;

public class ArenaWatcherVision : MonoBehaviour
{
    public GameObject RadiusObject;
    public CircleCollider2D Radius;
    public TowerView tower;

    public GameObject WatcherBubble;

    private const string enemyTag = "enemy";
    private const string enemyInvisibleTag = "enemy_invisible";

    private void Start()
    {
        RadiusObject.SetActive(false);
        var radius = Radius.radius;
        // Scales the sprite by 0.33784 per unit of collider radius; a radius of 3 gives a scale of
        // about 1.01.
        RadiusObject.transform.localScale = new Vector2(radius * 0.33784f, radius * 0.33784f);

        WatcherBubble.transform.localPosition = new Vector2(WatcherBubble.transform.localPosition.x, tower.TowerSleeping.transform.localPosition.y);
    }

    private void FixedUpdate()
    {
        // Unity's object check is also false for a destroyed tower, not just for null.
        if (!tower)
        {
            Destroy(gameObject);
            return;
        }

        RadiusObject.SetActive(tower.RadiusObject.activeInHierarchy);
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag.Equals(enemyInvisibleTag) || collider.tag.Equals(enemyTag))
        {
            ArenaEnemyModifications.EnemyInvisible enemyInvisible = collider.GetComponent<ArenaEnemyModifications>().invisible;
        }
    }

    private void OnTriggerStay2D(Collider2D collider)
    {
        if (collider.tag.Equals(enemyInvisibleTag) || collider.tag.Equals(enemyTag))
        {
            ArenaEnemyModifications.EnemyInvisible enemyInvisible = collider.GetComponent<ArenaEnemyModifications>().invisible;
            // Only hidden enemies get TurnVisible(true, 0), so an enemy staying in range is not
            // revealed again at every physics step.
            if (!enemyInvisible.IsVisible)
            {
                enemyInvisible.TurnVisible(true, 0);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.tag.Equals(enemyInvisibleTag) || collider.tag.Equals(enemyTag))
        {
            ArenaEnemyModifications.EnemyInvisible enemyInvisible = collider.GetComponent<ArenaEnemyModifications>().invisible;
            // Any enemy that is visible when it leaves is hidden, including enemies revealed by
            // other means.
            if (enemyInvisible.IsVisible)
            {
                enemyInvisible.IsVisible = false;
                enemyInvisible.TurnInvisible();
            }
        }
    }

    public void SetParent(TowerView towerParent)
    {
        tower = towerParent;
    }
}
