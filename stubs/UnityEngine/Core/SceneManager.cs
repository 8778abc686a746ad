// Stand-in for Unity's SceneManagement, Resources and the editor's prefab assets: plain, enough for the game's code to run.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    internal sealed class SceneData
    {
        internal string name;
        internal int index;
        internal bool loaded = true;
    }

    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal readonly SceneData d;
        internal Scene(SceneData d) { this.d = d; }
        public string name => d?.name;
        public int buildIndex => d == null ? -1 : d.index;
        public bool isLoaded => d != null && d.loaded;
    }

    public static class SceneManager
    {
        public static readonly List<(string name, Action build)> BuildList = new List<(string name, Action build)>();
        internal static readonly List<SceneData> Loaded = new List<SceneData>();
        internal static readonly List<(AsyncOperation op, Action run)> Ops = new List<(AsyncOperation, Action)>();
        internal static SceneData Active;

        public static int sceneCount => Loaded.Count;
        public static Scene GetActiveScene() => new Scene(Active);
        public static Scene GetSceneAt(int index) => new Scene(Loaded[index]);

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            Active = scene.d;
            return true;
        }

        /// <summary>
        /// Objects made while no scene is active go into a scene named "Untitled" with build index
        /// -1, created on demand, whereas Unity always has a loaded scene.
        /// </summary>
        internal static SceneData Target()
        {
            if (Active == null) Loaded.Add(Active = new SceneData { name = "Untitled", index = -1 });
            return Active;
        }

        internal static void Clear()
        {
            Loaded.Clear();
            Ops.Clear();
            Active = null;
        }

        static int IndexOf(string name) => BuildList.FindIndex(s => s.name == name);

        public static void LoadScene(string sceneName) => LoadSceneAsync(IndexOf(sceneName), LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return LoadSceneAsync(IndexOf(sceneName), mode);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= BuildList.Count)
            {
                Debug.LogError("Scene " + sceneBuildIndex + " is not in the build list");
                return null;
            }
            var op = new AsyncOperation();
            Ops.Add((op, () => Load(sceneBuildIndex, mode == LoadSceneMode.Single)));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
        {
            var d = Loaded.Find(s => s.index == sceneBuildIndex);
            if (d == null) return null;
            // The scene leaves Loaded and its root objects are destroyed at once, and only the
            // returned operation's isDone waits for the next Frame, unlike Unity, which unloads
            // over later frames.
            Drop(d, false);
            var op = new AsyncOperation();
            Ops.Add((op, null));
            return op;
        }

        static void Drop(SceneData d, bool now)
        {
            d.loaded = false;
            Loaded.Remove(d);
            if (Active == d) Active = Loaded.Count > 0 ? Loaded[0] : null;
            foreach (var g in Host.Objects.ToArray())
                if (!g.dead && g.sd == d && g.transform.p == null)
                {
                    if (now) Object.DestroyImmediate(g);
                    else Object.Destroy(g);
                }
        }

        internal static void Load(int index, bool single)
        {
            if (single)
                foreach (var s in Loaded.ToArray()) Drop(s, true);
            var d = new SceneData { name = BuildList[index].name, index = index };
            Loaded.Add(d);
            var prev = Active;
            Active = d;
            Host.Defer++;
            try
            {
                BuildList[index].build();
            }
            finally
            {
                Host.Defer--;
                if (prev != null && prev.loaded) Active = prev;
            }
            if (Host.Defer == 0) Host.Flush();
        }

        internal static void RunOps()
        {
            var ops = Ops.ToArray();
            Ops.Clear();
            foreach (var (op, run) in ops)
            {
                run?.Invoke();
                op.isDone = true;
            }
        }
    }
}

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> Registry = new Dictionary<string, Object>();

        /// <summary>
        /// Only assets registered through Assets.Register under this exact path are found, not
        /// Unity's Resources folders.
        /// </summary>
        public static Object Load(string path) => Registry.TryGetValue(path, out var o) ? o : null;
    }

    public static class Assets
    {
        public static GameObject Prefab(string name, Action<GameObject> build)
        {
            Host.AssetDepth++;
            try
            {
                var g = new GameObject(name);
                build?.Invoke(g);
                return g;
            }
            finally
            {
                Host.AssetDepth--;
            }
        }

        public static T Register<T>(string resourcesPath, T asset) where T : Object
        {
            Resources.Registry[resourcesPath] = asset;
            return asset;
        }
    }
}
