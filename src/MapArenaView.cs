/*
 * Arena map screen. Open hides the standard view, turns the campaign chains off, shows the bottom
 * panel and sets the background sprite. Enable and disable show and hide the arena background, and
 * disable also hides the bottom panel. The single button leads back to the campaign menu's
 * MenuCampaign window.
 */
using UnityEngine;
using UnityEngine.UI;
using ShopInfo;

public class MapArenaView : GenericViews {

    public GameObject mapButtonPrefab;

    public GameObject ArenaMapBackground;

    public Button goToSelectArenaButton;

    public GameObject ButtomPanel;


    [SerializeField]
    private Image ArenaMapBackgroundImage;

    [SerializeField]
    private Sprite ArenaMapBackgroundSprite;

    private GameObject[] mapButtonsPrefabs;

    private GameObject refPoolObj;

    public override void Open() {
        base.Open();

        if (standardViewPrefab != null) {
            standardViewPrefab.SetActive(false);
        }

        GUIManager.CampaignMenuWindowViewController.ActivateChains(false);

        ButtomPanel.SetActive(true);

        ArenaMapBackgroundImage.sprite = ArenaMapBackgroundSprite;
    }

    protected override void Awake() {

        // Listeners are added before base.Awake; the navigation handler is added first, so it runs
        // before the click sound.
        goToSelectArenaButton.onClick.AddListener(() => GoToSelectArenaModeView());

        goToSelectArenaButton.onClick.AddListener(() => Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons));

        base.Awake();
    }

    protected override void OnEnable() {

        base.OnEnable();

        ArenaMapBackground.gameObject.SetActive(true);

    }

    protected override void OnDisable() {

        ArenaMapBackground.gameObject.SetActive(false);

        ButtomPanel.SetActive(false);

        base.OnDisable();

    }

    void GoToSelectArenaModeView() {

        GUIManager.CampaignMenuWindowViewController.Open((byte)CampaignMenuWindows.MenuCampaign);
    }

    
}
