// Stand-in for Unity's SceneManager, Scene, AsyncOperation (not the real engine): scenes are built by builders the host registers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        /// <summary>
        /// Unity returns only the roots of the scene it is called on, but this stub ignores its
        /// scene and returns every root that is neither kept nor destroyed.
        /// </summary>
        public GameObject[] GetRootGameObjects() => Engine.roots.Where(g => !g.keep && !g.destroyed).ToArray();
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string active, pending;
        static AsyncOperation op;
        static bool loading;

        public static void AddBuilder(string sceneName, Action build) => builders[sceneName] = build; // host only
        public static Scene GetActiveScene() => new Scene { name = active };

        public static void LoadScene(string sceneName)
        {
            op = null;
            if (Engine.inFrame || loading) pending = sceneName; else Load(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            pending = null;
            return op = new AsyncOperation { scene = sceneName };
        }

        internal static void Tick()
        {
            if (op != null && op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.3f);
        }

        internal static void EndOfFrame()
        {
            if (pending != null)
            {
                string s = pending;
                pending = null;
                Load(s);
            }
            else if (op != null && op.progress >= 0.9f && op.allowSceneActivation)
            {
                AsyncOperation o = op;
                op = null;
                Load(o.scene);
                o.progress = 1;
                o.isDone = true;
            }
        }

        static void Load(string sceneName)
        {
            loading = true;
            try
            {
                foreach (GameObject g in Engine.roots.Where(r => !r.keep).ToArray()) Engine.DestroyNow(g);
                Engine.destroyQueue.RemoveAll(Object.IsNull);
                Console.WriteLine("[scene] " + sceneName);
                active = sceneName;
                // When the name is unknown, the roots have already been destroyed and the active
                // name already changed by this point. Unity instead only logs the error and keeps
                // the current scene.
                if (!builders.TryGetValue(sceneName, out Action build))
                {
                    Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                    return;
                }
                Engine.building = true;
                try { build(); }
                catch (Exception e) { Engine.LogException(e); }
                finally { Engine.building = false; }
                foreach (GameObject g in Engine.roots.ToArray()) Engine.ActivateTree(g);
            }
            finally { loading = false; }
        }

        internal static void Reset()
        {
            builders.Clear();
            active = pending = null;
            op = null;
            loading = false;
        }
    }
}
