/*
 * Applies at most one arena-level modifier to the enemy it sits on. On Start it reads the current
 * arena level from the GameManager and configures the matching nested modifier: invisible, small,
 * giant, shielded or gold-free. It then clears the fields of the others. FixedUpdate drives the
 * two modifiers that change over time, counting down the invisibility delay and the shield
 * recharge timer through the shared Timer helper. The nested modifiers extend
 * ArenaModificationDefaults and act on the enemy through its tag, sprite alpha, scale, health and
 * speed. ArenaEnlargeEnemies also starts the shrink coroutine, to grow and later re-shrink every
 * enemy.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class contains the variations of how Enemies will be spawned on a certain level
/// </summary>
public class ArenaEnemyModifications : MonoBehaviour
{
    public EnemyInvisible invisible;
    public EnemySmall small;
    public EnemyGiant giant;
    public EnemyShield shield;
    public EnemiesRandomizer randomizer;

    /// <summary>
    /// Read once in Start; FixedUpdate switches on the same value, so per-step behaviour follows
    /// the level the enemy spawned in.
    /// </summary>
    private ArenaBundle arenaLevel;

    private void Start()
    {
        arenaLevel = Singleton<GameManager>.Instance.CurrentArenaLevel;

        // Collected once and handed to the invisible and shield modifiers, which recolour or
        // measure these renderers later.
        var enemySprites = GetComponentsInChildren<SpriteRenderer>();

        #region switch levels
        switch (arenaLevel)
        {
            // Any level without a modifier, including None, leaves all five fields as configured.
            default:
            case ArenaBundle.None:
                break;

            case ArenaBundle.InvisibleHoomans:
                invisible.skeletonAnimation = base.GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
                invisible.SetEnemyInvisible(this.gameObject, enemySprites);
                CheckClassActive(invisible);
                break;
            case ArenaBundle.LittleHoomans:
                // Assigned before SetEnemySmall, which reads its timeScale as the enemy's normal
                // animation speed.
                small.skeletonAnimation = base.GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
                small.SetEnemySmall(this.gameObject);
                CheckClassActive(checkSmall: small);
                
                // Enemies that spawn while the enlarge spell runs keep normal size; RestoreToSmall
                // shrinks them when the spell ends.
                if (!ArenaEnlargeEnemies.IsNormalSize)
                {
                    StartCoroutine(small.TurnSmall());
                }
                break;
            case ArenaBundle.GiantHoomans:
                giant.skeletonAnimation = base.GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
                giant.SetEnemyGiant(this.gameObject);
                StartCoroutine(giant.TurnGiant());
                CheckClassActive(checkGiant: giant);
                break;
            case ArenaBundle.Whack_A_Hooman:
                shield.SetEnemyShield(this.gameObject, enemySprites);
                CheckClassActive(checkShield: shield);
                break;
            case ArenaBundle.RandomTowers:
                // This level only removes the gold reward for killing the enemy.
                randomizer.SetRandomizerEnemies(GetComponent<EnemyController>());
                CheckClassActive(checkRandomizer: randomizer);
                break;
        }
        #endregion
    }

    /// <summary>
    /// Overwrites all five modifier fields: the one passed in is kept and each omitted one becomes
    /// null, so after Start this instance holds only its active modifier.
    /// </summary>
    private void CheckClassActive(EnemyInvisible checkInvis = null, EnemySmall checkSmall = null, EnemyGiant checkGiant = null, EnemyShield checkShield = null, EnemiesRandomizer checkRandomizer = null)
    {
        invisible = checkInvis;
        small = checkSmall;
        giant = checkGiant;
        shield = checkShield;
        randomizer = checkRandomizer;
    }

    private void FixedUpdate()
    {
        // Only the invisible and shield modifiers need per-step work; other levels do nothing
        // here.
        switch (arenaLevel)
        {
            case ArenaBundle.InvisibleHoomans:
                // Once the visibility delay has run out and the enemy is not held visible, each
                // step continues the fade through TurnInvisible.
                if(Timer(ref this.invisible.DelayInvisible) && !invisible.IsVisible)
                {
                    invisible.TurnInvisible();
                }
                break;
            case ArenaBundle.Whack_A_Hooman:
                // Timer returns false while the countdown runs, so ShieldRecharge refills the bar
                // each step. On the step the timer crosses zero it still returns false, so
                // ShieldRechargeFinished runs once. After that Timer clamps to 0 and returns true,
                // and nothing is called.
                if(!Timer(ref this.shield.ShieldRechargeTimer))
                {
                    shield.ShieldRecharge();
                }
                break;
        }
    }

    /// <summary>
    /// Counts a timer down by Time.deltaTime and returns true only when it is already at or below
    /// zero, clamping it to 0. With 0.03 left and 0.02 steps: 0.01 (false), -0.01 (false), then set
    /// to 0 (true).
    /// </summary>
    private bool Timer(ref float time)
    {
        if (time <= 0f)
        {
            time = 0f;
            return true;
        }
        time -= Time.deltaTime;
        return false;
    }

    /// <summary>
    /// Fades the enemy's sprites and skeleton toward a floor alpha and switches to the invisible
    /// tag when the fade ends; TurnVisible restores full opacity and the normal tag.
    /// </summary>
    [System.Serializable]
    public class EnemyInvisible : ArenaModificationDefaults
    {
        #region variables
        /// <summary>
        /// Floor alpha on a 0–255 scale; TurnInvisible divides it by 255.
        /// </summary>
        [Header("Enemy Invisible")]
        public float InvisibleAlphaValue;
        /// <summary>
        /// Fade length in seconds; InvisibleTimer counts down from it.
        /// </summary>
        public float InvisibleTimeDelay;
        public float InvisibleTimer;
        /// <summary>
        /// Wait before fading resumes, counted down in FixedUpdate and set by TurnVisible.
        /// </summary>
        public float DelayInvisible;

        /// <summary>
        /// While true, FixedUpdate stops fading the enemy.
        /// </summary>
        public bool IsVisible;
        #endregion
        public void SetEnemyInvisible(GameObject enemyObject, SpriteRenderer[] enemySprites)
        {
            this.Enemy = enemyObject;
            this.enemySpriteRenderers = enemySprites;

            InvisibleTimer = InvisibleTimeDelay;
            TurnInvisible();
        }
        public void TurnInvisible()
        {
            float minAlphaValue = InvisibleAlphaValue / 255;

            InvisibleTimer -= Time.deltaTime;
            // Alpha runs linearly with the remaining time plus the floor: a floor of 51/255 = 0.2
            // with half the fade left gives 0.5 + 0.2 = 0.7.
            float alphaValue = InvisibleTimer / InvisibleTimeDelay + minAlphaValue;
            ChangeSpriteAlpha(alphaValue);
            // When the fade ends, alpha is pinned to the floor and the tag changes; later calls
            // keep re-applying both.
            if (InvisibleTimer <= 0)
            {
                ChangeSpriteAlpha(minAlphaValue);
                ChangeTag(enemyInvisibleTag);
                
            }
        }
        /// <summary>
        /// Resets the fade so the next TurnInvisible starts from a full timer; stayVisible blocks
        /// fading and delayInvisible postpones it.
        /// </summary>
        public void TurnVisible(bool stayVisible = false, float delayInvisible = 0)
        {
            ChangeTag(enemyTag);
            ChangeSpriteAlpha(1);

            this.IsVisible = stayVisible;
            this.InvisibleTimer = InvisibleTimeDelay;
            this.DelayInvisible = delayInvisible;
        }
    }

    /// <summary>
    /// Shows a shield and gives the enemy the shield tag. ShieldBroken drops the enemy to the
    /// normal tag and starts a cooldown, during which a bar refills before the shield tag returns.
    /// </summary>
    [System.Serializable]
    public class EnemyShield : ArenaModificationDefaults
    {
        public SpriteRenderer ShieldRenderer;
        public ParticleSystem ShieldParticles;
        public float ShieldRechargeCooldown;
        public float ShieldRechargeTimer;

        public void SetEnemyShield(GameObject enemyObject, SpriteRenderer[] enemySprites)
        {
            this.Enemy = enemyObject;
            this.enemySpriteRenderers = enemySprites;

            ShieldStart();
            ShieldParticles.gameObject.SetActive(true);
        }

        public void ShieldStart()
        {
            ChangeTag(enemyShieldTag);
            ShieldRenderer.gameObject.SetActive(true);
        }
        public void ShieldBroken()
        {
            // An exception from any step is caught and ignored, and the steps after it are
            // skipped.
            try
            {
                ShieldParticles.Stop();
                ChangeTag(enemyTag);
                ShieldRechargeTimer = ShieldRechargeCooldown;
            }
            catch(System.Exception)
            {
            }
        }
        public void ShieldRechargeFinished()
        {
            var localScaleValue = ShieldRenderer.transform.localScale;
            // Rounds the bar's x scale to the nearest whole number, for example 0.98 becomes 1, so
            // the bar ends full after the last BarUpdate.
            ShieldRenderer.transform.localScale = new Vector2(Mathf.RoundToInt(localScaleValue.x), localScaleValue.y);
            ChangeTag(enemyShieldTag);
            ShieldParticles.Play();
        }
        public void ShieldRecharge()
        {
            // Unity's null check also covers a destroyed renderer.
            if(ShieldRenderer == null)
            {
                return;
            }

            if (ShieldRechargeTimer > 0)
            {
                BarUpdate();
            }
            else
            {
                ShieldRechargeFinished();
            }
        }
        private void BarUpdate()
        {
            // Bar width is the elapsed fraction of the cooldown: cooldown 4 with timer 1 gives x
            // scale 1 - 0.25 = 0.75.
            float newTimer = ShieldRechargeTimer / ShieldRechargeCooldown;
            ShieldRenderer.transform.localScale = new Vector2(1-newTimer, ShieldRenderer.transform.localScale.y);
            // Shifts the bar so its left edge lines up with that of the third enemy sprite
            // renderer; the array needs at least three entries.
            float translateValue = ShieldRenderer.bounds.min.x - enemySpriteRenderers[2].bounds.min.x;
            ShieldRenderer.transform.Translate(Vector3.left * translateValue);
        }
    }

    /// <summary>
    /// Shrinks the enemy and lowers its health while speeding up its movement and animation; called
    /// with 1, it reverses these changes.
    /// </summary>
    [System.Serializable]
    public class EnemySmall : ArenaModificationDefaults
    {
        [Header("Enemy Small values")]
        public float ModifiedSpeed;
        public float ModifiedHP;
        /// <summary>
        /// Normal animation speed, captured in SetEnemySmall.
        /// </summary>
        public float enemyTimescale;
        [Header("Visual shrink scale")]
        public Vector3 EnemyShrinkScale;
        private EnemyController script;
        private Vector3 EnemyNormalScale;
        private float fullHP;
        private float newHPBase;
        
        public void SetEnemySmall(GameObject enemyObject)
        {
            this.Enemy = enemyObject;
            script = Enemy.GetComponent<EnemyController>();
            EnemyNormalScale = Enemy.transform.localScale;
            fullHP = script.Enemy.HealthMax;
            // Health removed when shrinking: full health 100 and ModifiedHP 2 give 50.
            newHPBase = fullHP / ModifiedHP;
            enemyTimescale = skeletonAnimation.timeScale;
        }
        public IEnumerator TurnSmall(int smallOrNormal = -1) // -1 means Small
        {
            float speed = 0.05f;
            // Distance to travel in x, covered in steps of 0.05 every 0.1 s. The loop stops once
            // no more than one step remains, so the scale moves by about the distance minus one
            // step.
            float duration = Mathf.Abs(EnemyNormalScale.x - EnemyShrinkScale.x);
            float increment = smallOrNormal * speed;
            float newHP = smallOrNormal * newHPBase;

            // Health and maximum health shift by the same amount, so a shrink followed by a grow
            // cancels out.
            script.Enemy.Health += newHP;
            script.Enemy.HealthMax += newHP;
            // Shrinking multiplies speed by ModifiedSpeed and growing divides by it, so a
            // shrink-grow pair restores the original speed.
            script.Enemy.Speed = smallOrNormal > 0 ? script.Enemy.Speed / ModifiedSpeed : script.Enemy.Speed * ModifiedSpeed;
            if (skeletonAnimation != null)
            {
                // Shrunk enemies animate at double speed; grown ones return to the captured normal
                // speed.
                skeletonAnimation.timeScale = smallOrNormal > 0 ? enemyTimescale : enemyTimescale * 2;
            }

            while (duration > speed)
            {
                // Stops if the enemy is destroyed mid-animation.
                if (Enemy == null)
                {
                    yield break;
                }
                duration -= speed;
                var newScaleValue = Enemy.transform.localScale.x + increment;
                // All three axes take the current x scale plus the step, so the result is uniform.
                Enemy.transform.localScale = new Vector3(newScaleValue, newScaleValue, newScaleValue);

                yield return new WaitForSeconds(0.1f);
            }
            if(skeletonAnimation != null)
            {
                skeletonAnimation.timeScale = smallOrNormal > 0 ? enemyTimescale : enemyTimescale * 2;
            }
        }
    }

    /// <summary>
    /// Grows the enemy over about three seconds, slowing its movement and animation and multiplying
    /// and refilling its health.
    /// </summary>
    [System.Serializable]
    public class EnemyGiant : ArenaModificationDefaults
    {
        [Header("Enemy Giant values")]
        public int GoldPerHit;
        public float ModifiedSpeed;
        public float ModifiedHP;

        [Header("Visual grow scale")]
        public Vector2 EnemyGrowScale;

        public void SetEnemyGiant(GameObject enemyObject)
        {
            this.Enemy = enemyObject;
        }
        public IEnumerator TurnGiant()
        {
            var time = 3f;
            // Step per 0.1 s tick, spread over 30 ticks: a target of 2 from scale 1 gives about
            // 0.033 per tick.
            var speed = (EnemyGrowScale.x - Enemy.transform.localScale.x) / (time * 10);
            var script = Enemy.GetComponent<EnemyController>();
            script.Enemy.Speed /= ModifiedSpeed;
            script.Enemy.HealthMax *= ModifiedHP;
            // Health is set to the new maximum, so the giant starts at full health.
            script.Enemy.Health = script.Enemy.HealthMax;
            if(skeletonAnimation != null)
            {
                skeletonAnimation.timeScale /= 1.5f;
            }

            while (time > 0.1f)
            {
                time -= 0.1f;
                var scale_x = Enemy.transform.localScale.x;
                var scale_y = Enemy.transform.localScale.y;
                Enemy.transform.localScale = new Vector2(scale_x + speed, scale_y + speed);

                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    [System.Serializable]
    public class EnemiesRandomizer
    {
        public void SetRandomizerEnemies(EnemyController script)
        {
            script.Enemy.GoldPerKill = 0;
        }
    }

}
