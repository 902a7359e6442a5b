/*
 * Runs a charge-based mallet spell: tapping the arena while the spell toggle is on plays a hit
 * effect and briefly enables a circle trigger that breaks the shield of any enemy-tagged collider
 * it touches. Start binds the shared arena toggle and a spawned charges counter, and the toggle's
 * listeners keep TowerManager's CastingSpell flag in step with the toggle. Each hit spends one
 * charge and starts a SpellCooldown coroutine. The IsRunning flag makes those coroutines take
 * turns, so charges refill one per finished cooldown, and the toggle is greyed out while no
 * charges remain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ArenaMallet : ArenaSpellModel
{
    private const string enemyTag = "enemy";
    private const string enemyShieldTag = "enemy_shield";

    public GameObject Mallet;
    public GameObject ChargesPrefab;
    public ParticleSystem MalletParticle;
    public Animation RadiusAnimation;
    public CircleCollider2D MalletCollider;

    /// <summary>
    /// Current charges: HitWithMallet takes one per hit and each finished SpellCooldown adds one
    /// back.
    /// </summary>
    public int Charges = 5;
    public int ChargesMax = 5;

    /// <summary>
    /// True while one SpellCooldown is counting down; other pending cooldowns wait until it clears.
    /// </summary>
    public bool IsRunning = false;

    protected Image MalletGlow;
    protected Text ChargesText;

    /// <summary>
    /// Static, so the count is shared by every ArenaMallet instance and outlives any single
    /// instance.
    /// </summary>
    public static int hammerHits = 0;

    void Start()
    {
        SetArenaToggle();
        GameView gameView = FindObjectOfType<GameView>();

        MalletGlow = gameView.ArenaGlow;

        // The counter is parented under the arena toggle with worldPositionStays false so it keeps
        // its local layout; OnDestroy removes it through ChargesText's parent.
        GameObject charges = Instantiate<GameObject>(ChargesPrefab);
        charges.transform.SetParent(gameView.ArenaToggle.transform, false);

        // Replaces the reload image bound by SetArenaToggle, so the cooldown fill is drawn inside
        // the counter.
        ToggleReload = charges.GetComponentInChildren<Image>();
        ChargesText = charges.GetComponentInChildren<Text>();

        AddListeners();
        // Starts with the toggle off and the glow hidden; UpdateChargesText(0) only refreshes the
        // label.
        TurnMalletOnOff(false);

        MalletCollider.enabled = false;
        Mallet.SetActive(false);
    }

    void Update()
    {
        if (Singleton<TowerManager>.Instance.CastingSpell && ToggleSpell.isOn)
        {

            // Only the first frame of a lone touch counts, and touches over UI elements are
            // skipped so pressing the toggle itself does not cast.
            if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
            {
                if (Input.touchCount == 1)
                {
                    var fingerId = Input.GetTouch(0).fingerId;

                    if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(fingerId))
                    {
                        StartCoroutine(HitWithMallet());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fires only while MalletCollider is enabled during a hit window. Both tags go through
    /// GetComponent&lt;ArenaEnemyModifications&gt;(), so objects with either tag need that
    /// component.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (this.gameObject.activeInHierarchy)
        {
            if (collision.tag.Equals(enemyShieldTag) || collision.tag.Equals(enemyTag))
            {
                ArenaEnemyModifications.EnemyShield shield = collision.GetComponent<ArenaEnemyModifications>().shield;
                shield.ShieldBroken();
            }
        }
    }

    /// <summary>
    /// Both listeners run on every toggle change, in order: first the toggle and glow refresh, then
    /// the global CastingSpell flag.
    /// </summary>
    void AddListeners()
    {
        ToggleSpell.onValueChanged.AddListener((bool lis) =>
        {
            TurnMalletOnOff(lis);
        });

        ToggleSpell.onValueChanged.AddListener((bool lis) =>
        {
            Singleton<TowerManager>.Instance.CastingSpell = lis;
        });
    }

    void MoveMallet(Vector3 newPosition)
    {
        // Uses the near clip plane as depth, so the screen point maps onto the camera's near
        // plane.
        transform.position = Camera.main.ScreenToWorldPoint(new Vector3(newPosition.x, newPosition.y, Camera.main.nearClipPlane));
    }

    void TurnMalletOnOff(bool lis = false)
    {
        ToggleSpell.isOn = lis;
        MalletGlow.enabled = lis;
        UpdateChargesText(0);
    }

    void SetToggleOnOff(bool reactivate)
    {
        ToggleSpell.interactable = reactivate;
        // The greyed colour (about 200 of 255 per channel) marks the toggle as unusable.
        ToggleSpell.image.color = ToggleSpell.interactable ? new Color(1, 1, 1) : new Color(0.784f, 0.784f, 0.784f);
    }

    void UpdateChargesText(int newCharge = 0)
    {
        Charges += newCharge;
        ChargesText.text = Charges + "x";
    }

    IEnumerator HitWithMallet()
    {
        // The mallet moves to the pointer before the charge check, so it follows taps even when no
        // charge is spent.
        MoveMallet(Input.mousePosition);
        if (ToggleSpell.isOn && Charges > 0)
        {
            Mallet.SetActive(true);

            hammerHits++;
            MalletParticle.Play();
            RadiusAnimation.gameObject.SetActive(true);
            RadiusAnimation.Play("Preview Radius fade (Legacy)");

            MalletCollider.enabled = true;

            // The hit window lasts one particle-system duration, and the collider is live only
            // during it.
            yield return new WaitForSeconds(MalletParticle.main.duration);

            MalletCollider.enabled = false;
            Mallet.SetActive(false);
            RadiusAnimation.gameObject.SetActive(false);

            // Several hit coroutines can overlap: with 1 charge and two quick taps, both pass the
            // first check, the first brings Charges to 0 and the second skips the decrement.
            if (Charges > 0)
            {
                Charges--;
                // Each spent charge starts its own cooldown; the IsRunning wait below queues them
                // so charges refill one at a time.
                StartCoroutine(SpellCooldown());
            }

            TurnMalletOnOff(ToggleSpell.isOn);
        }
        else
        {
            // A tap with no charges, or with the toggle off, greys the toggle; a finished
            // SpellCooldown re-enables it once a charge returns.
            SetToggleOnOff(false);
        }
    }

    protected override IEnumerator SpellCooldown()
    {
        // The charge state is applied before waiting for a turn, so the toggle greys out as soon
        // as the last charge is spent.
        SetToggleOnOff(Charges > 0);

        yield return new WaitWhile(() =>
        {
            return IsRunning;
        });

        IsRunning = true;

        // The fill rises from 0 toward 1 in 0.1 s steps: with Cooldown 3 there are about 30 steps,
        // and the first fill is 0.1 / 3 ≈ 0.033. With Cooldown 0 the loop is skipped.
        float seconds = Cooldown;

        while (seconds > 0)
        {
            seconds -= 0.1f;
            float reload = (Cooldown - seconds) / Cooldown;

            ToggleReload.fillAmount = reload;

            yield return new WaitForSeconds(0.1f);

            // While no charges remain, the toggle is forced off at every step, which through its
            // listeners also clears CastingSpell.
            if (Charges == 0)
            {
                ToggleSpell.isOn = false;
            }
        }

        // One charge returns per cooldown; clearing IsRunning afterwards lets the next queued
        // SpellCooldown start.
        UpdateChargesText(1);
        SetToggleOnOff(Charges > 0);

        IsRunning = false;
    }

    void OnDestroy()
    {
        // Any exception from finding or destroying the counter is ignored.
        try
        {
            Destroy(ChargesText.transform.parent.gameObject);
        }
        catch (Exception)
        {
        }
    }
}
