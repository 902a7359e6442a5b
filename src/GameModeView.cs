/*
 * Lets the player choose campaign, horde or arena mode with toggles, then go on through a continue
 * button. Each toggle change scales that toggle and shows the continue button only while it is on.
 * It also records the game mode in GameManager and rewires continue to the matching route. A route
 * opens the intro story for a mode not yet seen, or otherwise the matching map view. Disabling the
 * view hides continue and turns all toggles off, so it reopens with nothing selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameModeView : GenericViews
{
    public Button continueButton;
    public Toggle campaignToggle;
    public Toggle hordeModeToggle;
    public Toggle arenaToggle;

    private Animator anim;
    private string BackgroundTagAnimation = "background";

    public GameModeView()
    {
    }

    public override void Open()
    {
        base.Open();
    }

    protected override void Awake()
    {
        anim = GameObject.FindGameObjectWithTag(BackgroundTagAnimation).GetComponentInChildren<Animator>();
        campaignToggle.onValueChanged.AddListener(value => OnCampaignTogglePresed(value));
        hordeModeToggle.onValueChanged.AddListener(value => OnHordeModeTogglePresed(value));
        arenaToggle.onValueChanged.AddListener(value => OnArenaTogglePresed(value));
        campaignToggle.onValueChanged.AddListener(arg => Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons));
        hordeModeToggle.onValueChanged.AddListener(arg => Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons));
        arenaToggle.onValueChanged.AddListener(arg => Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons));
        base.Awake();
    }

    protected override void OnEnable()
    {
        if (closeButton != null)
        {
            closeButton.onClick.RemoveAllListeners();
            closeButton.onClick.AddListener(() => ToBackButtonPressed());
        }
        // The button starts non-interactable; it becomes usable only through
        // SetContinueButtonInteractable when a toggle turns on.
        continueButton.interactable = false;

        GUIManager.MainMenuWindowViewController.PlayLoreMenuDropDownAnimation();
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        continueButton.gameObject.SetActive(false);
        // Setting isOn to false fires onValueChanged for any toggle that was on. That runs its
        // handler with false, which shrinks the toggle, hides continue and plays the button sound.
        SetToggleToFalse();
        base.OnDisable();
    }

    private void SetToggleToFalse()
    {
        arenaToggle.isOn = false;
        campaignToggle.isOn = false;
        hordeModeToggle.isOn = false;
    }

    //BUTTTONS-------------------------------------------

    private void ToBackButtonPressed()
    {
        GUIManager.MainMenuWindowViewController.Open((int)MainMenuViewsEnum.MainMenuView);
        // The parallax animation is replayed only when base layer 0 of the background Animator is
        // in the "parallax" state.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("parallax"))
        {
            anim.Play("ParallaxBackground");
        }
    }

    private void GoToCampaign()
    {
        if (!Singleton<GameManager>.Instance.UserGame.CampaignStorySeen)
        {
            Singleton<StoryController>.Instance.OpenCampaignStory();
        }
        else
        {
            GUIManager.CampaignMenuWindowViewController.Open((int)CampaignViewsEnum.MapView);
        }
        // The campaign route is the only one that saves the user game here.
        Singleton<GameManager>.Instance.UserGame.Save();
    }

    private void GoToHordeMode()
    {
        if (!Singleton<GameManager>.Instance.UserGame.HordeStorySeen)
        {
            Singleton<StoryController>.Instance.OpenHordeStory();
        }
        else
        {
            GUIManager.CampaignMenuWindowViewController.Open((int)CampaignViewsEnum.MapHordeMode);
        }
    }

    private void GoToArena()
    {
        if (!Singleton<GameManager>.Instance.UserGame.ArenaSeen)
        {
            Singleton<StoryController>.Instance.OpenArenaIntro();
        }
        else
        {
            GUIManager.CampaignMenuWindowViewController.Open((int)CampaignViewsEnum.MapArenaView);
        }
    }

    private void OnCampaignTogglePresed(bool value)
    {
        if (value)
        {
            // The selected toggle grows to 1.2 times its size on x and y, and goes back to 1 when
            // deselected.
            campaignToggle.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
        }
        else
        {
            campaignToggle.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        SetContinueButtonInteractable(value);
        // The mode is written on both on and off changes, so the latest change of any toggle
        // decides it; turning campaign off still leaves CampaignMode set.
        Singleton<GameManager>.Instance.gameMode = GameMode.CampaignMode;

        if (continueButton != null)
        {
            // Clearing before adding means continue runs only the route of the most recently
            // changed toggle, plus the exit sound.
            continueButton.onClick.RemoveAllListeners();
            continueButton.onClick.AddListener(() => GoToCampaign());
            continueButton.onClick.AddListener(() => Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.ButtonExit));
        }
    }

    private void OnHordeModeTogglePresed(bool value)
    {
        if (value)
        {
            hordeModeToggle.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
        }
        else
        {
            hordeModeToggle.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        SetContinueButtonInteractable(value);
        Singleton<GameManager>.Instance.gameMode = GameMode.HordeMode;

        if (continueButton != null)
        {
            continueButton.onClick.RemoveAllListeners();
            continueButton.onClick.AddListener(() => GoToHordeMode());
            continueButton.onClick.AddListener(() => Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.ButtonExit));
        }
    }

    private void OnArenaTogglePresed(bool value)
    {
        if (value)
        {
            arenaToggle.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
        }
        else
        {
            arenaToggle.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        SetContinueButtonInteractable(value);
        Singleton<GameManager>.Instance.gameMode = GameMode.ArenaMode;

        if (continueButton != null)
        {
            continueButton.onClick.RemoveAllListeners();
            continueButton.onClick.AddListener(() => GoToArena());
            continueButton.onClick.AddListener(() => Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.ButtonExit));
        }
    }

    private void SetContinueButtonInteractable(bool value)
    {
        // Interactable and active change together, so continue is either usable and visible or
        // hidden.
        continueButton.interactable = value;
        continueButton.gameObject.SetActive(value);
    }
}
