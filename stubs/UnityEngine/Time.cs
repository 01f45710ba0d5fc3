// Stand-in for the engine (see README.md): frame time; every frame is one fixed step.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            frameCount++;
            deltaTime = step;
            time += step;
        }
    }
}
