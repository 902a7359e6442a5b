// Stand-in for the Unity engine (UnityEngine): Animator and Animation with blank clips.
// Every Animator state lasts StateLength seconds of scaled time, then the animator falls back to the "Idle" state.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly string name;
        internal AnimatorStateInfo(string name, float length, float normalizedTime)
        {
            this.name = name; this.length = length; this.normalizedTime = normalizedTime;
        }
        public float length { get; }
        public float normalizedTime { get; }
        public bool IsName(string name) => this.name == name;
    }

    public class Animator : Behaviour
    {
        public const string DefaultState = "Idle";
        public const float StateLength = 0.5f;
        string state = DefaultState;
        float started;

        public void Play(string stateName) => Play(stateName, -1);
        public void Play(string stateName, int layer) { state = stateName; started = Time.time; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (state != DefaultState && Time.time - started >= StateLength) { state = DefaultState; started += StateLength; }
            return new AnimatorStateInfo(state, StateLength, (Time.time - started) / StateLength);
        }
    }

    public class Animation : Behaviour
    {
        public bool Play(string animation) => true;
    }
}
