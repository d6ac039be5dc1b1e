// Stand-in for the Unity engine: Time, a simulated clock advanced by the engine loop (Engine.FrameTime a frame).
namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        // inside FixedUpdate Unity reports the fixed step's clock
        public static float time => (float)(Engine.inFixed ? Engine.fixedTime : Engine.time);

        public static float deltaTime => Engine.inFixed ? fixedDeltaTime : Engine.FrameTime * timeScale;

        public static float unscaledDeltaTime => Engine.FrameTime;
    }
}
