/*
 * Start view offering online or offline play. Online needs internet: without it the NotInternet
 * message is shown, and with it GenericViews' Autologin runs. Offline clears the login state the
 * same way LogInSingUpChoice does and opens the main menu. GetVersion and SetOnlineButton compare
 * app and server versions. When the app is older, they swap the online button for an update button
 * that opens the app's store page.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;
using UnityEngine.Events;
using UnityEngine.UI;


    public class PlayOnlineOfflineView : GenericViews
    {
        #region Public Variables

        public Button onlineButton;
        public Button onlineUpdateButton;
        public Button offlineButton;

        #endregion
        

        public override void Open()
        {
            base.Open();

            if (!Net.Net.Instance.HasInternet)
            {
                return;
            }
        }

        protected override void Awake()
        {
            onlineButton.onClick.AddListener(() =>
            {
                OnOnlineButtonPressed();
            });
            offlineButton.onClick.AddListener(() =>
            {
                OnOfflineButtonPressed();
            });

            onlineButton.onClick.AddListener(() =>
            {
                SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);
            });
            offlineButton.onClick.AddListener(() =>
            {
                SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);
            });

            base.Awake();
        }

        private IEnumerator GetVersion()
        {
            LoadingController.Instance.IsLoading(true, true);
            Net.Net.Instance.GetVersion();
            // The loading indicator stays on until Net reports IsCompleted; responses are then
            // reset before the version comparison.
            yield return new WaitUntil(() =>
            {
                return Net.Net.Instance.IsCompleted;
            });
            LoadingController.Instance.IsLoading(false, true);
            Net.Net.Instance.ResetResponses();
            SetOnlineButton();
        }

        private void SetOnlineButton()
        {
            // For example, app "1.2" against server "1.3" gives 1.2 < 1.3, which hides
            // onlineButton and shows onlineUpdateButton. An equal or newer app leaves the buttons
            // unchanged.
            double ver = double.Parse(Application.version, CultureInfo.InvariantCulture);
            double ver_server = double.Parse(Net.Net.Instance.versionApp, CultureInfo.InvariantCulture);
            if (ver < ver_server)
            {
                onlineButton.gameObject.SetActive(false);
                onlineUpdateButton.gameObject.SetActive(true);
                // Removed first, so a repeated detection leaves one UpgradeApp listener.
                this.onlineUpdateButton.onClick.RemoveListener(UpgradeApp);
                this.onlineUpdateButton.onClick.AddListener(UpgradeApp);
            }
        }
        private void UpgradeApp()
        {
            Application.OpenURL("market://details?id=com.example.game");
        }
        private void OnOnlineButtonPressed()
        {
            if (!Net.Net.Instance.HasInternet)
            {
                NotificationController.Instance.MessageNotification(
                    Messages.errorMessages[EnumType.ErrorMessages.NotInternet], string.Empty);
                return;
            }
            
            // Autologin is not overridden in this class, so GenericViews' version runs.
            Autologin();
            
        }

        private void OnOfflineButtonPressed()
        {
            // LoggedIn is set false and the user cleared before the main menu opens.
            GameManager.Instance.LoggedIn = false;
            GameManager.Instance.SetUser(null, true);
            GUIManager.MainMenuWindowViewController.Open((int) MainMenuScreenIndex.MainMenuView);
        }
    }
