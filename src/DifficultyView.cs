/*
 * Lets the player choose a difficulty before play. Turning on any of the three toggles stores that
 * difficulty on the GameManager singleton and opens the game menu's adjustments view. Open
 * triggers the campaign window's chain and drop-down effects, and in QuickPlay it skips the choice
 * by applying Hard at once. The close button reopens the map of the current game mode, and
 * disabling the view hides the play button and clears the toggles.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DifficultyView : GenericViews
{
    public Button playButton;
    public Toggle easyDifficultyToggle;
    public Toggle mediumDifficultyToggle;
    public Toggle hardDifficultyToggle;

    public override void Open()
    {
        base.Open();
        GUIManager.CampaignMenuWindowViewController.ActivateChains(true);

        GUIManager.CampaignMenuWindowViewController.PlayDropDownAnimation();
        // With only level one unlocked and no stars earned on it, medium and hard are made
        // interactable; no other case changes interactability here.
        if (Singleton<GameManager>.Instance.UserGame.ProgressCampain.MaxLevelUnlocked == 1 && Singleton<GameManager>.Instance.UserGame.ProgressCampain.Levels[0].Stars == 0)
        {
            mediumDifficultyToggle.interactable = true;
            hardDifficultyToggle.interactable = true;
        }
        // QuickPlay applies Hard and leaves for the game view directly, without turning the hard
        // toggle on.
        if (Singleton<GameManager>.Instance.currentCampaignLevel == LevelType.QuickPlay)
        {
            OnHardTogglePresed(true);
            return;
        }
    }

    protected override void Awake()
    {
        // Each handler acts only when its toggle turns on, so clearing the toggles sets no
        // difficulty and does not reopen the game view.
        easyDifficultyToggle.onValueChanged.AddListener((value) => { if (value) { OnEasyTogglePresed(value); } });
        hardDifficultyToggle.onValueChanged.AddListener((value) => { if (value) { OnHardTogglePresed(value); } });
        mediumDifficultyToggle.onValueChanged.AddListener((value) => { if (value) { OnMediumTogglePresed(value); } });

        // Sound listeners are separate from the difficulty ones and fire on every value change,
        // whether the toggle turns on or off.
        easyDifficultyToggle.onValueChanged.AddListener((arg) => { Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons); });
        hardDifficultyToggle.onValueChanged.AddListener((arg) => { Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons); });
        mediumDifficultyToggle.onValueChanged.AddListener((arg) => { Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons); });
        base.Awake();
    }

    protected override void OnEnable()
    {
        if (closeButton != null)
        {
            // Clearing first keeps exactly one back handler however many times the view is
            // enabled.
            closeButton.onClick.RemoveAllListeners();
            closeButton.onClick.AddListener(() => { ToBackButtonPressed(); });
        }

        base.OnEnable();
    }

    protected override void OnDisable()
    {
        // Hiding the play button and clearing the toggles resets the menu for the next open; the
        // difficulty handlers above ignore the switch-off.
        playButton.gameObject.SetActive(false);
        SetToggleToFalse();
        base.OnDisable();
    }

    /// <summary>
    /// Setting isOn raises onValueChanged only for toggles that were on.
    /// </summary>
    void SetToggleToFalse()
    {
        easyDifficultyToggle.isOn = false;
        hardDifficultyToggle.isOn = false;
        mediumDifficultyToggle.isOn = false;
    }


    /// <summary>
    /// The standard view is hidden before any map is reopened.
    /// </summary>
    void ToBackButtonPressed()
    {
        standardViewPrefab.SetActive(false);

        var game = Singleton<GameManager>.Instance;


        // Reopens the current mode's map; any other mode leaves only the standard view hidden.
        switch (game.gameMode)
        {
            case GameMode.CampaignMode:
                GUIManager.CampaignMenuWindowViewController.Open((int)CampaignViewsEnum.MapView);
                break;
            case GameMode.HordeMode:
                GUIManager.CampaignMenuWindowViewController.Open((int)CampaignViewsEnum.MapHordeMode);
                break;
            case GameMode.ArenaMode:
                GUIManager.CampaignMenuWindowViewController.Open((int)CampaignViewsEnum.MapArenaView);
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Every difficulty path, toggle or QuickPlay, ends here after setting currentDificulty.
    /// </summary>
    void GoToGameView()
    {
        GUIManager.GameMenuWindowViewController.Open((int)GameMenuState.AdjustmentsMenu);
    }

    void OnEasyTogglePresed(bool value)
    {
        Singleton<GameManager>.Instance.currentDificulty = Difficulty.Easy;
        GoToGameView();
    }
    void OnMediumTogglePresed(bool value)
    {
        Singleton<GameManager>.Instance.currentDificulty = Difficulty.Medium;
        GoToGameView();
    }
    void OnHardTogglePresed(bool value)
    {
        Singleton<GameManager>.Instance.currentDificulty = Difficulty.Hard;
        GoToGameView();
    }
}
