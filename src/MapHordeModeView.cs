/*
 * Horde map screen. Before base.Open, Open hides the standard view, turns off the campaign chains,
 * clears the menu toggles, sets the background sprite and shows the bottom panel. Enabling shows
 * hordeMapPrefab; disabling hides it and the bottom panel. The war-drums button opens the horde
 * difficulty selection.
 */
using UnityEngine;
using UnityEngine.UI;
using ShopInfo;

public class MapHordeModeView : GenericViews {

    public GameObject mapButtonPrefab;

    public GameObject campaignMapBackground;

    public Button theDrumsOfWarButton;

    public GameObject ButtomPanel;


    [SerializeField]
    private Image campaignMapBackgroundImage;

    [SerializeField]
    private Sprite campaignMapBackgroundSprite;

    public GameObject hordeMapPrefab;

    private GameObject[] mapButtonsPrefabs;

    public override void Open() {

        if (standardViewPrefab != null) {
            standardViewPrefab.SetActive(false);
        }

        GUIManager.CampaignMenuWindowViewController.ActivateChains(false);

        GUIManager.CampaignMenuWindowViewController.SetToggleToFalse();

        campaignMapBackgroundImage.sprite = campaignMapBackgroundSprite;
        campaignMapBackgroundImage.sprite = campaignMapBackgroundSprite;

        ButtomPanel.SetActive(true);

        // Unlike the arena and campaign maps, this view calls base.Open last, after its own setup.
        base.Open();
    }

    protected override void Awake() {

        theDrumsOfWarButton.onClick.AddListener(() => GoToDifficultyHordeModeView());

        theDrumsOfWarButton.onClick.AddListener(() => Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons));

        base.Awake();
    }

    protected override void OnEnable() {

        // hordeMapPrefab is shown on every enable and hidden on every disable, so its visibility
        // follows this view.
        hordeMapPrefab.gameObject.SetActive(true);

        base.OnEnable();

    }

    protected override void OnDisable() {

        hordeMapPrefab.gameObject.SetActive(false);

        ButtomPanel.SetActive(false);

        base.OnDisable();

    }

    void GoToDifficultyHordeModeView() {
        GUIManager.CampaignMenuWindowViewController.Open((byte)CampaignMenuWindows.DifficultyHordeSelection);
    }
}
