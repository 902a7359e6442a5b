/*
 * Horde mode difficulty screen: opening it shows the play button, which opens the game view and
 * plays the exit sound. The back button hides this screen and opens the campaign controller's map
 * view for the current game mode. Disabling it hides the play button again until the next Open.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;



public class DifficultyHordeModeView : GenericViews {
    public Button playButton;

    public override void Open()
    {
        if (playButton != null) {
            // Listeners are cleared before adding so repeated opens leave exactly one of each
            // handler on the button.
            playButton.onClick.RemoveAllListeners();
            playButton.onClick.AddListener(delegate { GoToGameHordeModeView(); });
			playButton.onClick.AddListener(delegate { Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.ButtonExit); });
            playButton.gameObject.SetActive(true);
            // Re-shown and re-enabled on each open because OnDisable hides the button.
            playButton.interactable = true;
        }
        GUIManager.CampaignMenuWindowViewController.ActivateChains(true);
        GUIManager.CampaignMenuWindowViewController.PlayDropDownAnimation();
        base.Open();
    }

    protected override void Awake() {
        base.Awake();
    }

    protected override void OnEnable() {
        if (closeButton != null) {
            // Reset on each enable so only one back handler is ever attached.
            closeButton.onClick.RemoveAllListeners();
            closeButton.onClick.AddListener(delegate { ToBackButtonPressed(); });
        }

        base.OnEnable();
    }

    protected override void OnDisable()
    {
        playButton.gameObject.SetActive(false);
        base.OnDisable();
    }

    void ToBackButtonPressed()
    {
        standardViewPrefab.SetActive(false);
        // Any game mode other than the three listed only hides the view.
        switch (Singleton<GameManager>.Instance.gameMode)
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
        }        
    }

    void GoToGameHordeModeView(){
        GUIManager.GameMenuWindowViewController.Open((int)GameViewsEnums.GameView);
    }
}
