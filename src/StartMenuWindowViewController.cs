/*
 * Start screen controller for login, social login and sign-up. Each action shows a notification
 * and returns when there is no internet; otherwise it turns on the loading indicator and hands the
 * request to the network singleton. At start it finds the tagged background object and keeps its
 * Animator.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class StartMenuWindowViewController : GenericViewController {
    public Animation Anim;
    Animator ParallaxBackground;

    protected override void Start() {
        base.Start();
        GetParallaxBackground ();
    }
   

    protected override void Awake() {
        base.Awake();

    }

    public void LoginButton(bool validInputLogin, string usernameInputLogin, string passwordInputLogin) {
		// Login checks input validity before connectivity, the reverse of SignUpButton.
		if (!validInputLogin) {
			Singleton<NotificationController>.Instance.MessageNotification (Messages.errorMessages [EnumType.ErrorMessages.NotUsernameAndPassword], string.Empty);
			return;
		}

		if (!Singleton<Net.Net>.Instance.HasInternet) {
			Singleton<NotificationController>.Instance.MessageNotification(Messages.errorMessages[EnumType.ErrorMessages.NotInternet], string.Empty);
			return;
		}
		//Login normal
		Singleton<LoadingController>.Instance.IsLoading (true, true);
		Singleton<Net.Net>.Instance.LogIn (usernameInputLogin, passwordInputLogin);

    }

    public void LoginFBButton() {
		if (!Singleton<Net.Net>.Instance.HasInternet) {
			Singleton<NotificationController>.Instance.MessageNotification(Messages.errorMessages[EnumType.ErrorMessages.NotInternet], string.Empty);
			return;
		}

		Singleton<LoadingController>.Instance.IsLoading (true, true);
		// A stored id and token are both needed for a token login; with either missing it starts
		// the full login flow through the Facebook controller.
		string userIDFB = PlayerPrefs.GetString ("fbID");
		string userTokenFB = PlayerPrefs.GetString ("fbToken");

        if (!string.IsNullOrEmpty(userIDFB) && !string.IsNullOrEmpty(userTokenFB)) {
            //Login FB Token
			Singleton<Net.Net>.Instance.LoginFB (null, userIDFB, userTokenFB, DateTime.Now.AddDays (356));
        } else {
            //FB Login
			Singleton<FacebookController>.Instance.FBLogin ();
        }
    }

	public void SignUpButton(bool validInputRegister, string usernameInput, string passwordInput, string emailInput) {
		if (!Singleton<Net.Net>.Instance.HasInternet) {
			Singleton<NotificationController>.Instance.MessageNotification(Messages.errorMessages[EnumType.ErrorMessages.NotInternet], string.Empty);
			return;
		}

		// Invalid sign-up input returns without a notification or loading indicator.
		if (!validInputRegister) {
			return;
		}
        // The new player's game data starts from the JSON template in Resources, with only the
        // username changed, and is sent as serialized JSON under the usergame key.
        UserGame userGame = JsonUtility.FromJson<UserGame>(Resources.Load<TextAsset>("JSON/User/user").text);
        userGame.Username = usernameInput;

		Dictionary<string, string> newUser = new Dictionary<string, string>() {
			{"username", usernameInput},
			{"password", passwordInput},
			{"email", emailInput},
            { "usergame", JsonUtility.ToJson(userGame) }
		};

		Singleton<LoadingController>.Instance.IsLoading (true, true);
		Singleton<Net.Net>.Instance.SignUp (newUser);
	}

    public void GetParallaxBackground(){
        GameObject backgroundGameObject = GameObject.FindGameObjectWithTag("background");
        // Takes the first Animator on the tagged object or its children.
        ParallaxBackground = backgroundGameObject.GetComponentInChildren<Animator>();
    }

}
