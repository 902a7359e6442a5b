/// <summary>The scenes in build order: 0 the loading scene, 1 the main scene.</summary>
public static class GameScenes
{
	public static void Load(int buildIndex)
	{
		if (buildIndex == 0) LoadingScene.Build();
		else MainScene.Build();
	}
}
