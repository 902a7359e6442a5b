// Stand-in for the Unity engine (UnityEngine.SceneManagement): scene loading through EngineHost.SceneLoader.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Next frame: destroys the roots that are not DontDestroyOnLoad, builds the scene, then isDone.
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation();
            Engine.sceneLoads.Add(new System.Collections.Generic.KeyValuePair<int, AsyncOperation>(sceneBuildIndex, op));
            return op;
        }
        // At once (the host's first load), on the frame loop's task scheduler.
        public static void LoadScene(int sceneBuildIndex) { Engine.RunOnLoop(() => Engine.LoadScene(sceneBuildIndex), false); }
    }
}
