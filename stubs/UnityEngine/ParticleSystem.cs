// Stand-in for the Unity engine (UnityEngine): ParticleSystem with blank effects of one second.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            public float duration { get; internal set; }
        }

        public MainModule main => new MainModule { duration = 1f };
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
