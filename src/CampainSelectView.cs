/*
 * Runs the campaign selection screen. Choosing the first campaign sets the current campaign, then
 * plays the campaign story if it hasn't been seen or otherwise opens the campaign map. Back
 * returns to the game mode view, and close returns to the main menu and restores the parallax
 * background. Back listeners are rebuilt on each Open and cleared on disable, and close listeners
 * are rebuilt on each enable, so repeated opens don't stack handlers.
 */
using UnityEngine;
using UnityEngine.UI;

public class CampainSelectView : GenericViews
{
    public Button backbutton;
    public Toggle campaign1Toggle;
    public Toggle campaign2Toggle;

    private Animator anim;
    private string BackgroundTagAnimation = "background";

    public CampainSelectView()
    {
    }

    public override void Open()
    {
        backbutton.gameObject.SetActive(true);
        // Clearing first means each Open leaves exactly one navigation handler and one sound
        // handler on the back button.
        backbutton.onClick.RemoveAllListeners();
        backbutton.onClick.AddListener(() => OnBackButtonPresses());
        backbutton.onClick.AddListener(() => Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons));
        base.Open();
    }

    protected override void Awake()
    {
        anim = GameObject.FindGameObjectWithTag(BackgroundTagAnimation).GetComponentInChildren<Animator>();
        // The handlers run on every value change, including turning off, and the value is ignored.
        campaign1Toggle.onValueChanged.AddListener(value => OnCampaign1TogglePresed(value));
        campaign2Toggle.onValueChanged.AddListener(value => OnCampaign2TogglePresed(value));
        campaign1Toggle.onValueChanged.AddListener(arg => Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons));
        campaign2Toggle.onValueChanged.AddListener(arg => Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons));
        base.Awake();
    }

    protected override void OnEnable()
    {
        if (closeButton != null)
        {
            closeButton.onClick.RemoveAllListeners();
            closeButton.onClick.AddListener(() => OnCloseButtonPressed());
            closeButton.onClick.AddListener(() => Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons));
        }
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        backbutton.onClick.RemoveAllListeners();
        backbutton.gameObject.SetActive(false);
        base.OnDisable();
    }

    private void OnCloseButtonPressed()
    {
        GUIManager.MainMenuWindowViewController.Open((int)MainMenuViewsEnum.MainMenuView);
        // The parallax animation is replayed only when base layer 0 is in the "parallax" state.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("parallax"))
        {
            anim.Play("ParallaxBackground");
        }
    }

    private void OnCampaign1TogglePresed(bool value)
    {
        // The campaign is set before branching, so both the story path and the map path see it.
        Singleton<GameManager>.Instance.currentCampaign = Campaign.Campaign1; //This is hardcoded cause we only have one campaign.

        if (!Singleton<GameManager>.Instance.UserGame.CampaignStorySeen)
        {
            Singleton<StoryController>.Instance.OpenCampaignStory();
        }
        else
        {
            GUIManager.CampaignMenuWindowViewController.Open((int)CampaignViewsEnum.MapView);
        }
    }

    private void OnCampaign2TogglePresed(bool value)
    {
    }

    private void OnBackButtonPresses()
    {
        GUIManager.MainMenuWindowViewController.Open((int)MainMenuViewsEnum.GameModeView);
    }
}
