// Stand-in for UnityEngine.SceneManagement (Unity engine): scenes built by host-registered build actions. Not Unity's code.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    internal sealed class SceneRec
    {
        static int lastHandle;
        public readonly string name;
        public readonly int buildIndex, handle = ++lastHandle;
        public bool loaded = true;
        public SceneRec(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal readonly SceneRec rec;
        internal Scene(SceneRec rec) { this.rec = rec; }
        public string name { get { return rec != null ? rec.name : null; } }
        public string path { get { return rec != null ? SceneUtility.PathOf(rec.name) : ""; } }
        public int buildIndex { get { return rec != null ? rec.buildIndex : -1; } }
        public int handle { get { return rec != null ? rec.handle : 0; } }
        public bool isLoaded { get { return rec != null && rec.loaded; } }
        public bool IsValid() { return rec != null; }
        public GameObject[] GetRootGameObjects()
        {
            var r = rec;
            return UnityHost.objects.Where(g => !g.destroyed && g.transform.parent == null && g.sceneRec == r).ToArray();
        }
        public static bool operator ==(Scene a, Scene b) { return a.rec == b.rec; }
        public static bool operator !=(Scene a, Scene b) { return a.rec != b.rec; }
        public override bool Equals(object o) { return o is Scene && ((Scene)o).rec == rec; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        public static int sceneCount { get { return UnityHost.loadedScenes.Count; } }
        public static int sceneCountInBuildSettings { get { return UnityHost.buildOrder.Count; } }
        public static Scene GetActiveScene() { return new Scene(UnityHost.activeScene); }
        public static Scene GetSceneAt(int index) { return new Scene(UnityHost.loadedScenes[index]); }
        public static Scene GetSceneByName(string name) { return new Scene(UnityHost.loadedScenes.FirstOrDefault(s => s.name == name)); }
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            UnityHost.activeScene = scene.rec;
            return true;
        }

        /// <summary>Single: applied at the end of the current frame (at once when no frame runs). Throws for an unregistered scene.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { UnityHost.RequestLoad(sceneName, mode); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) { UnityHost.RequestLoad(NameOf(sceneBuildIndex), mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { return UnityHost.RequestLoad(sceneName, mode); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) { return UnityHost.RequestLoad(NameOf(sceneBuildIndex), mode); }

        static string NameOf(int index)
        {
            if (index < 0 || index >= UnityHost.buildOrder.Count) throw new ArgumentException("Scene with build index " + index + " couldn't be loaded: it is not in the build order.");
            return UnityHost.buildOrder[index];
        }
    }

    public static class SceneUtility
    {
        /// <summary>
        /// Every path is built from the name under one fixed folder in this stub; Unity returns
        /// each scene asset's real project path.
        /// </summary>
        internal static string PathOf(string name) { return "Assets/Scenes/" + name + ".unity"; }
        public static string GetScenePathByBuildIndex(int buildIndex)
        {
            return buildIndex >= 0 && buildIndex < UnityHost.buildOrder.Count ? PathOf(UnityHost.buildOrder[buildIndex]) : "";
        }
    }
}
