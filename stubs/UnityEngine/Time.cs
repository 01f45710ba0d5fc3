// Stand-in for the engine (see README.md): frame time; every frame is one fixed step.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;

        public static float unscaledDeltaTime
        {
            get { return deltaTime; }
        }

        public static float fixedDeltaTime
        {
            get { return Engine.FrameTime; }
        }

        internal static void Advance(float step)
        {
            frameCount++;
            deltaTime = step;
            time += step;
        }
    }
}
