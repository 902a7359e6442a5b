/*
 * Registration form. On each enable it clears all four fields and shows the login button. Create
 * account first shows the policy notification and hands it OnCreateAccountButtonPressed as the
 * callback. Validation and the sign-up request therefore run only when that callback is invoked.
 * The login button opens LogInView and hides itself.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Text.RegularExpressions;

 public class RegistrationView : GenericViews
    {
        #region Public Variables

        public Button createAccountButton;
        public Button logInButton;
        public Button termsOfUse;
        public InputField usernameInput;
        public InputField passwordInput;
        public InputField emailInput;
        public InputField confirmPasswordInput;

        #endregion

        protected override void OnEnable()
        {
            base.OnEnable();
            logInButton.gameObject.SetActive(true);
            usernameInput.text = string.Empty;
            passwordInput.text = string.Empty;
            emailInput.text = string.Empty;
            confirmPasswordInput.text = string.Empty;
        }

        public override void Open()
        {
            base.Open();
        }

        protected override void Awake()
        {

            termsOfUse.onClick.AddListener(()=>{
                OnTermsOfUse();
            });
            
            createAccountButton.onClick.AddListener(() =>
            {
                // Validation does not run on click; it waits until the notification calls
                // OnCreateAccountButtonPressed.
                NotificationController.Instance.ShowPolicyNotification(OnCreateAccountButtonPressed);
            });
            logInButton.onClick.AddListener(() =>
            {
                OnLoginButtonPressed();
            });

            createAccountButton.onClick.AddListener(() =>
            {
                SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);
            });
            logInButton.onClick.AddListener(() =>
            {
                SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);
            });

            base.Awake();
        }

        /// <summary>
        /// Checks run in a fixed order: empty username, username characters, empty password, email,
        /// then password match. Only the first failure shows a message.
        /// </summary>
        private bool ValidInputRegister()
        {

            if (string.IsNullOrEmpty(usernameInput.text))
            {
                NotificationController.Instance.MessageNotification(
                    Messages.errorMessages[EnumType.ErrorMessages.NotUsername], string.Empty);
                return false;
            }
            // Allows only ASCII letters, digits and underscores, at least one of them. "ab_1"
            // passes, while "ab-1" gets IncorectUserName.
            if (!Regex.IsMatch(usernameInput.text, @"^[a-zA-Z0-9_]+$"))
            {
                NotificationController.Instance.MessageNotification(
                    Messages.errorMessages[EnumType.ErrorMessages.IncorectUserName], string.Empty);
                return false;
            }

            if (string.IsNullOrEmpty(passwordInput.text))
            {
                NotificationController.Instance.MessageNotification(
                    Messages.errorMessages[EnumType.ErrorMessages.NotPassword], string.Empty);
                return false;
            }

            if (string.IsNullOrEmpty(emailInput.text) || !IsValidEmail(emailInput.text))
            {
                NotificationController.Instance.MessageNotification(
                    Messages.errorMessages[EnumType.ErrorMessages.NotEmailValid], string.Empty); 
                return false;
            }

            // string.Equals is ordinal and case-sensitive, so "Pass" against "pass" fails.
            if (!passwordInput.text.Equals(confirmPasswordInput.text))
            {
                NotificationController.Instance.MessageNotification(Messages.errorMessages[EnumType.ErrorMessages.NotPasswordEquals], string.Empty);
                return false;
            }
            return true;
        }

        public static bool IsValidEmail(string InputEmail)
        {
            try
            {
                return Regex.IsMatch(InputEmail, @"^([0-9a-zA-Z]([-.\w\+]*[0-9a-zA-Z\+])*@([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,9})$");
            }
            catch(Exception)
            {
                return false;
            }
        }

        private void OnCreateAccountButtonPressed()
        {
            // ValidInputRegister runs, and shows its message, before SignUpButton receives its
            // result along with the raw texts.
            GUIManager.StartWindowViewController
                .SignUpButton(ValidInputRegister(), usernameInput.text,
                passwordInput.text, emailInput.text);
        }

        private void OnLoginButtonPressed()
        {
            GUIManager.StartWindowViewController.Open((int)StartViewsEnum.LogInView);
            // The button is hidden after LogInView opens and shown again by OnEnable.
            logInButton.gameObject.SetActive(false);
        }

        private void OnTermsOfUse()
        {
            Application.OpenURL("https://game.example/privacy.html");
        }
    }
