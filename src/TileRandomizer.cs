/*
 * A build tile whose buttons build a random tower type instead of a chosen one. The three build
 * buttons cost 1, 2 and 3 and set levels 1, 2 and 3. Each built tower's upgrade button is rewired
 * to replace it with a new random tower of the next level. Its construction button is rewired to
 * reset the upgrade price to 1. Listeners run in the order they are added, so for each button the
 * Build call in RandomTowerNumber comes before ModifyTowerView and RandomUpgrade read TowerBuilt.
 */
using UnityEngine;
using UnityEngine.UI;

public class TileRandomizer : TileBuild
{
    [Header("Randomizer Options")]
    public Sprite[] LevelsNormal;
    public Sprite[] LevelsPressed;
    public Sprite[] LevelsGray;

    /// <summary>
    /// Static running total of the costs passed to RandomTowerNumber, across all tiles.
    /// </summary>
    public static int contorRandomTowers = 0;

    /// <summary>
    /// The tower that ModifyTowerView last rewired; the upgrade chain destroys it after building
    /// its replacement.
    /// </summary>
    private GameObject previousTower;

    private int randomNum;
    private int randomLevel;
    private int previousLevel;

    protected override void Init()
    {
        NewListeners();
    }

    void NewListeners()
    {
        // Sized by the number of tower names; entries past the build buttons stay 0.
        TowerCost = new int[System.Enum.GetNames(typeof(TowerName)).Length];

        buttonBuildTowers[0].onClick.AddListener(() =>
        {
            // Min and max are equal, so the level is fixed and only the tower type is random.
            RandomTowerNumber(TowerLevel.Level1, TowerLevel.Level1, 1);
        });
        buttonBuildTowers[1].onClick.AddListener(() =>
        {
            RandomTowerNumber(TowerLevel.Level2, TowerLevel.Level2, 2);
        });
        buttonBuildTowers[2].onClick.AddListener(() =>
        {
            RandomTowerNumber(TowerLevel.Level3, TowerLevel.Level3, 3);
        });

        buttonBuildTowers[0].onClick.AddListener(() =>
        {
            // Level 1 builds skip RandomUpgrade.
            ModifyTowerView(TowerBuilt, 1);
        });
        buttonBuildTowers[1].onClick.AddListener(() =>
        {
            ModifyTowerView(TowerBuilt, 2);
            RandomUpgrade(TowerBuilt, TowerLevel.Level2);
        });
        buttonBuildTowers[2].onClick.AddListener(() =>
        {
            ModifyTowerView(TowerBuilt, 3);
            RandomUpgrade(TowerBuilt, TowerLevel.Level3);
        });

        for (int i = 0; i < buttonBuildTowers.Length; i++)
        {
            buttonBuildTowers[i].enabled = true;
            buttonBuildTowers[i].image.sprite = buttonBuildTowers[i].image.sprite;
            // Each button's cost is its index plus one: 1, 2 and 3 for three buttons.
            TowerCost[i] = i + 1;
            buttonBuildTowers[i].GetComponentInChildren<Text>().text = TowerCost[i].ToString();
        }
    }

    void RandomTowerNumber(TowerLevel min, TowerLevel max, int cost)
    {
        // Tower type index 0 to 3; the int Range excludes 4.
        randomNum = UnityEngine.Random.Range(0, 4);
        randomLevel = UnityEngine.Random.Range((int)min, (int)max + 1);
        contorRandomTowers += cost;
        Build(randomNum, cost);
    }

    void ModifyTowerView(GameObject tower, int level)
    {
        TowerView view = tower.GetComponentInChildren<TowerView>();
        // Level 3 is the cap, so its upgrade stays at 3; level 1 leads to 2 and level 2 to 3.
        int nextLevel = level == 3 ? level : level + 1;

        SpriteState state = new SpriteState();
        // Sprite slot is the level for levels 1 and 2 and 2 for level 3: level 1 uses slot 1, and
        // levels 2 and 3 use slot 2.
        state.pressedSprite = LevelsPressed[level < 3 ? level: level - 1];
        state.disabledSprite = LevelsGray[level < 3 ? level : level - 1];

        view.UpgradeButton.image.sprite = LevelsNormal[level < 3 ? level : level - 1];
        view.UpgradeButton.spriteState = state;
        view.UpgradeButton.gameObject.transform.position = view.ConstructionButton.transform.position;

        // Clears every listener already on the button before the randomizer's chain is added.
        view.UpgradeButton.onClick.RemoveAllListeners();
        view.UpgradeButton.onClick.AddListener(() => 
        {
            Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);
        });
        view.UpgradeButton.onClick.AddListener(() =>
        {
            // Uses the view's UpgradeCost at click time, which SetNewPrice sets to 1.
            RandomTowerNumber((TowerLevel)nextLevel, (TowerLevel)nextLevel, view.UpgradeCost);
        });
        view.UpgradeButton.onClick.AddListener(() =>
        {
            // The field is read at click time, after the new tower is built, so this removes the
            // last rewired tower.
            Destroy(previousTower);
        });
        view.UpgradeButton.onClick.AddListener(() =>
        {
            // Rewires the newly built tower so the same chain repeats at nextLevel.
            ModifyTowerView(TowerBuilt, nextLevel);
        });
        view.UpgradeButton.onClick.AddListener(() =>
        {
            RandomUpgrade(TowerBuilt, (TowerLevel)nextLevel);
        });

        view.ConstructionButton.onClick.RemoveAllListeners();
        view.ConstructionButton.onClick.AddListener(() =>
        {
            Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);
        });
        view.ConstructionButton.onClick.AddListener(() =>
        {
            SetNewPrice(view);
        });
        view.ConstructionButton.onClick.AddListener(() =>
        {
            RandomizerConstructionButton(view, true);
        });
        view.ConstructionButton.onClick.AddListener(() =>
        {
            view.RefreshAllButtons();
        });

        previousTower = TowerBuilt;
    }

    void SetNewPrice(TowerView view)
    {
        view.UpgradeCost = 1;
        view.UpgradeText.text = view.UpgradeCost.ToString();
        view.UpdateTowerValues(TowerLevel.Level1, TowerLevelRestrict.Level3, 1, 0, view.AmmoMissing);
        view.UpgradeButton.enabled = true;
        view.UpgradeButton.interactable = true;
        view.SellButton.enabled = false;
        view.SellButton.interactable = false;
        view.SellButton.gameObject.SetActive(false);
    }

    void RandomizerConstructionButton(TowerView view, bool condition)
    {
        // With condition true, the upgrade button, which ModifyTowerView moved to the construction
        // button's position, takes that button's place.
        view.ConstructionButton.gameObject.SetActive(!condition);
        view.UpgradeButton.gameObject.SetActive(condition);
        view.SellButton.enabled = true;
        view.SellButton.interactable = true;
    }

    void RandomUpgrade(GameObject tower, TowerLevel level)
    {
        tower.GetComponentInChildren<TowerController>().SetCustomLevel(level);
    }
}
