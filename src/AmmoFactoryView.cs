/*
 * Shows the factory menu's buttons and prices and forwards clicks to AmmoFactory. The view
 * refreshes when enabled and whenever ResourcesManager sets its gold-or-ammo flag, which it clears
 * on reading. Each button acts only while interactable, and UpdateView sets that from current
 * gold, the factory level and the health lost.
 */
using UnityEngine;
using UnityEngine.UI;

public class AmmoFactoryView : MonoBehaviour
{
    [Header ("Factory UI")]
    public Button UpgradeButton;
    [Header("Factory UI")]
    public Button HealthButton;
    public Text UpgradeText;
    public Text HealthText;
    private Color originalColor = new Color(255/255f,0.72f,0/255f,1);

    // Use this for initialization
    void Start()
    {
        Init();
    }
    
    // Update is called once per frame
    void Update()
    {
        // Clearing the flag makes each change cause a single refresh. Update doesn't run while the
        // menu is inactive, and OnEnable covers that gap.
        if (ResourcesManager.Instance.IsGoldOrAmmoUpdated)
        {
            ResourcesManager.Instance.IsGoldOrAmmoUpdated = false;
            UpdateView();
        }
    }

    void OnEnable()
    {
        UpdateView();
    }

    void Init()
    {
        AddButtonListeners();
    }

    void AddButtonListeners()
    {
        UpgradeButton.onClick.AddListener(() =>
        {
            UpgradeFactory();
        });
        HealthButton.onClick.AddListener(() =>
        {
            UpgradeHealth();
        });
    }

    void UpgradeFactory()
    {
        // Re-checks interactable, so a click does nothing once the button has been switched off.
        if (UpgradeButton.interactable)
            AmmoFactory.Instance.UpgradeAmmoFactory();
    }

    void UpgradeHealth()
    {
        if(HealthButton.interactable){
            AmmoFactory.Instance.UpgradeHealth();   
        }
    }

    void UpdateView()
    {
        FactoryLevel currentLevel = AmmoFactory.Instance.level;
        // Reads the next level's cost, or the current one once at level3, so the array
        // index never goes past the top level.
        int cost = AmmoFactory.Instance.AmmoUpgradeCost[currentLevel < FactoryLevel.level3 ? (int)currentLevel + 1 : (int)currentLevel];
        int healthCost = AmmoFactory.Instance.HealthUpgradeCost;
        float gold = 0;
        float currentHealtLost = 0;
        // If either read throws, gold and health lost both stay 0, which turns off both buttons.
        try{
            gold = ResourcesManager.Instance.GetGold();
            currentHealtLost = ResourcesManager.Instance.GetHealthLost();
        }catch{
            
        }
        // At level3 the upgrade is never available and its text reads "Max".
        UpgradeButton.interactable =  currentLevel!=FactoryLevel.level3 && UpgradeButton.enabled && gold >= cost;
        UpgradeText.text = currentLevel < FactoryLevel.level3 ? AmmoFactory.Instance.AmmoUpgradeCost[(int)currentLevel + 1].ToString() : "Max";
        try{
            UpgradeText.color = ResourcesManager.Instance.GetGold() >= cost ? originalColor : Color.red;
        }catch{
            
        }
        HealthButton.interactable = gold >= healthCost  && currentHealtLost!=0;
        HealthText.text = healthCost.ToString();
        try{
            if(ResourcesManager.Instance.GetGold() >= healthCost && currentHealtLost > 0){   
                HealthText.color = originalColor;
            }else{
                HealthText.color = Color.red;
            }
        }catch{
            
        }
    }
}
