/*
 * Game-screen HUD: it holds the scene's UI references, writes gold, ammo, points, wave and village
 * health into them, and connects the spell, speed, Go Now and arena toggles to SpellManager,
 * GameSpeeds, SoundManager and the manager for the current game mode. Awake asks GameManager to
 * create the campaign level before the base view initialises. Each Add...Listener method only
 * appends handlers, so every toggle change runs both a game action and a button sound. Instance is
 * found once in the scene and cached.
 */
using UnityEngine;
using UnityEngine.UI;
public class GameView : GenericViews
{
    //singeton
    private static GameView _instance;

    public GameObject OutroStoryObj;
    public Button ContinuuOutro;

    /// <summary>
    /// Links
    /// </summary>
    //Panels
    public GameObject TopPanel;

    //objects
    public GameObject PointsObject;

    public Text LeaderboardRank;
    /// <summary>
    /// UI
    /// </summary>

    [Header("Top Panel UI")]
    [Header("Go Now UI")]
    public Toggle GoNowToggle;

    [Header("Resources UI")]
    public Text GameGold;
    public Text GameAmmo;
    public Text GamePoints;
    public Text GameWave;
    public Image VillageHealth;

    [Header("Bottom Panel UI")]
    [Header("Spell UI")]
    [Header("Toggles")]
    public Toggle HailOfArrowsToggle;
    public Toggle FireballToggle;
    public Toggle PoisonBottlesToggle;
    public Toggle FrostnovaToggle;

    [Header("Reload images")]
    public Image HailOfArrowsGlow;
    public Image FireballGlow;
    public Image PoisonBottlesGlow;
    public Image FrostnovaGlow;

    [Header("Reload images")]
    public Image HailOfArrowsReload;
    public Image FireballReload;
    public Image PoisonBottlesReload;
    public Image FrostnovaReload;

    [Header("Speeds UI")]
    public Toggle StopToggle;
    public Toggle PlayToggle;
    public Toggle FastToggle;

    //go now anim
    public Animation Anim;

    [Header("Arena UI")]
    [Header("Spell toggle")]
    public Toggle ArenaToggle;
    public Image ArenaGlow;
    public Image ArenaReload;

    [Header("Spell duration")]
    public GameObject ArenaSliderObject;
    public Image ArenaSlidebar;

    /// <summary>
    /// Properties
    /// </summary> 

    public static GameView Instance
    {
        get
        {
            // Unity's overloaded null check also counts a destroyed view as null, so a new scene's
            // GameView is looked up again; if none is active, Instance returns null.
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameView>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Methods
    /// </summary>
    //speends
    public void ActivateSpeedsUI()
    {
        // Shows the toggles' GameObjects; the speed listeners stay attached while hidden.
        StopToggle.gameObject.SetActive(true);
        FastToggle.gameObject.SetActive(true);
        PlayToggle.gameObject.SetActive(true);
    }

    public void DeactivateSpeedsUI()
    {
        StopToggle.gameObject.SetActive(false);
        FastToggle.gameObject.SetActive(false);
        PlayToggle.gameObject.SetActive(false);
    }

    //views
    public override void Open()
    {
        base.Open();
        // standardViewPrefab comes from GenericViews and is hidden only when assigned, so the game
        // view replaces it on screen.
        if (standardViewPrefab != null)
        {
            standardViewPrefab.SetActive(false);
        }
        TopPanel.SetActive(true);

    }

    protected override void Awake()
    {
        // Runs before base.Awake, so the campaign level exists before the base view finishes its
        // own setup.
        Singleton<GameManager>.Instance.CreateCampaignLevel();

        base.Awake();
    }

    public void SetGameDetails(int gold, int ammo, int points, int wave = 0, int wavesTotal = 0)
    {
        GameGold.text = gold.ToString();
        // GameAmmo may be left unassigned; the gold, points and wave texts must all be set or
        // these assignments throw.
        if (GameAmmo != null)
        {
            GameAmmo.text = ammo.ToString();
        }
        GamePoints.text = points.ToString();
        // wave 3 with wavesTotal 10 shows "3/10"; wave 3 with wavesTotal 0 shows "3"; wave 0 keeps
        // the current text, so the default arguments never overwrite it.
        GameWave.text = wave > 0 && wavesTotal > 0 ? wave + "/" + wavesTotal : wave > 0 ? wave.ToString() : GameWave.text;
    }

    public void SetVillageHealth(float percentage)
    {
        // percentage is a fraction of the bar, so 0.5 fills half of it.
        VillageHealth.fillAmount = percentage;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    /// <summary>
    /// Adds the spell and sound listeners; SpellManager clears the toggles' old listeners first.
    /// </summary>
    public void AddSpellListeners()
    {
        // These three spells call Spell on every change, both when switched on and when switched
        // off.
        HailOfArrowsToggle.onValueChanged.AddListener((bool lis) =>
        {
            Singleton<SpellManager>.Instance.Spell(SpellName.HailOfArrows);
        });

        FireballToggle.onValueChanged.AddListener((bool lis) =>
        {
            Singleton<SpellManager>.Instance.Spell(SpellName.Fireball);
        });

        PoisonBottlesToggle.onValueChanged.AddListener((bool lis) =>
        {
            Singleton<SpellManager>.Instance.Spell(SpellName.PoisonBottles);

        });

        // FrostNova reacts only when switched on, and goes through ActivateSpell instead of Spell.
        FrostnovaToggle.onValueChanged.AddListener((bool lis) =>
        {
            if (lis)
            {
                Singleton<SpellManager>.Instance.ActivateSpell(SpellName.FrostNova);

            }
        });

        // The sound handlers are separate listeners, so a sound plays on every change, including
        // switching off.
        HailOfArrowsToggle.onValueChanged.AddListener((bool arg) =>
        {
            Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);

        });
        FireballToggle.onValueChanged.AddListener((bool arg) =>
        {
            Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);

        });
        PoisonBottlesToggle.onValueChanged.AddListener((bool arg) =>
        {
            Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);

        });
        FrostnovaToggle.onValueChanged.AddListener((bool arg) =>
        {
            Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);

        });

        if (ArenaToggle != null)
        {
            var bundle = Singleton<GameManager>.Instance.CurrentArenaLevel;

            // The arena control is shown only in arena mode with one of these three bundles; in
            // any other case its parent object is hidden.
            var isArena= (Singleton<GameManager>.Instance.gameMode == GameMode.ArenaMode &&
            (bundle == ArenaBundle.InvisibleHoomans || bundle == ArenaBundle.LittleHoomans || bundle == ArenaBundle.Whack_A_Hooman));

            ArenaToggle.transform.parent.gameObject.SetActive(isArena);

            // The arena toggle only gets a sound here; no spell handler is added to it in this
            // method.
            ArenaToggle.onValueChanged.AddListener((bool arg) =>
            {
                Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);

            });
        }

    }

    public void AddSpeedListeners()
    {
        // Each speed acts only when its toggle turns on. The three flags mark which toggle is
        // active: Stop passes true first, Play second and Fast third.
        StopToggle.onValueChanged.AddListener((bool lis) =>
        {
            if (lis)
            {
                Singleton<GameSpeeds>.Instance.SetGameTimescale(Speeds.Paused, true, false, false);

            }
        });
        PlayToggle.onValueChanged.AddListener((bool lis) =>
        {
            if (lis)
            {
                Singleton<GameSpeeds>.Instance.SetGameTimescale(Speeds.Normal, false, true, false);

            }
        });
        FastToggle.onValueChanged.AddListener((bool lis) =>
        {
            if (lis)
            {
                Singleton<GameSpeeds>.Instance.SetGameTimescale(Speeds.Fast, false, false, true);

            }
        });

        // Both sounds play on any change of Go Now, even when it turns off; the wave itself starts
        // in AddGoNowListener.
        GoNowToggle.onValueChanged.AddListener((bool arg) =>
        {
            Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);
            Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.WaveStart);
        });

        StopToggle.onValueChanged.AddListener((bool arg) =>
        {
            Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);

        });
        PlayToggle.onValueChanged.AddListener((bool arg) =>
        {
            Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);

        });
        FastToggle.onValueChanged.AddListener((bool arg) =>
        {
            Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);

        });
    }

    /// <summary>
    /// GoNow runs only when the toggle turns on, so turning it off sends nothing to the managers.
    /// </summary>
    public void AddGoNowListener()
    {
        GoNowToggle.onValueChanged.AddListener((bool lis) =>
        {
            if (lis)
            {
                GoNow();
            }
        });
    }

    private void GoNow()
    {
        // Game modes not listed here fall through, so Go Now does nothing in them.
        switch (Singleton<GameManager>.Instance.gameMode)
        {
            case GameMode.CampaignMode:
                Singleton<LevelManager>.Instance.SetGoNow();
                break;
            case GameMode.HordeMode:
                Singleton<HordeManager>.Instance.SetGoNow();
                break;
            case GameMode.ArenaMode:
                Singleton<ArenaManager>.Instance.SetGoNow();
                break;
        }
    }

    public void FinishCampaign()
    {
        // The outro is handled by StoryController; OutroStoryObj and ContinuuOutro are not used in
        // this method.
        Singleton<StoryController>.Instance.OpenCampaignOutro();
    }

    public void DisplayTextRankClimbed(int rankIndex)
    {
        // Alpha is reset to fully opaque first, so each call makes the text visible again before
        // it fades. The fade works on the rendered alpha, not on color, so the reset is a fade too.
        LeaderboardRank.CrossFadeAlpha(1F, 0F, false);

        // rankIndex is zero-based, so 0 shows rank 1. With -1 the old text stays but still
        // reappears and fades.
        if (rankIndex != -1)
            LeaderboardRank.text = "Your  new  Leaderboard  rank  is:  " + (rankIndex + 1);

        // Fades out over 5 seconds on scaled time, so the fade slows or stops with the game
        // timescale.
        LeaderboardRank.CrossFadeAlpha(0F, 5F, false);
    }

    public void GoNowGlowAnimation(bool isGlow)
    {
        if(isGlow)
        {
            // Both clip names must exist on Anim, or Play does not play anything.
            Anim.Play("GoNowAnimation");
        }
        else
        {
            Anim.Play("GoNowDisable");
        }
    }
}
