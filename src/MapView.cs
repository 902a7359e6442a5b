/*
 * Campaign map screen. Awake builds one button per unlocked level at the matching entry of
 * levelPositionGO, showing its number and star sprite, and wires it to select that level and open
 * the start-level window. Every enable shows the map background, may create a pool object and may
 * raise a rate-app prompt. Every disable hides the background and bottom panel and destroys that
 * pool object. Buttons are built only in Awake, so later unlocks appear only once the object is
 * created again.
 */
using UnityEngine;
using UnityEngine.UI;
using Net;
using Facebook.Unity;
using ShopInfo;

public class MapView : GenericViews {

    public GameObject PoolObj;

    public Sprite[] DifficultyStars;

    public GameObject[] levelPositionGO;

    public GameObject mapButtonPrefab;

    public GameObject campaignMapBackground;

    

    public GameObject ButtomPanel;


    [SerializeField]
    private Image campaignMapBackgroundImage;
    
    [SerializeField]
    private Sprite campaignMapBackgroundSprite;

    private GameObject[] mapButtonsPrefabs;

    private GameObject refPoolObj;

    public override void Open() {

        base.Open();

        if (standardViewPrefab != null) {
            standardViewPrefab.SetActive(false);
        }

        GUIManager.CampaignMenuWindowViewController.ActivateChains(false);

        ButtomPanel.SetActive(true);

        campaignMapBackgroundImage.sprite = campaignMapBackgroundSprite;
    }

    protected override void Awake() {
        
        CreateLevelButtonsView();

        base.Awake();
    }

    protected override void OnEnable() {
        
        base.OnEnable();

        campaignMapBackground.gameObject.SetActive(true);

        CreatePoolButton();

        ActivateRateApp();
    }

    protected override void OnDisable() {

        campaignMapBackground.gameObject.SetActive(false);

        ButtomPanel.SetActive(false);

        DeletePoolButton();

        base.OnDisable();
    }

    void CreateLevelButtonsView() {

        ProgressCampainUser userProgress = Singleton<GameManager>.Instance.UserGame.ProgressCampain;

        byte maxLevel = userProgress.MaxLevelUnlocked;

        LevelUser[] levels = userProgress.Levels;

        // Needs Levels and levelPositionGO to hold at least MaxLevelUnlocked entries; with zero
        // unlocked no buttons are made.
        mapButtonsPrefabs = new GameObject[maxLevel];

        CreateButtonsLevel(maxLevel, levels);

        AddButtonsLister(maxLevel);
    }

    void CreateButtonsLevel(byte maxLevel, LevelUser[] levels) {

        for (int i = 0; i < maxLevel; i++) {

            byte level = levels[i].Level;
            byte stars = levels[i].Stars;

            GameObject button = Instantiate(mapButtonPrefab);
            button.transform.SetParent(levelPositionGO[i].transform, false);

            button.GetComponentInChildren<Text>().text = level.ToString();
            // The stars value indexes DifficultyStars directly, so that array needs an entry for
            // every stars value, including 0.
            button.GetComponent<Image>().sprite = DifficultyStars[stars];
            mapButtonsPrefabs[i] = button;
        }
    }

    void ActivateRateApp() {

        if (!Singleton<Net.Net>.Instance.HasInternet) {
            return;
        }

        if (!Singleton<GameManager>.Instance.UserGame.RateApp) {

            // Prompts only with internet, while RateApp is false and at least 7 levels are
            // unlocked; checked on every enable.
            bool rateAppActive = Singleton<GameManager>.Instance.UserGame.ProgressCampain.MaxLevelUnlocked >= 7;

            if (rateAppActive) {
                Singleton<NotificationController>.Instance.RateAppNotification();
            }

        }
    }

    void CreatePoolButton() {

        // Reads the stars of Levels[14], the fifteenth entry; with 0 stars, or with no internet,
        // no pool object is created.
        byte starsPool = Singleton<GameManager>.Instance.UserGame.ProgressCampain.Levels[14].Stars;

        if (starsPool == 0) {
            return;
        }

        if (Singleton<Net.Net>.Instance.HasInternet) {

            refPoolObj = Instantiate(PoolObj);
            // Placed under the last entry of levelPositionGO.
            refPoolObj.transform.SetParent(levelPositionGO[levelPositionGO.Length - 1].transform, false);

            if (!Singleton<GameManager>.Instance.UserGame.IsPoll) {

                // The click listener is attached only while IsPoll is false.
                refPoolObj.GetComponent<Button>().onClick.AddListener(AddPoolListener);
            }

            PlayShipAnimation();
        }

    }

    void DeletePoolButton() {

        // Destroying on disable pairs with creation on enable, so one object exists per showing.
        if (refPoolObj != null) {
            Destroy(refPoolObj);
        }
    }

    void AddButtonsLister(byte maxLevel) {

        for (byte i = 0; i < maxLevel; i++) {

            // The copy gives each closure its own index; capturing i itself would give every
            // button the value maxLevel left after the loop.
            int levelIndex = i;
            
            Button levelButtonTouch = mapButtonsPrefabs[i].GetComponent<Button>();

            levelButtonTouch.onClick.AddListener(() => OnButtonLevelPressed(levelIndex));
        }
    }

    void AddPoolListener() {
        Singleton<NotificationController>.Instance.ShowPoolNotification();
    }

    void PlayShipAnimation() {

        if (refPoolObj == null){
            return;
        }

        if (!Singleton<GameManager>.Instance.UserGame.IsPoll ) {

            refPoolObj.GetComponent<Animator>().Play("ShipGlow", 0);
        }
        else{
            // When IsPoll is true, the second Image in the hierarchy is hidden instead of playing
            // ShipGlow; the object's own Image, if any, comes first in the list.
            refPoolObj.GetComponentsInChildren<Image>()[1].enabled = false;
        }

    }

    void OnButtonLevelPressed(int levelIndex) {

        // The zero-based index is cast to CampaignLevel, so the first button selects value 0.
        Singleton<GameManager>.Instance.SetCampaignLevel((CampaignLevel)levelIndex);

        GUIManager.CampaignMenuWindowViewController.Open((byte)CampaignMenuWindows.StartLevel);

    }
}
