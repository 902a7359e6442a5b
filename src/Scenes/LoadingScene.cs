using UnityEngine;

/// <summary>Scene 0: the loading screen, which loads the main scene.</summary>
public static class LoadingScene
{
	public static void Build()
	{
		SceneKit.Obj("Main Camera", null, true, "MainCamera").AddComponent<Camera>();
		SceneKit.Obj("LoadingScreen").AddComponent<LoadingScreen>();
	}
}
