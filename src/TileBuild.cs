using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The build menu of one tile (its tile_menu child). Each build button buys the tower of its TowerName at its cost;
/// towers the mode has not unlocked stay greyed. The tower is placed under the tile and its view's buttons are wired
/// to the tower; the menu then shows the modify panel until the tower is sold.
/// </summary>
public class TileBuild : MonoBehaviour
{
    public Button[] buttonBuildTowers;   // TowerName order; each has a child Text for the cost
    public GameObject BuildPanel;
    public GameObject ModifyPanel;
    public GameObject[] towerPrefabs;    // TowerName order
    public int[] TowerCost = { 70, 100, 120, 150 };

    public GameObject TowerBuilt { get; protected set; }

    private bool[] unlocked;

    void Awake()
    {
        Init();
    }

    protected virtual void Init()
    {
        TowerUnlocked[] towers = TowerManager.Instance.GetTowersUnlocked();
        unlocked = new bool[buttonBuildTowers.Length];
        for (int i = 0; i < buttonBuildTowers.Length; i++)
        {
            int index = i;
            unlocked[i] = towers[i].Rank > 0;
            buttonBuildTowers[i].GetComponentInChildren<Text>().text = TowerCost[i].ToString();
            buttonBuildTowers[i].onClick.AddListener(() =>
            {
                if (Build(index, TowerCost[index]))
                {
                    TowerBuilt.GetComponent<TowerView>().SetConstructionButton(true);
                }
            });
        }
    }

    void OnEnable()
    {
        if (unlocked != null)
        {
            for (int i = 0; i < buttonBuildTowers.Length; i++)
            {
                buttonBuildTowers[i].interactable = unlocked[i] && TowerManager.Instance.CheckCost(TowerCost[i]);
            }
        }
        ShowTowerRange(true);
    }

    void OnDisable()
    {
        ShowTowerRange(false);
    }

    public bool Build(int towerIndex, int cost)
    {
        TowerManager towerManager = TowerManager.Instance;
        if (!towerManager.CheckCost(cost))
        {
            return false;
        }
        towerManager.RemoveResources(cost);

        Transform tile = transform.parent;
        TowerBuilt = Instantiate(towerPrefabs[towerIndex]);
        TowerBuilt.transform.SetParent(tile, false);
        TowerBuilt.SetActive(true);
        towerManager.SetColliderScale(tile.gameObject, true);
        ArenaSpecialItems.contorTenTowers++;
        SoundManager.Instance.GetTowerConstructionSound().Play();

        BuildPanel.SetActive(false);
        ModifyPanel.SetActive(true);
        WireTowerView(TowerBuilt.GetComponent<TowerController>(), TowerBuilt.GetComponent<TowerView>());
        ShowTowerRange(true);
        return true;
    }

    private void WireTowerView(TowerController tower, TowerView view)
    {
        view.FiringButton.onClick.AddListener(() => OnTowerAction(tower, TowerAction.Firing));
        view.ReloadButton.onClick.AddListener(() => OnTowerAction(tower, TowerAction.Reload));
        view.UpgradeButton.onClick.AddListener(() => OnTowerAction(tower, TowerAction.Upgrade));
        view.SellButton.onClick.AddListener(() => OnTowerAction(tower, TowerAction.Sell));
        if (view.PriorityButton != null)
        {
            view.PriorityButton.onClick.AddListener(() => OnTowerAction(tower, TowerAction.Priority));
        }
    }

    private void OnTowerAction(TowerController tower, TowerAction action)
    {
        switch (action)
        {
            case TowerAction.Firing:
                tower.SetFiring();
                break;
            case TowerAction.Reload:
                tower.ReloadAmmo();
                break;
            case TowerAction.Upgrade:
                tower.Upgrade();
                break;
            case TowerAction.Sell:
                tower.Sell();
                BuildPanel.SetActive(true);
                ModifyPanel.SetActive(false);
                TowerBuilt = null;
                break;
            case TowerAction.Priority:
                tower.SetPriority();
                break;
        }
    }

    // The range ring, glow and buttons (the parent of FiringButton) of the tower show while its tile menu is open.
    private void ShowTowerRange(bool show)
    {
        if (TowerBuilt == null)
        {
            return;
        }
        TowerView view = TowerBuilt.GetComponent<TowerView>();
        view.RadiusObject.SetActive(show);
        view.EnableTowerGlow(show);
        view.FiringButton.transform.parent.gameObject.SetActive(show);
        if (show)
        {
            view.RefreshAllButtons(); // gold and ammo may have changed since the tile was last open
        }
    }
}
