/*
 * Runs the in-level factory that sets the village's ammo income and sells extra health. On Start
 * it gathers its sprite renderer, menu view and particles, loads horde prices, applies the current
 * level's income and closes the menu. Each upgrade raises the level, swaps the sprite and charges
 * AmmoUpgradeCost for the new level. It also writes that level's AmmoIncomeUpgrade into the
 * current mode's level data, and reaching level3 checks Production_Line. Health purchases double
 * their price each time.
 */
using UnityEngine;
using UnityEngine.UI;

public class AmmoFactory : Singleton<AmmoFactory>
{
    [Header ("Factory Visuals")]
    public Sprite[] FactoryLevelSprites;
    public SpriteRenderer FactoryCurrentSprite;
    public ParticleSystem[] FactoryParticles;
    public ParticleSystem medalionsIncomeParticle;

    public Text MedallionsIncomeText;
    /// <summary>
    /// Both arrays are indexed by FactoryLevel and hold one entry per level; in horde mode
    /// LoadFactoryValues replaces them.
    /// </summary>
    public int[] AmmoUpgradeCost = new int[System.Enum.GetNames(typeof(FactoryLevel)).Length];
    public int[] AmmoIncomeUpgrade = new int[System.Enum.GetNames(typeof(FactoryLevel)).Length];
    public int  HealthUpgradeCost;
    public AmmoFactoryView factoryMenu;
    public FactoryLevel level;

    private Animation anim;
    private const string MedallionsTextObjectFromScene  = "MedallionsText";// находится на сцене уровня
    private const string MedallionsRewardAnimation      = "MedalionsReward";
    private const int NumbersPointsOfHeal = 1;

    void Start()
    {
        Init();
        // Found by object name, so the scene needs an object with that name carrying an Animation.
        // PlayMedallionsIncomeParticles plays on it.
        anim = GameObject.Find(MedallionsTextObjectFromScene).GetComponent<Animation>();
        MedallionsIncomeText.gameObject.SetActive(false);
    }
    //Set new AmmoFactory level
    public void UpgradeAmmoFactory()
    {
        // The view keeps the upgrade button off at level3, and that is what keeps the sprite and
        // cost indexes in range.
        level = level + 1;
        FactoryCurrentSprite.sprite = FactoryLevelSprites[(int)level];
        if (level == FactoryLevel.level3)
        {
            Singleton<AchievementsManager>.Instance.VerifyAmmoFactoryAchievement();
        }
        ChangeAmmoPerSecond();
    }

    public void UpgradeHealth()
    {
        ResourcesManager.Instance.RemoveResources(HealthUpgradeCost, 0);
        ResourcesManager.Instance.AddHealth(NumbersPointsOfHeal);
        int  currentMoney = ResourcesManager.Instance.GetGold();
        float currentHealtLost = ResourcesManager.Instance.GetHealthLost();
        // Doubles after each purchase: 50, then 100, then 200.
        HealthUpgradeCost  += HealthUpgradeCost;
        // The gold and health left after the purchase are checked against the new price.
        factoryMenu.HealthButton.interactable = currentMoney >= HealthUpgradeCost && currentHealtLost != 0;
        factoryMenu.HealthText.text = HealthUpgradeCost.ToString();
    }

    public void OpenMenu()
    {
        factoryMenu.gameObject.SetActive(true);
    }

    public void CloseMenu()
    {
        factoryMenu.gameObject.SetActive(false);
    }

    public void PlayAmmoIncomeParticles()
    {
        FactoryParticles[(int)level].Play();
    }
    // particles and animation play on AmmoCloth, when user get reward
    public void PlayMedallionsIncomeParticles()
    {
        MedallionsIncomeText.gameObject.SetActive(true);
        anim.Play(MedallionsRewardAnimation);
        medalionsIncomeParticle.Play();
    }

    void Init()
    {
        FactoryCurrentSprite = GetComponent<SpriteRenderer>();
        factoryMenu = GetComponentInChildren<AmmoFactoryView>();
        FactoryParticles = GetComponentsInChildren<ParticleSystem>();
        LoadFactoryValues();
        ChangeAmmoPerSecond();
        CloseMenu();
    }

    /// <summary>
    /// Runs from Init and after every upgrade, so the cost of the starting level is also charged
    /// when the factory starts. Modes not listed keep their income unchanged but are still charged.
    /// </summary>
    void ChangeAmmoPerSecond()
    {
        switch (GameManager.Instance.gameMode)
        {
            case GameMode.CampaignMode:
                LevelManager.Instance.Level.AmmoAddedVillage = AmmoIncomeUpgrade[(int)level];
                break;
            case GameMode.HordeMode:
                HordeManager.Instance.levelHorde.AmmoAddedVillage = AmmoIncomeUpgrade[(int)level];
                break;
            case GameMode.ArenaMode:
                ArenaManager.Instance.Level.AmmoAddedVillage = AmmoIncomeUpgrade[(int)level];
                break;
            default:
                break;
        }
        ResourcesManager.Instance.RemoveResources(AmmoUpgradeCost[(int)level], 0);
    }

    /// <summary>
    /// Only horde mode overrides the prices; other modes keep the inspector values.
    /// </summary>
    void LoadFactoryValues()
    {
        switch (GameManager.Instance.gameMode)
        {
            case GameMode.HordeMode:
                LevelHordeController levelHordeController = GameManager.Instance.hordeLevelValues;

                AmmoUpgradeCost = levelHordeController.AmmoUpgradeCost;
                AmmoIncomeUpgrade = levelHordeController.AmmoIncomeUpgrade;
                HealthUpgradeCost = levelHordeController.HealthUpgradeCost;
                break;

            default:
                
                break;
        }
    }
}
