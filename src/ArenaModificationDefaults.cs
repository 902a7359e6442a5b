/*
 * Base for the enemy modifiers. It holds the affected enemy, its sprite renderers and skeleton,
 * and the tags marking an enemy as normal, shielded or invisible. Its helpers change sprite alpha
 * and the tag, and do nothing once Enemy is null, as after the enemy is destroyed.
 */
using Spine.Unity;
using UnityEngine;

public class ArenaModificationDefaults
{
    protected const string enemyTag = "enemy";
    protected const string enemyShieldTag = "enemy_shield";
    protected const string enemyInvisibleTag = "enemy_invisible";

    /// <summary>
    /// Hidden in the inspector; the modifiers assign these at run time.
    /// </summary>
    [HideInInspector]
    public GameObject Enemy;
    [HideInInspector]
    public SpriteRenderer[] enemySpriteRenderers;
    [HideInInspector]
    public BoxCollider2D enemyCollider;
    [HideInInspector]
    public SkeletonAnimation skeletonAnimation;

    protected void ChangeSpriteAlpha(SpriteRenderer obj, float alpha)
    {
        if(this.Enemy == null)
        {
            return;
        }
        Color modifiedColor = obj.color;
        obj.color = new Color(modifiedColor.r, modifiedColor.g, modifiedColor.b, alpha);
    }
    /// <summary>
    /// Applies alpha to every non-null sprite renderer and to the skeleton of the enemy's
    /// EnemyController, keeping each colour's RGB.
    /// </summary>
    protected void ChangeSpriteAlpha(float alpha)
    {
        if (this.Enemy == null)
        {
            return;
        }

        var skeleton = this.Enemy.GetComponent<EnemyController>().anim;

        for (int i = 0; i < enemySpriteRenderers.Length; i++)
        {
            if (enemySpriteRenderers[i] != null)
            {
                Color modifiedColor = enemySpriteRenderers[i].color;
                enemySpriteRenderers[i].color = new Color(modifiedColor.r, modifiedColor.g, modifiedColor.b, alpha);
            }
        }

        if (skeleton != null)
        {
            skeleton.skeleton.a = alpha;
        }
    }
    protected void ChangeTag(string tag)
    {
        if (this.Enemy == null)
        {
            return;
        }
        this.Enemy.tag = tag;
    }
}
