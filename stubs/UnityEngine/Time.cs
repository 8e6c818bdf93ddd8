// Stand-in for UnityEngine.Time: the clock of UnityHost.Engine's player loop (60 frames a second of real time, scaled
// by timeScale; 0.02 s fixed steps of scaled time).
namespace UnityEngine
{
    public static class Time
    {
        internal static double now, unscaledNow;
        internal static float delta;

        public static float time => (float)now;
        public static float deltaTime => delta;
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
    }
}
