// Stand-in for the Unity engine (UnityEngine): Application, RuntimePlatform, NetworkReachability.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        // Both set by EngineHost.Reset.
        public static string persistentDataPath { get; internal set; }
        public static string dataPath { get; internal set; }
        /// <summary>
        /// These values are fixed here, while Unity reports the build's own version, editor state
        /// and platform.
        /// </summary>
        public static string version => "1.0";
        public static bool isEditor => false;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static NetworkReachability internetReachability =>
            EngineHost.Internet ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }
}
