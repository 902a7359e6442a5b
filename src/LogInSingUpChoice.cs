/*
 * Start-screen choice between going online and playing offline. Online opens the LogInView through
 * StartWindowViewController. Offline clears the login state and jumps to the main menu. In Awake,
 * signUpButton gets only a click sound and no navigation. Each button plays its sound after its
 * action listener.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


    public class LogInSingUpChoice : GenericViews
    {
        #region Public Variables
        public Button logInButton;
        public Button signUpButton;
        public Button offlineButton;
        #endregion

        public override void Open()
        {
            base.Open();
        }

        protected override void Awake()
        {
            logInButton.onClick.AddListener(() =>
            {
                OnOnlineButtonPressed();
            });
            
            offlineButton.onClick.AddListener(() =>
            {
                OnOfflineButtonPressed();
            });

            logInButton.onClick.AddListener(() =>
            {
                SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);
            });
            signUpButton.onClick.AddListener(() =>
            {
                SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);
            });
            
            offlineButton.onClick.AddListener(() =>
            {
                SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);
            });

            base.Awake();
        }

        private void OnOnlineButtonPressed()
        {
            GUIManager.StartWindowViewController.Open((int)StartViewsEnum.LogInView);
            
        }

        private void OnOfflineButtonPressed()
        {
            // The user is cleared with LoggedIn false and SetUser(null, true) before the main menu
            // view is opened.
            GameManager.Instance.LoggedIn = false;
            GameManager.Instance.SetUser(null, true);
            GUIManager.MainMenuWindowViewController.Open((int) MainMenuScreenIndex.MainMenuView);
        }
    }
