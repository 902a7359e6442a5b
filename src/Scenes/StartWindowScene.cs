using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>The start window prefab (Windows.StartWindow) and its views.</summary>
public static class StartWindowScene
{
	public static GameObject Build(Transform prefabs)
	{
		var root = SceneKit.Obj("StartWindow", prefabs, false);
		root.AddComponent<StartMenuWindowViewController>();
		// Views in StartViewsEnum order; their buttons and fields are the placeholders named after them.
		var login = SceneKit.Add<LogIn>("LogIn", root.transform);
		login.titleView = "LOG IN";
		login.offlineButton = SceneKit.Button(login.transform, "offlineButton");
		login.offlineButton.onClick.AddListener(() => GUIManager.Instance.GoToOfflineMode());
		Focus(login, login.offlineButton);
		var registration = SceneKit.Add<RegistrationView>("RegistrationView", root.transform);
		registration.titleView = "SIGN UP";
		registration.createAccountButton = SceneKit.Button(registration.transform, "createAccountButton");
		Focus(registration, registration.createAccountButton);
		SceneKit.Add<ResetPasswordView>("ResetPasswordView", root.transform).titleView = "RESET PASSWORD";
		return root;
	}

	// Tab moves the keyboard focus down the view; set as in the inspector: the scene's event system, and the
	// view's first button (the one SelectOnInput picks when none is tagged) as the default.
	static void Focus(Component view, Button first)
	{
		SceneKit.Wire(view.gameObject.AddComponent<SelectOnInput>(), "eventSystem", Object.FindObjectOfType<EventSystem>(), "selectedObject", first.gameObject);
	}
}
