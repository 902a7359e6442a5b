using UnityEngine;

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
		SceneKit.Add<RegistrationView>("RegistrationView", root.transform).titleView = "SIGN UP";
		SceneKit.Add<ResetPasswordView>("ResetPasswordView", root.transform).titleView = "RESET PASSWORD";
		return root;
	}
}
