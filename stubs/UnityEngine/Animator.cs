// Stand-in for UnityEngine's Animator: one state whose clip (clipLength seconds, 1 unless set) starts playing, in scaled
// time, each time the animator becomes active and enabled.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    public sealed class Animator : Behaviour
    {
        public float clipLength = 1f;
        float startTime;

        void OnEnable() => startTime = Time.time;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { normalizedTime = (Time.time - startTime) / clipLength };
    }
}
