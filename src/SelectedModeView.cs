/*
 * Holds login buttons and input fields as inspector references. Open and Awake go to GenericViews
 * unchanged, and it registers no listeners of its own.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


    public class SelectedModeView : GenericViews
    {
        #region Public Variables

        public Button loginWithFaceBookButton;
        public Button loginWithMailButton;
        public Button signupButton;
        public InputField usernameInputField;
        public InputField passwordInputField;

        #endregion

        public override void Open()
        {
            base.Open();
        }

        protected override void Awake()
        {
            base.Awake();
        }
    }
