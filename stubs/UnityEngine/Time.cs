// Stand-in for UnityEngine (Unity engine): Time, driven by the frames UnityHost steps. Not Unity's code.
namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get { return UnityHost.timeScale; } set { UnityHost.timeScale = value; } }
        public static float deltaTime { get { return UnityHost.FrameTime * UnityHost.timeScale; } }
        public static float unscaledDeltaTime { get { return UnityHost.FrameTime; } }
        public static float time { get { return (float)UnityHost.time; } }
        public static float unscaledTime { get { return (float)UnityHost.unscaledTime; } }
        public static float timeSinceLevelLoad { get { return (float)(UnityHost.time - UnityHost.levelLoadTime); } }
        public static float realtimeSinceStartup { get { return (float)UnityHost.unscaledTime; } }
        public static int frameCount { get { return UnityHost.Frame; } }
    }
}
