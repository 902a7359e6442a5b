/*
 * Runs the spells over shared per-spell arrays indexed by (int)SpellName. Start sizes the arrays
 * and, through SpellsAvailable, shows and ranks each spell's toggle for the current game mode.
 * FixedUpdate counts cooldowns down, locking each toggle and filling its reload image, and on a
 * screen release casts an armed spell. Spell arms or disarms a spell from its toggle state and
 * flags TowerManager so tile selection pauses; ActivateSpell spawns the spell at the tap, disarms
 * it and restarts its cooldown.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SpellManager : Singleton<SpellManager>
{
    [Header("Prefab Assets")]
    public GameObject[] spellPrefabs; 
    [HideInInspector]
    public SpellRank[] spellRanks;
    
    
    [Header("Sprite Assets")]
    public SpellSpriteArray[] spellRankSprites = new SpellSpriteArray[Enum.GetNames(typeof(SpellName)).Length]; // spells rank sprites
    [Header("Frostnova screen effect Images")]
    public Image[] FrostnovaScreenEffect;

    /// <summary>
    /// cooldown holds each spell's full duration and timer its remaining seconds; their ratio
    /// drives the reload fill, so 4 s left of 10 shows 0.4.
    /// </summary>
    private float[] cooldown, timer;
    /// <summary>
    /// Spell clears every other flag before setting its own, so at most one spell is armed at a
    /// time.
    /// </summary>
    private bool[] casting;

    private GameView gameView;

    private Transform thisLevel;

    private bool fithSpellToggleDisabled;
    // Use this for initialization
    void Start ()
    {
        // Every array is resized from the SpellName count here; SpellsAvailable must run
        // afterwards because EnableSpells writes into spellRanks.
        spellRanks = new SpellRank[Enum.GetNames(typeof(SpellName)).Length];

        cooldown = new float[Enum.GetNames(typeof(SpellName)).Length];
        timer = new float[Enum.GetNames(typeof(SpellName)).Length];
        casting = new bool[Enum.GetNames(typeof(SpellName)).Length];

        SpellsAvailable();
        thisLevel = Singleton<GameManager>.Instance.currentLevel.transform;
        



    }

    /// <summary>
    /// Time.deltaTime read inside FixedUpdate is the fixed timestep, so cooldowns tick once per
    /// physics step.
    /// </summary>
    void FixedUpdate()
    {
        CountDown(SpellName.HailOfArrows);
        CountDown(SpellName.Fireball);
        CountDown(SpellName.PoisonBottles);
        CountDown(SpellName.FrostNova);
        
        bool screenTouched = false;
        screenTouched = Input.GetMouseButtonUp(0);

        // Only one spell is cast per release, checked in the order HailOfArrows, Fireball,
        // PoisonBottles, and none while the pointer is over UI.
        if (screenTouched && !EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId) && casting[(int)SpellName.HailOfArrows])
        {
            ActivateSpell(SpellName.HailOfArrows);
        }
        else
        {
            if (screenTouched && !EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId) && casting[(int)SpellName.Fireball])
            {
                ActivateSpell(SpellName.Fireball);
            }
            else
            {
                if (screenTouched && !EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId) && casting[(int)SpellName.PoisonBottles])
                {
                    ActivateSpell(SpellName.PoisonBottles);
                }
            }
        }
    }

    /// <summary>
    /// Leaves 0.1 s on the first four timers; CountDown runs them out within a few fixed steps and
    /// then unlocks the toggles, while each stored cooldown stays as it was.
    /// </summary>
    public void SpellRefresh()
    {
        timer[0] = 0.1f;
        timer[1] = 0.1f;
        timer[2] = 0.1f;
        timer[3] = 0.1f;
    }

    public void SetSpellCooldowns(SpellName spell, float cooldownTime)
    {
        // cooldown is assigned nowhere else in this class, so once a spell has a positive
        // cooldown, later calls change nothing.
        if (cooldown[(int)spell] > 0) // dont cooldown again if already cooling down.
            return;

        // sets Time in seconds
        cooldown[(int)spell] = cooldownTime;
        // we need to calculate the cooldown for our joystick
        timer [(int)spell] = cooldown[(int)spell];
    }

    /// <summary>
    /// Three states per enabled toggle: while timer is above 0 it decreases and the toggle stays
    /// locked with the reload image filled to timer/cooldown; a negative overshoot is snapped to 0
    /// on the next step; at exactly 0 a locked toggle is unlocked and its reload hidden. With 0.01
    /// s left and a 0.02 s step the timer goes to -0.01, then 0, then ready.
    /// </summary>
    private void CountDown(SpellName spell)
    {
        int spellIndex = (int)spell;

        // A disabled toggle, as while paused through DeactivateSpells, freezes its countdown.
        if ((GetSpellToggle(spell) != null)
            && 
            GetSpellToggle(spell).enabled)
        {
            if (timer[spellIndex] > 0)
            {
                timer[spellIndex] -= Time.deltaTime;
                GetSpellToggle(spell).interactable = false;
                GetSpellReload(spell).enabled = true;
                GetSpellReload(spell).fillAmount = timer[spellIndex] / cooldown[spellIndex];

            }
            else if (timer[spellIndex] < 0)
            {
                timer[spellIndex] = 0;
            }
            else if (timer[spellIndex] == 0
                && !GetSpellToggle(spell).IsInteractable())
            {
                GetSpellToggle(spell).interactable = true;
                GetSpellReload(spell).enabled = false;
                GetSpellReload(spell).fillAmount = 1;

            }
        }
    }

	/// <summary>
	/// Ignored while time is stopped. It clears every other armed spell, copies this toggle's isOn
	/// into casting, turns the speed UI off while armed, and mirrors the flag into
	/// TowerManager.CastingSpell, which stops tile selection and closes an open tile menu.
	/// </summary>
	public void Spell(SpellName spell) {

        int spellIndex = (int)spell;

		if (Time.timeScale > 0) {
			
			DeactivateSpells (spellIndex);

			//disable UI speed buttons if the spell is casting
			
			//if the spell was casted turn off on toggle
            casting[spellIndex] = GetSpellToggle(spell).isOn;
			
			
			if(casting[spellIndex]) {
				GameView.Instance.DeactivateSpeedsUI ();
				
			}
			else {
				GameView.Instance.ActivateSpeedsUI ();
			}
			
			Singleton<TowerManager>.Instance.CastingSpell = casting [spellIndex];
		}
	}

    /// <summary>
    /// Converts the last pointer position to world space at the camera's near clip plane for the
    /// new instance, then disarms the spell, unchecks its toggle and clears
    /// TowerManager.CastingSpell; setting timer to cooldown lets the next CountDown lock the toggle
    /// again.
    /// </summary>
    public void ActivateSpell(SpellName spell)
    {
        int spellIndex = (int)spell;
        Vector3 mousePoint = Input.mousePosition;
        Camera mainCam = Camera.main;
        
        GameObject spellInstance = Instantiate(spellPrefabs[spellIndex]);
        spellInstance.transform.SetParent(thisLevel, false);
        spellInstance.transform.localPosition = Camera.main.ScreenToWorldPoint(new Vector3(mousePoint.x, mousePoint.y, mainCam.nearClipPlane));

        timer[spellIndex] = cooldown[spellIndex];
        casting[spellIndex] = false;

        GetSpellToggle(spell).isOn = casting[spellIndex];
        Singleton<TowerManager>.Instance.CastingSpell = casting[spellIndex];

        if (spell == SpellName.FrostNova)
        {
            FrostnovaEffect();
        }
    }

    /// <summary>
    /// Deactivates the the spells when the game is paused
    /// </summary>
    public void DeactivateSpells(int exception = 0, bool? isGamePaused = null) {

        // With isGamePaused given, every spell toggle and the arena toggle are unchecked and
        // disarmed; true disables them and tints them grey (0.6), false re-enables them in white,
        // and CastingSpell is cleared either way. Without it, only casting flags change: all are
        // cleared except the one at exception.
        int spellsLength = casting.Length;

        // deactivate the spell toggles
        if (isGamePaused != null)
        {
            for (byte i = 0; i < spellsLength; i++)
            {
                casting[i] = false;

                Toggle spellToggle = GetSpellToggle((SpellName)i);

                spellToggle.isOn = false;
                spellToggle.enabled = !isGamePaused.Value && isGamePaused != null;
                spellToggle.image.color = !isGamePaused.Value && isGamePaused != null ? new Color(1f, 1f, 1f, 1f) : new Color(0.6f, 0.6f, 0.6f, 1f);

            }
            gameView.ArenaToggle.isOn = false;
            gameView.ArenaToggle.enabled = !isGamePaused.Value && isGamePaused != null;
            gameView.ArenaToggle.image.color = !isGamePaused.Value && isGamePaused != null ? new Color(1f, 1f, 1f, 1f) : new Color(0.6f, 0.6f, 0.6f, 1f);

            Singleton<TowerManager>.Instance.CastingSpell = false;
            return;
        }

        for (byte i = 0; i < spellsLength; i++) {
			if(i != exception) {
				casting[i] = false;
			}
		}
	}

    private void FrostnovaEffect()
    {
        // Only a rank 4 FrostNova flashes the screen images: each is reset to opaque white and
        // re-enabled, then fades to alpha 0 over the rank 4 duration in scaled time.
        if (spellRanks[(int)SpellName.FrostNova] == SpellRank.Rank4)
        {
            // FROSTNOVA SCREEN EFFECT 
            for (int i = 0; i < FrostnovaScreenEffect.Length; i++)
            {
                FrostnovaScreenEffect[i].enabled = false;
                FrostnovaScreenEffect[i].color = new Color(1, 1, 1, 1);


                FrostnovaScreenEffect[i].enabled = true;
                FrostnovaScreenEffect[i].CrossFadeAlpha(0, Singleton<GameManager>.Instance.Spells.Frostnova.rank4.Duration, false);

            }
        }
    }

    public void SpellsAvailable()
    {

        gameView = FindObjectOfType<GameView>();

        // The game view outlives a restart: the last level's spell listeners go first.
        foreach (Toggle toggle in new[] { gameView.HailOfArrowsToggle, gameView.FireballToggle, gameView.PoisonBottlesToggle, gameView.FrostnovaToggle, gameView.ArenaToggle })
        {
            toggle.onValueChanged.RemoveAllListeners();
        }
        gameView.AddSpellListeners();

        int spellsLength = Enum.GetNames(typeof(SpellName)).Length;

        SpellUnlocked[] userSpells = Singleton<GameManager>.Instance.UserGame.ProgressCampain.Spells;
        // GameMode.None leaves every toggle as it was.
        switch (Singleton<GameManager>.Instance.gameMode)
        {
            case GameMode.CampaignMode:
                SpellsAvailableCampaign(userSpells, spellsLength);
                break;
            case GameMode.HordeMode:
                SpellsAvailableUser(userSpells, spellsLength);
                break;
            case GameMode.ArenaMode:
                SpellsAvailableArena(spellsLength);
                break;
            case GameMode.None:
            default:
                break;
        }
    }

    /// <summary>
    /// Horde uses the player's own spells: a spell is shown once its bought rank is above 0, and
    /// that rank picks its sprite; userSpells needs at least one entry per SpellName member.
    /// </summary>
    private void SpellsAvailableUser(SpellUnlocked[] userSpells, int length)
    {
        for (int i = 0; i < length; i++)
        {
            EnableSpells(GetSpellToggle(userSpells[i].Name), GetSpellReload(userSpells[i].Name), userSpells[i].Name, userSpells[i].Rank > 0, userSpells[i].Rank);
        }
    }

    /// <summary>
    /// Pairs levelSpells[i] with userSpells[i] by position, so both must list spells in the same
    /// order. The level decides whether a spell is shown; a bought rank overrides the level's rank,
    /// so bought 0 with level 2 gives rank 2, and bought 3 gives 3.
    /// </summary>
    private void SpellsAvailableCampaign(SpellUnlocked[] userSpells, int length)
    {
        SpellCampaignUnlock[] levelSpells = Singleton<LevelManager>.Instance.Spells;

        for (int i = 0; i < length; i++)
        {
            SpellUnlocked spell = levelSpells[i].Spell;
            byte rank = userSpells[i].Rank > 0
                    ? userSpells[i].Rank // the rank is already bought
                            : spell.Rank;

            EnableSpells(GetSpellToggle(spell.Name), GetSpellReload(spell.Name), spell.Name, levelSpells[i].IsUnlocked, rank);

        }
    }

    /// <summary>
    /// Arena ignores the player's progress: both visibility and rank come from the arena level.
    /// </summary>
    private void SpellsAvailableArena(int length)
    {
        SpellCampaignUnlock[] levelSpells = Singleton<ArenaManager>.Instance.Spells;

        for (int i = 0; i < length; i++)
        {
            SpellUnlocked spell = levelSpells[i].Spell;
            byte rank = spell.Rank;

            EnableSpells(GetSpellToggle(spell.Name), GetSpellReload(spell.Name), spell.Name, levelSpells[i].IsUnlocked, rank);
        }
    }
   

    /// <summary>
    /// A locked spell's toggle is hidden and its images fall back to the first sprite; an unlocked
    /// one uses the sprite for its rank, rank 1 mapping to index 0, and hides the reload cover.
    /// </summary>
    private void EnableSpells(Toggle spellToggle, Image spellReload, SpellName spell, bool spellUnlocked, byte rankUnlocked)
    {
        int spellByInt = (int)spell;

        spellToggle.gameObject.SetActive(spellUnlocked);
        spellRanks[spellByInt] = (SpellRank)rankUnlocked;

        if (spell == SpellName.FrostNova)
        {
            spellReload.sprite = (null);
        }

        //if it's bought replace cooldown with fix rank otherwise we put the fix rank 1 sprite
        spellToggle.image.sprite = spellUnlocked
                                           ? spellRankSprites[spellByInt].spellLevels[rankUnlocked - 1]
                                           : spellRankSprites[spellByInt].spellLevels[0];
        spellReload.sprite = spellUnlocked
                                        ? spellRankSprites[spellByInt].spellLevels[rankUnlocked - 1]
                                        : spellRankSprites[spellByInt].spellLevels[0];
        spellReload.enabled = !spellUnlocked;
    }

    private void EnableSpellsArena(Toggle spellToggle, Image spellReload, SpellName spell, bool spellUnlocked, byte rankUnlocked)
    {
        int spellByInt = (int)spell;

        spellToggle.gameObject.SetActive(spellUnlocked);
        spellRanks[spellByInt] = (SpellRank)rankUnlocked;

        if (spell == SpellName.FrostNova)
        {
            spellReload.sprite = (null);
        }

        //if it's bought replace cooldown with fix rank otherwise we put the fix rank 1 sprite
        spellToggle.image.sprite = spellUnlocked
                                           ? spellRankSprites[spellByInt].spellLevels[rankUnlocked -1]
                                           : spellRankSprites[spellByInt].spellLevels[0];
        spellReload.sprite = spellUnlocked
                                        ? spellRankSprites[spellByInt].spellLevels[rankUnlocked -1]
                                        : spellRankSprites[spellByInt].spellLevels[0];
        spellReload.enabled = !spellUnlocked;

    }

    /// <summary>
    /// Any other SpellName yields null, which CountDown checks before touching the toggle.
    /// </summary>
    private Toggle GetSpellToggle(SpellName spell)
    {
        switch (spell)
        {
            case SpellName.HailOfArrows:
                return gameView.HailOfArrowsToggle;
            case SpellName.Fireball:
                return gameView.FireballToggle;
            case SpellName.PoisonBottles:
                return gameView.PoisonBottlesToggle;
            case SpellName.FrostNova:
                return gameView.FrostnovaToggle;
            default:
                return null;
        }
    }

    private Image GetSpellReload(SpellName spell)
    {
        switch (spell)
        {
            case SpellName.HailOfArrows:
                return gameView.HailOfArrowsReload;
            case SpellName.Fireball:
                return gameView.FireballReload;
            case SpellName.PoisonBottles:
                return gameView.PoisonBottlesReload;
            case SpellName.FrostNova:
                return gameView.FrostnovaReload;
            default:
                return null;
        }
    }

}

/// <summary>
/// Wraps one spell's sprites so Unity can serialize the per-spell arrays, since it does not
/// serialize nested arrays directly.
/// </summary>
[System.Serializable]
public class SpellSpriteArray
{
    public Sprite[] spellLevels; // array for spell sprites
}
