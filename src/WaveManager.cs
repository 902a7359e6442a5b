using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The wave loop shared by the level roots (LevelManager, HordeManager, ArenaManager). States: None until Start,
/// Wait between waves (WaveTimer, or at once on Go Now), Spawn while the groups of the wave come out, Start for
/// one physics step after a wave is out and the next one is set up (ArenaPortals opens its portal then), Finish once
/// the last wave is out (won when no enemy is left), GameOver when the village falls.
/// </summary>
public abstract class WaveManager<T> : Singleton<T> where T : MonoBehaviour
{
    [Header("Level layout")]
    public List<Transform> WayPoints = new List<Transform>(); // the path to the village; enemies appear at the first
    public GameObject[] enemyPrefabs;                          // EnemyType order

    [HideInInspector] public int enemiesRemaining; // enemies alive in the level
    [HideInInspector] public bool HoldWaves;       // the wave timer stands still; only Go Now sends the next wave

    public int Wave { get; protected set; }
    public int Kills { get; protected set; }
    public LevelState CurrentState { get; protected set; } = LevelState.None;
    public string TitleNotification { get; protected set; }
    public string DescriptionLevel { get; protected set; }

    private float waveTimer, spawnTimer, spawnInterval, ammoTimer;
    private bool goNow, ended;
    private Queue<EnemyType> group = new Queue<EnemyType>();

    // Campaign and arena levels play the waves of their level data; the horde makes its own.
    protected virtual LevelWaves Waves { get { return null; } }
    protected virtual float WaveTimer { get { return Waves.WaveTimer; } }
    protected virtual int AmmoAddedVillage { get { return Waves.AmmoAddedVillage; } }
    protected virtual int AmmoTimerVillage { get { return Waves.AmmoTimerVillage; } }
    protected virtual EnemyWave CurrentWave { get { return Waves.CurrentWave; } }
    protected virtual int WavesTotal { get { return Waves == null ? 0 : Waves.Waves.Count; } }
    protected virtual bool HasWaves() { return Waves.HasWaves(); }
    // Called once the current wave is out: moves to the next one.
    protected virtual void NextWave() { Waves.SetNextEnemyWave(); }
    protected abstract void Win();
    protected abstract void Lose();

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
        waveTimer = WaveTimer;
        CurrentState = LevelState.Wait;
        SetGoNowView(true);
        StartCoroutine(ShowIntro());
    }

    // One frame later, so every Start of the level (SpellManager, GameSpeeds) has run before the intro pauses.
    private IEnumerator ShowIntro()
    {
        yield return null;
        NotificationController.Instance.LevelNotification(TitleNotification, DescriptionLevel);
    }

    protected void FixedUpdate()
    {
        if (ended || CurrentState == LevelState.None)
        {
            return;
        }
        if (ResourcesManager.Instance.IsGameOver())
        {
            CurrentState = LevelState.GameOver;
            EndLevel(false);
            return;
        }

        VillageAmmo();

        switch (CurrentState)
        {
            case LevelState.Start:
                CurrentState = LevelState.Wait;
                break;
            case LevelState.Wait:
                if (!HoldWaves)
                {
                    waveTimer -= Time.deltaTime;
                }
                if (goNow || waveTimer <= 0)
                {
                    SendWave();
                }
                break;
            case LevelState.Spawn:
                spawnTimer -= Time.deltaTime;
                if (spawnTimer <= 0)
                {
                    SpawnNext();
                }
                break;
            case LevelState.Finish:
                if (enemiesRemaining <= 0)
                {
                    EndLevel(true);
                }
                break;
        }
    }

    public void SetGoNow()
    {
        if (CurrentState == LevelState.Wait || CurrentState == LevelState.Start)
        {
            goNow = true;
        }
    }

    protected virtual void BeginWave()
    {
    }

    protected virtual Queue<EnemyType> NextGroup()
    {
        Queue<EnemyType> enemies = CurrentWave.CurrentGroup.GetEnemies();
        CurrentWave.MoveToNextGroup();
        return enemies;
    }

    protected virtual void EnemySpawned(EnemyController enemy)
    {
    }

    private void SendWave()
    {
        goNow = false;
        Wave++;
        BeginWave();
        SetGoNowView(false);
        ResourcesManager.Instance.UpdateView(Wave, WavesTotal);
        group.Clear();
        spawnTimer = 0;
        CurrentState = LevelState.Spawn;
    }

    private void SpawnNext()
    {
        if (group.Count == 0)
        {
            if (!CurrentWave.HasGroups())
            {
                EndWave();
                return;
            }
            spawnInterval = CurrentWave.CurrentGroup.SpawnInterval;
            group = NextGroup();
            if (group.Count == 0)
            {
                return;
            }
        }
        Spawn(group.Dequeue());
        spawnTimer = spawnInterval;
    }

    private void EndWave()
    {
        NextWave();
        if (!HasWaves())
        {
            CurrentState = LevelState.Finish;
            return;
        }
        waveTimer = WaveTimer;
        CurrentState = LevelState.Start;
        SetGoNowView(true);
    }

    private void Spawn(EnemyType type)
    {
        GameObject enemyObject = Instantiate(enemyPrefabs[(int)type]);
        enemyObject.transform.SetParent(transform, false);
        enemyObject.SetActive(true);

        EnemyController enemy = enemyObject.GetComponent<EnemyController>();
        // The enemy copies the path, so later changes to WayPoints (arena portals) leave it on its own way.
        enemy.Init(WayPoints, EnemyRemoved);
        enemiesRemaining++;
        EnemySpawned(enemy);
    }

    private void EnemyRemoved(EnemyController enemy, bool killed)
    {
        enemiesRemaining--;
        if (killed)
        {
            Kills++;
        }
    }

    private void VillageAmmo()
    {
        ammoTimer += Time.deltaTime;
        if (AmmoTimerVillage <= 0 || ammoTimer < AmmoTimerVillage)
        {
            return;
        }
        ammoTimer -= AmmoTimerVillage;
        ResourcesManager.Instance.AddResources(0, AmmoAddedVillage);
        if (AmmoFactory.Instance != null)
        {
            AmmoFactory.Instance.PlayAmmoIncomeParticles();
        }
    }

    private void SetGoNowView(bool available)
    {
        GameView view = GameView.Instance;
        view.GoNowToggle.isOn = false;
        view.GoNowToggle.interactable = available;
        view.GoNowGlowAnimation(available);
    }

    private void EndLevel(bool won)
    {
        ended = true;
        SetGoNowView(false);
        if (won)
        {
            Win();
        }
        else
        {
            Lose();
        }
    }
}
