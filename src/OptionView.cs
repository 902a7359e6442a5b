/*
 * Options panel that keeps the music and sound toggles in step with GameManager.Instance.UserGame.
 * Each change updates the label, the sprites and the music or sound manager. The isGameMode and
 * IsMainMenu flags choose one of three contexts, with isGameMode checked first. In game mode the
 * game is paused on enable and resumed on disable. Back and close lead to the game menu, main menu
 * or campaign menu controller. Toggle listeners are wired once in Awake, while the back and close
 * listeners are added on each enable and cleared on disable.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class OptionView : GenericViews
{
    #region Public Variables

    public Text musicText;
    public Text soundText;
    public Toggle soundToggle;
    public Toggle musicToggle;

    public Sprite soundImagePressedOff;
    public Sprite soundImagePressedOn;
    public Sprite soundImageNormalOff;
    public Sprite soundImageNormalOn;

    public Sprite musicImagePressedOff;
    public Sprite musicImagePressedOn;
    public Sprite musicImageNormalOff;
    public Sprite musicImageNormalOn;

    public Button BackButton;

    public bool IsMainMenu;
    public bool isGameMode;
    #endregion

    #region Private Variables

    private const string BackgroundTagAnimation = "background";
    private const string LogInViewAnimation = "LogInViewAnimation";


    /// <summary>
    /// Background Animator found in Awake; ToClosePressed checks whether it is in its "parallax"
    /// state.
    /// </summary>
    private Animator anim;



    #endregion

    public override void Open()
    {
        base.Open();
        // Runs after base.Open so the toggles show the stored UserGame settings each time the
        // panel opens.
        ActivateSound();

        // isGameMode takes priority, so a view with both flags set behaves as the in-game options.
        if (isGameMode)
        {
            BackButton.gameObject.SetActive(true);
        }
        else if (IsMainMenu)
        {
            GUIManager.MainMenuWindowViewController.PlayLoreMenuDropDownAnimation();
        }
        else
        {
            BackButton.gameObject.SetActive(true);
            GUIManager.CampaignMenuWindowViewController.ActivateChains(true);
            GUIManager.CampaignMenuWindowViewController.PlayDropDownAnimation();
        }
    }

    protected override void Awake()
    {
        // Throws if no object carries the tag. Otherwise it takes the first Animator on that
        // object or its children.
        anim = GameObject.FindGameObjectWithTag(BackgroundTagAnimation).GetComponentInChildren<Animator>();

        // Each toggle's settings listener is added before its sound listener, so the setting
        // changes before the click sound plays.
        soundToggle.onValueChanged.AddListener((arg0) =>
        {
            IsSoundPlay(arg0);
        });
        musicToggle.onValueChanged.AddListener((arg0) =>
        {
            isMusicPlay(arg0);
        });

        soundToggle.onValueChanged.AddListener((lis) =>
        {
            SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);
        });
        musicToggle.onValueChanged.AddListener((lis) =>
        {
            SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);
        });
        base.Awake();
    }

    protected void ActivateSound()
    {
        // Setting isOn to a different value fires onValueChanged, which runs isMusicPlay and
        // IsSoundPlay and refreshes labels and sprites.
        musicToggle.isOn = GameManager.Instance.UserGame.MusicOn;
        soundToggle.isOn = GameManager.Instance.UserGame.SoundOn;
    }

    /// <summary>
    /// These listeners are added on every enable and removed in OnDisable; the close button's exit
    /// sound is the one GenericViews adds.
    /// </summary>
    protected override void OnEnable()
    {
        closeButton.onClick.AddListener(ToClosePressed);

        // True in every case except IsMainMenu with isGameMode false. For example, IsMainMenu true
        // and isGameMode true still wires the back button.
        if (!IsMainMenu || isGameMode)
        {
            BackButton.onClick.AddListener(ToBackButtonPressed);
            BackButton.onClick.AddListener(() =>
            {
                SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);
            });
        }

        if (isGameMode)
        {
            // Paired with GameMenuResumeGame in OnDisable.
            GameSpeeds.Instance.GameMenuPauseGame();
        }
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        if (isGameMode)
        {
            // The null check lets OnDisable finish when there is no GameSpeeds instance.
            if (GameSpeeds.Instance != null)
                GameSpeeds.Instance.GameMenuResumeGame();
        }

		closeButton.onClick.RemoveAllListeners ();

        if (BackButton != null)
        {
            BackButton.onClick.RemoveAllListeners();
            // The back button is hidden on every disable. Open shows it again in game mode and in
            // the campaign case.
            BackButton.gameObject.SetActive(false);
        }
        base.OnDisable();
    }

    private void ToBackButtonPressed()
    {


        // In game mode the options screen is reopened and the game paused again. With IsMainMenu
        // set and not in game mode, nothing happens.
        if (isGameMode)
        {
            GUIManager.GameMenuWindowViewController.Open((int) GameMenuScreenIndex.OptionScreen);
            GameSpeeds.Instance.GameMenuPauseGame();

            // backgroundViewGO is reactivated only when it is assigned.
            if (backgroundViewGO != null)
            {
                backgroundViewGO.SetActive(true);
            }

            return;
        }

        if (!IsMainMenu)
        {
            GUIManager.CampaignMenuWindowViewController.Open((int)CampainMenuScreenIndex.OptionView);

            if (backgroundViewGO != null)
            {
                backgroundViewGO.SetActive(true);
            }

            return;
        }



    }

    private void ToClosePressed()
    {
        // The panel object is hidden before the target view opens.
        standardViewPrefab.SetActive(false);
        if (IsMainMenu)
        {
            GUIManager.MainMenuWindowViewController.Open((int) MainMenuScreenIndex.MainMenuView);

            // ParallaxBackground is restarted only while the background Animator is in its
            // "parallax" state.
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("parallax"))
            {
                anim.Play("ParallaxBackground");
            }
        }
        else if (isGameMode)
        {
            GUIManager.GameMenuWindowViewController.Open((int)GameMenuScreenIndex.MainGameMenu);
        }
        else
        {
            GUIManager.CampaignMenuWindowViewController.SetToggleToFalse();
            // The campaign view opened depends on gameMode. Any value other than the three listed
            // opens no view after the toggles are reset.
            switch (GameManager.Instance.gameMode)
            {
                case GameMode.CampaignMode:
                    GUIManager.CampaignMenuWindowViewController.SetToggleToFalse();
                    GUIManager.CampaignMenuWindowViewController.Open((int) CampainMenuScreenIndex.CampaignMenuView);
                    break;
                case GameMode.HordeMode:
                    GUIManager.CampaignMenuWindowViewController.Open((int) CampainMenuScreenIndex.CblocksView);
                    break;
                case GameMode.ArenaMode:
                    GUIManager.CampaignMenuWindowViewController.Open((int) CampainMenuScreenIndex.ExtraModeView);
                    break;
            }


        }
    }


    private void isMusicPlay(bool value)
    {
        GameManager.Instance.UserGame.MusicOn = value;

        // GetComponentsInChildren includes the toggle itself. Element 0 is the toggle's own Image
        // when it has one; with no Image at all, this indexing throws.
        Image image = musicToggle.GetComponentsInChildren<Image>()[0];
        // SpriteState is a struct, so the copy must be assigned back. Copying the current state
        // keeps its other sprites and changes only pressedSprite.
        SpriteState buttState = musicToggle.spriteState;

        if (value)
        {
            musicText.text = "Music ON";
            image.sprite = musicImageNormalOn;
            buttState.pressedSprite = musicImagePressedOn;
            musicToggle.spriteState = buttState;
        }
        else
        {
            musicText.text = "Music OFF";
            image.sprite = musicImageNormalOff;
            buttState.pressedSprite = musicImagePressedOff;
            musicToggle.spriteState = buttState;
        }

        // The toggle value goes to DisableMusic unchanged, so true means music on.
        MusicManager.Instance.DisableMusic(value);
    }

    private void IsSoundPlay(bool value)
    {
        GameManager.Instance.UserGame.SoundOn = value;

        // Starts from an empty SpriteState, so after assignment pressedSprite is the only sprite
        // in soundToggle's state.
        SpriteState buttState = new SpriteState();
        Image image = soundToggle.GetComponentsInChildren<Image>()[0];

        if (value)
        {
            soundText.text = "Sounds ON";
            image.sprite = soundImageNormalOn;
            buttState.pressedSprite = soundImagePressedOn;
            soundToggle.spriteState = buttState;
        }
        else
        {
            soundText.text = "Sounds OFF";
            image.sprite = soundImageNormalOff;
            buttState.pressedSprite = soundImagePressedOff;
            soundToggle.spriteState = buttState;
        }

        SoundManager.Instance.DisableSound(value);
    }
}
