/*
 * Base behaviour for every tower type: it tracks enemies inside its circle trigger, fires at one
 * of them when the cooldown has run out and ammo remains, and rebuilds its stats on each upgrade.
 * Subclasses call InitializeTower first, because that call creates the Enemies list and the
 * priority picker and caches the view, collider and sounds that every later method uses.
 * CurrentLevel is the shared state: FixedUpdate counts its AttackTimer down, Attack resets the
 * timer and spends Ammo, and Upgrade replaces the whole object while carrying the ammo over.
 * Subclasses supply the damage through DealDamage and may add stats through SetTowerSpecialValues.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(TowerView))]
[RequireComponent(typeof(SpriteRenderer), typeof(AudioSource))]
[RequireComponent(typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(CircleCollider2D))]
public abstract class TowerController : MonoBehaviour
{
    /// <summary>
    /// Colliders with any of these three tags are tracked, but only EnemyTag entries are ever shot.
    /// </summary>
    protected const string EnemyTag = "enemy";
    protected const string EnemyShieldedTag = "enemy_shield";
    protected const string EnemyInvisibleTag = "enemy_invisible";
    
    [Header("Custom start up values")]
    [SerializeField] protected TowerLevel level;
    [SerializeField] protected TowerLevelRestrict levelRestrict;
    /// <summary>
    /// When true, RestrictUpgrades keeps the serialized levelRestrict instead of reading the rank
    /// from TowerManager.
    /// </summary>
    [SerializeField] protected bool customLevelRestrict;
    [SerializeField] protected Level currentLevel;

    protected Transform thisLevel;
    protected ArenaBundle arenaLevel;
    protected AudioSource fireSource, upgradeSource;
    
    /// <summary>
    /// Set by SetCustomAmmo. The next Upgrade uses customAmmo as the new ammo and clears this flag,
    /// so only one upgrade consumes it.
    /// </summary>
    private bool isCustomAmmo;

    private int customAmmo;
    
    public Level CurrentLevel
    {
        get => currentLevel;
        protected set => currentLevel = value;
    }

    public TowerLevel Level
    {
        get => level;
        set => level = value;
    }

    public TowerName TowerType { get; set; }
    protected TowerView TowerView { get; set; }
    protected TowerPriority TowerPriority { get; set; }
    protected List<EnemyController> Enemies { get; set; }
    [SerializeField]
    protected TowerLevelRestrict LevelRestrict
    {
        get => levelRestrict;
        set => levelRestrict = value;
    }

    protected CircleCollider2D RadiusCollider { get; set; }
    protected bool IsFiring { get; set; }
    
    private void FixedUpdate()
    {
        // AttackTimer must be a field for it to be passed by ref. The returned flag is ignored
        // here; the call only counts the cooldown down.
        AttackTimer(ref CurrentLevel.AttackTimer);
    }
    
    private void OnTriggerEnter2D(Collider2D collision)
    {
        string targetTag = collision.gameObject.tag;
        if (targetTag.Equals(EnemyTag) || targetTag.Equals(EnemyInvisibleTag) || targetTag.Equals(EnemyShieldedTag))
        {
            // GetComponent can add a null entry, but the stay handler filters nulls out before
            // targeting.
            Enemies.Add(collision.GetComponent<EnemyController>());
        }
    }
    
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (!IsFiring)
        {
            return;
        }

        string targetTag = collision.gameObject.tag;
        // Fires only when the cooldown is over and Ammo * AmmoConsumption > 0. For example, 3 ammo
        // at consumption 2 gives 6 and fires, while 0 ammo does not. If several enemies raise stay
        // events in one step, the first Attack resets AttackTimer, so the others fail this check.
        if (targetTag.Equals(EnemyTag) && CurrentLevel.AttackTimer <= 0f && CurrentLevel.Ammo * CurrentLevel.AmmoConsumption > 0)
        {
            // The target is chosen among the tracked enemies with the plain enemy tag, not only from
            // the collider that raised this event.
            Attack(TowerPriority.GetEnemy(Enemies.FindAll(e => e != null && e.tag.Equals(EnemyTag))));
        }
    }
    
    private void OnTriggerExit2D(Collider2D collision)
    {
        string targetTag = collision.gameObject.tag;
        if (targetTag.Equals(EnemyTag) || targetTag.Equals(EnemyInvisibleTag) || targetTag.Equals(EnemyShieldedTag))
        {
            var enemyController = collision.gameObject.GetComponent<EnemyController>();
            // Removes only the first matching entry.
            Enemies.Remove(enemyController);
        }
    }
    
    /// <summary>
    /// The order matters. TowerType must be set before AddFireSound looks up the clip by type, and
    /// the view, collider and lists must exist before Upgrade runs.
    /// </summary>
    protected void InitializeTower(TowerName type)
    {
        TowerType = type;
        IsFiring = true;
        TowerView = GetComponent<TowerView>();
        RadiusCollider = GetComponent<CircleCollider2D>();
        TowerPriority = new TowerPriority(EnumTowerPriority.LowestDistance);
        Enemies = new List<EnemyController>();
        thisLevel = GameManager.Instance.currentLevel.transform;
        arenaLevel = GameManager.Instance.CurrentArenaLevel;
        AddFireSound();
        GetUpgradeSound();
        
        // When tower is not upgraged it's at level 0
        if (Level == TowerLevel.None)
        {
            Upgrade(true);
            AchievementsManager.Instance.BuilderAchievement();
        }
        else
        {
            SetTowerCustomUpgradeAtStart();
        }
    }
    
    /// <summary>
    /// Replays every upgrade from None for free. For example, a serialized Level2 is reset to None
    /// and upgraded twice, so each level's data and the talent bonuses are applied in turn.
    /// </summary>
    protected void SetTowerCustomUpgradeAtStart()
    {
        int level = (int) Level;
        Level = TowerLevel.None;

        for (int i = 0; i < level; i++)
        {
            Upgrade(true);
        }
    }
    
    protected void UpgradeTowerSprites()
    {
        // Sprite arrays are indexed by Level - 1, so Level1 uses entry 0. Level must be at least 1
        // here, which Upgrade ensures by incrementing first.
        TowerView.TowerSprite.sprite = TowerView.UpgradeSprites[(int) Level - 1];
        TowerView.GlowSprite.sprite = TowerView.GlowSprites[(int) Level - 1];
        
        ParticleSystem currentEffect = TowerView.TowerSprite.GetComponentInChildren<ParticleSystem>();
        if (currentEffect != null) {
            currentEffect.Stop();
            // The immediate destroy takes the old effect out of the hierarchy at once. This keeps
            // a later upgrade in the same frame (as during SetTowerCustomUpgradeAtStart) from
            // finding it again.
            DestroyImmediate(currentEffect.gameObject);
            
            var newParticle = Instantiate(TowerView.TowerParticles[(int) Level - 1]);
            newParticle.transform.SetParent(TowerView.TowerSprite.transform,false);
        }
    }

    protected void SetRadius()
    {
        // The radius sprite scale is a fixed fraction of the collider radius. For example, Range 4
        // gives a collider radius of 4 and a visual scale of 2.65.
        float radiusVisual = CurrentLevel.Range * 0.6625f;
        
        RadiusCollider.radius = CurrentLevel.Range;
        TowerView.RadiusObject.transform.localScale = new Vector2(radiusVisual, radiusVisual);
    }

    protected void AmmoBarUpdate()
    {
        // The float cast avoids integer division. For example, 30 of 40 gives 0.75, so the bar is
        // scaled to 0.75 and shifted left by 0.25 to stay anchored.
        float ammoPorcentage = ((float) CurrentLevel.Ammo / CurrentLevel.AmmoMax);

        TowerView.AmmoBarObject.transform.localScale = new Vector2(ammoPorcentage, 1);
        TowerView.AmmoBarObject.transform.localPosition = new Vector2(-(1 - ammoPorcentage), 0);
        TowerView.UpdateAmmoGUI(CurrentLevel.Ammo, CurrentLevel.AmmoMax);
    }

    /// <summary>
    /// Reports whether the timer had already reached zero before this step, then decrements it. For
    /// example, 0.05 with a deltaTime of 0.02 becomes 0.03 and returns false. A timer at -0.01 is
    /// set to 0 and returns true.
    /// </summary>
    protected bool AttackTimer(ref float time)
    {
        bool timeIsDown = time <= 0;
        time = timeIsDown ? 0 : time - Time.deltaTime;
        return timeIsDown;
    }
    
    /// <summary>
    /// Order of one shot: effect, cooldown reset, ammo spend clamped to 0 (1 ammo at consumption 2
    /// leaves 0), bar refresh, arena reward, sound, and finally the subclass damage.
    /// </summary>
    protected virtual void Attack(EnemyController enemy)
    {
        // Targets are chosen among plain enemy-tagged entries; any other tag is not shot.
        if (!enemy.tag.Equals(EnemyTag))
        {
            return;
        }
        FireEffect(enemy.transform.position.x, enemy.transform.position.y, enemy.gameObject);
        
        CurrentLevel.AttackTimer = CurrentLevel.AttackCoolDown;
        CurrentLevel.Ammo = Mathf.Clamp(CurrentLevel.Ammo - CurrentLevel.AmmoConsumption, 0, CurrentLevel.AmmoMax);

        AmmoBarUpdate();
        ArenaSpecial(enemy);

        fireSource.Play();
        DealDamage(enemy);
    }

    // What each tower type does to the enemy it shot.
    protected abstract void DealDamage(EnemyController enemy);
    
    protected virtual void FireEffect(float xEnemy, float yEnemy, GameObject enemy)
    {
        TowerView.CurrentFireEffect = Instantiate(TowerView.firingEffects[(int) Level - 1]);
        TowerView.CurrentFireEffect.transform.SetParent(gameObject.transform,false);

        TowerView.CurrentProjectile = Instantiate(TowerView.projectiles);
        // The projectile starts at the enemy, or at the tower when no enemy object is given. It is
        // reparented to the level while keeping its world position.
        TowerView.CurrentProjectile.transform.position = enemy == null ? gameObject.transform.position : enemy.transform.position;
        TowerView.CurrentProjectile.transform.SetParent(thisLevel, true);

        FirePosition(TowerView.CurrentFireEffect, xEnemy, yEnemy);
    }

    /// <summary>
    /// Enables the one child whose quadrant matches the enemy's direction from the tower. For
    /// example, a tower at (1,2) and an enemy at (3,1) give offsets (2,-1), which selects
    /// BottomRight. A zero offset on either axis enables none of them.
    /// </summary>
    protected virtual void FirePosition(GameObject particles, float xEnemy, float yEnemy)
    {
        var xOffset = -(transform.position.x - xEnemy);
        var yOffset = -(transform.position.y - yEnemy);

        particles.transform.GetChild((int)FiringDirections.TopRight).gameObject.SetActive(xOffset > 0 && yOffset > 0);
        particles.transform.GetChild((int)FiringDirections.BottomRight).gameObject.SetActive(xOffset > 0 && yOffset < 0);
        particles.transform.GetChild((int)FiringDirections.TopLeft).gameObject.SetActive(xOffset < 0 && yOffset > 0);
        particles.transform.GetChild((int)FiringDirections.BottomLeft).gameObject.SetActive(xOffset < 0 && yOffset < 0);
    }

    protected void AddFireSound()
    {
        // The clip and mixer group are copied from SoundManager's source for this TowerType, so
        // TowerType must already be set.
        gameObject.AddComponent(typeof(AudioSource));
        fireSource = transform.GetComponent<AudioSource>();

        AudioSource audioSource = SoundManager.Instance.GetTowerSound(TowerType);
        fireSource.clip = audioSource.clip;
        fireSource.outputAudioMixerGroup = audioSource.outputAudioMixerGroup;
    }

    protected void GetUpgradeSound()
    {
        // The upgrade sound comes from the parent's AudioSource. Upgrade plays it only when one
        // was found.
        upgradeSource = transform.parent.GetComponent<AudioSource>();
    }
    
    protected void RestrictUpgrades()
    {
        if (!customLevelRestrict)
        {
            // The rank is looked up in the unlocked towers list by the integer value of TowerType.
            LevelRestrict =
                (TowerLevelRestrict) TowerManager.Instance.GetTowersUnlocked()[(int) TowerType].Rank;
        }
    }

    public void SetFiring()
    {
        IsFiring = !IsFiring;
        TowerView.SetFiringButton(IsFiring);
    }
    
    public void SetPriority()
    {
        // TowerPriority is null until InitializeTower runs.
        if (TowerPriority == null)
        {
            return;
        }
        
        // Cycles LowestDistance to HighestHealth to LowestHealth and back to LowestDistance.
        switch (TowerPriority.CurrentTowerPriority)
        {
            case EnumTowerPriority.LowestDistance:
                TowerPriority.CurrentTowerPriority = EnumTowerPriority.HighestHealth;
                break;
            case EnumTowerPriority.HighestHealth:
                TowerPriority.CurrentTowerPriority = EnumTowerPriority.LowestHealth;
                break;
            case EnumTowerPriority.LowestHealth:
                TowerPriority.CurrentTowerPriority = EnumTowerPriority.LowestDistance;
                break;
        }
        
        TowerView.SetPriorityButton((int) TowerPriority.CurrentTowerPriority);
    }
    
    public void ReloadAmmo()
    {
        // Integer division makes this true only when the stock covers at least one consumption.
        // For example, stock 5 at consumption 2 gives 2 and reloads, while stock 1 gives 0. The
        // bar is refreshed either way.
        bool filled = ResourcesManager.Instance.GetAmmo() / CurrentLevel.AmmoConsumption > 0;

        if (filled)
        {
            AmmoToReload();
        }
        AmmoBarUpdate();
    }

    public void Upgrade(bool skipUpgradePrice = false)
    {
        if (CurrentLevel == null)
        {
            // A blank Level lets the first upgrade read a price before any level data exists.
            CurrentLevel = new Level();
        }
        // A free upgrade zeroes the price before the check, so CanUpgrade passes and
        // RemoveResources deducts 0.
        CurrentLevel.UpgradePrice = !skipUpgradePrice ? CurrentLevel.UpgradePrice : 0;

        if (!CanUpgrade(ResourcesManager.Instance.GetGold()) || Level == TowerLevel.Level3)
        {
            return;
        }
        
        TowerManager.Instance.RemoveResources(CurrentLevel.UpgradePrice, 0);
        if (!skipUpgradePrice)
        {
            AchievementsManager.Instance.BuilderAchievement();
        }

        // Ammo is carried over as copied ammo plus the max increase plus the leftover. For
        // example, with copied ammo 0, old 10 of 40 and a new max of 60, the tower ends with 30.
        // This is computed before SetTalentBonus raises AmmoMax.
        int oldAmmo = CurrentLevel.Ammo;
        int oldMaxAmmo = CurrentLevel.AmmoMax;
        
        // Incrementing first makes levels[(int)Level - 1] the new level's entry, so Level1 to
        // Level2 reads levels[1].
        Level++;

        Towers towers = GameManager.Instance.Towers;
        switch (TowerType)
        {
            case TowerName.Arrow:
                ArrowTower arrowTower = towers.ArrowTower;
                CurrentLevel = arrowTower.CopyLevel(arrowTower.levels[(int)Level - 1]);
                break;
            case TowerName.Cannon:
                CannonTower cannonTower = towers.CannonTower;
                CurrentLevel = cannonTower.CopyLevel(cannonTower.levels[(int)Level - 1]);
                break;
            case TowerName.Poison:
                PoisonTower poisonTower = towers.PoisonTower;
                CurrentLevel = poisonTower.CopyLevel(poisonTower.levels[(int)Level - 1]);
                break;
            case TowerName.Tesla:
                TeslaTower teslaTower = towers.TeslaTower;
                CurrentLevel = teslaTower.CopyLevel(teslaTower.levels[(int)Level - 1]);
                break;
        }

        if (isCustomAmmo) {
            CurrentLevel.Ammo = customAmmo;
            isCustomAmmo = false;
        } else {
            CurrentLevel.Ammo += CurrentLevel.AmmoMax - oldMaxAmmo + oldAmmo;
        }
        
        // The talent bonus must come before SetRadius and AmmoBarUpdate so that the boosted Range
        // and AmmoMax are what get applied and shown.
        SetTalentBonus();
        SetRadius();
        SetTowerSpecialValues();
        
        RestrictUpgrades();
        AmmoBarUpdate();
        UpgradeTowerSprites();

        TowerView.UpgradeCost = CurrentLevel.UpgradePrice;
        TowerView.AmmoConsumption = CurrentLevel.AmmoConsumption;
        // The last argument is the ammo still missing.
        TowerView.UpdateTowerValues(Level, LevelRestrict, CurrentLevel.UpgradePrice, CurrentLevel.SellPrice, CurrentLevel.AmmoMax - CurrentLevel.Ammo);

        if (GameManager.Instance.gameMode == GameMode.HordeMode)
        {
            AchievementsManager.Instance.VerifyLvlTowersAchievement();
        }

        if (upgradeSource != null) {
            upgradeSource.Play();
        }
    }

    public void SetCustomLevel(TowerLevel customLevel)
    {
        Level = customLevel;
    }
    
    /// <summary>
    /// Applies to the next Upgrade only. When InitializeTower replays several upgrades, only the
    /// first one uses it.
    /// </summary>
    public void SetCustomAmmo(int ammo)
    {
        customAmmo = ammo;
        isCustomAmmo = true;
    }

    public void Sell()
    {
        // Refunds the current level's sell price before the object is destroyed.
        TowerManager.Instance.SellTower(CurrentLevel.SellPrice);
        Destroy(gameObject);
    }

    /// <summary>
    /// Must be run with StartCoroutine. It waits 0.83 seconds, waits for the catapult rock
    /// animation if that component is present, and then destroys the tower.
    /// </summary>
    public IEnumerator DestroyTower()
    {
        yield return new WaitForSeconds(0.83f);

        TowerCatapultDestroyTrigger destroyTower = GetComponent<TowerCatapultDestroyTrigger>();

        if (destroyTower != null)
        {
            yield return StartCoroutine(destroyTower.PlayRockAnimation());
        }
        
        Destroy(gameObject);
    }
    
    private void SetTalentBonus()
    {
        DefenseSkill defense = GameManager.Instance.UserGame.ArenaSkills.defenseSkill;
        // Cannon, Poison and Tesla get their own skills, and any other type falls back to
        // ArrowSkill.
        TowerSkills towerSkills = TowerType == TowerName.Cannon ? defense.CannonSkill : TowerType == TowerName.Poison ? defense.PoisonSkill : TowerType == TowerName.Tesla ? defense.TeslaSkill : defense.ArrowSkill;
        List<TowerSkill> ammoSkill = towerSkills.AmmoSkill;
        List<TowerSkill> damageSkill = towerSkills.DamageSkill;
        List<TowerSkill> rangeSkill = towerSkills.RangeSkill;
        List<TowerSkill> speedSkill = towerSkills.SpeedSkill;
        
        // The other skill lists are indexed by ammoSkill's count, so they must be at least as
        // long. Bonuses compound: AmmoMax 40 with two unlocked 10% steps becomes 44 and then 48,
        // and a cooldown of 1.0 with a 20% speed step becomes 0.8.
        for (int i = 0; i < ammoSkill.Count; i++)
        {
            if (ammoSkill[i].IsUnlocked)
            {
                CurrentLevel.AmmoMax += (int)(CurrentLevel.AmmoMax * ammoSkill[i].Percentage) / 100;
            }
            if (damageSkill[i].IsUnlocked)
            {
                CurrentLevel.Damage += CurrentLevel.Damage * damageSkill[i].Percentage / 100f;
            }
            if (rangeSkill[i].IsUnlocked)
            {
                CurrentLevel.Range += CurrentLevel.Range * rangeSkill[i].Percentage / 100f;
            }
            if (speedSkill[i].IsUnlocked)
            {
                CurrentLevel.AttackCoolDown -= CurrentLevel.AttackCoolDown * speedSkill[i].Percentage / 100f;
            }
        }
    }

    private void AmmoToReload()
    {
        // For example, a max of 40 with 25 loaded needs 15. If CheckAmmo accepts that amount, all
        // 15 are taken; otherwise the whole remaining stock is taken and removed.
        int ammoToReload = CurrentLevel.AmmoMax - CurrentLevel.Ammo;

        bool buyAmmo = TowerManager.Instance.CheckAmmo(ammoToReload);
        int ammo = buyAmmo ? ammoToReload : ResourcesManager.Instance.GetAmmo();

        CurrentLevel.Ammo += ammo;
        ResourcesManager.Instance.RemoveResources(0, ammo);
    }

    private bool CanUpgrade(int gold)
    {
        return gold >= CurrentLevel.UpgradePrice;
    }
    
    protected void ArenaSpecial(EnemyController enemy)
    {
        if (arenaLevel == ArenaBundle.GiantHoomans)
        {
            // In this arena every hit pays the enemy's GoldPerHit. The enemy must carry
            // ArenaEnemyModifications.
            int reward = enemy.GetComponent<ArenaEnemyModifications>().giant.GoldPerHit;
            ResourcesManager.Instance.AddResources(reward,0,0);
        }
    }
    
    /// <summary>
    /// Called from Upgrade after the radius is set. By default it does nothing.
    /// </summary>
    protected virtual void SetTowerSpecialValues()
    {

    }
}
