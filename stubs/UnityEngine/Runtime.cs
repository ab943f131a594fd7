// Stand-in for Unity's player loop (not the real engine): frames, lifecycle, coroutines, Destroy, Instantiate, Time, Debug, Application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class YieldInstruction { }
    /// <summary>
    /// Resumed right after LateUpdate, since nothing is drawn here, while in Unity it waits until
    /// the frame has been rendered.
    /// </summary>
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object wait;
        internal int frame, tick;
        internal float until;
    }

    // Host-side control of the stand-in engine.
    public static class Engine
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool building, inFrame;
        internal static int frame, tick;
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static void Frame() // host only
        {
            if (inFrame) return;
            inFrame = true;
            try
            {
                frame++;
                // Time moves exactly 0.02 s per Frame call, so 50 calls give 1.0, and each call
                // runs exactly one FixedUpdate. Unity's time follows the clock, and one frame can
                // run zero or several FixedUpdates.
                Time.time = (float)(frame * 0.02);
                SceneManager.Tick();
                StartPass();
                Each("FixedUpdate");
                Physics.Step();
                Resume(c => c.wait is WaitForFixedUpdate);
                StartPass();
                Each("Update");
                Resume(c => c.wait is WaitForSeconds ? c.frame < frame && Time.time >= c.until - 1e-3f
                    : c.wait is Coroutine o ? o.done : c.wait is AsyncOperation a ? a.isDone
                    : !(c.wait is WaitForEndOfFrame || c.wait is WaitForFixedUpdate) && c.frame < frame);
                Each("LateUpdate");
                Resume(c => c.wait is WaitForEndOfFrame);
                AudioSource.Tick();
                for (int pass = 0; pass < 4 && destroyQueue.Count > 0; pass++)
                {
                    Object[] due = destroyQueue.ToArray();
                    destroyQueue.Clear();
                    foreach (Object o in due) DestroyNow(o);
                }
                SceneManager.EndOfFrame();
            }
            finally
            {
                inFrame = false;
            }
        }

        public static void Reset() // host only
        {
            foreach (GameObject g in roots.ToArray()) MarkDestroyed(g);
            roots.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            building = inFrame = false;
            frame = 0;
            Time.time = 0;
            SceneManager.Reset();
            Input.Reset();
            Resources.cache.Clear();
            AudioSource.playing.Clear();
            Physics.Reset();
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            SystemInfo.supportsGyroscope = false;
        }

        public static string PathOf(GameObject go) // host only
        {
            if (go == null) return "";
            var names = new List<string>();
            for (Transform t = go.transform; t != null; t = t.parent) names.Insert(0, t.name);
            return string.Join("/", names);
        }

        internal static List<GameObject> ActiveObjects()
        {
            var list = new List<GameObject>();
            void Walk(GameObject g)
            {
                if (!g.active || g.destroyed) return;
                list.Add(g);
                foreach (Transform c in g.transform.children.ToArray()) Walk(c.gameObject);
            }
            foreach (GameObject r in roots.ToArray()) Walk(r);
            return list;
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            ActiveObjects().SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>().Where(m => m.isEnabled && m.awoken).ToList();

        static bool Runs(MonoBehaviour m) => !m.destroyed && m.isEnabled && m.go.activeInHierarchy;

        static void StartPass()
        {
            foreach (MonoBehaviour m in Behaviours())
                if (!m.started && Runs(m)) { m.started = true; Call(m, "Start"); }
        }

        static void Each(string method)
        {
            foreach (MonoBehaviour m in Behaviours())
                if (m.started && Runs(m)) Call(m, method);
        }

        // ---- lifecycle ----
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(All).Where(m => m.Name == name && m.GetParameters().Length <= args)
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = found;
        }

        internal static void Call(Component c, string name, object arg = null)
        {
            MethodInfo m = FindMethod(c.GetType(), name, arg == null ? 0 : 1);
            if (m == null) return;
            try
            {
                object r = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (Exception ex) { LogException(ex is TargetInvocationException t ? t.InnerException : ex); }
        }

        internal static void LogException(Exception e)
        {
            MethodBase at = e.TargetSite;
            string where = at == null ? "" : at.DeclaringType?.Name + "." + at.Name;
            if (where.StartsWith("<")) where = at.DeclaringType.DeclaringType?.Name + "." + where.Substring(1, where.IndexOf('>') - 1);
            Console.WriteLine("[error] " + e.GetType().Name + ": " + e.Message + (where == "" ? "" : " (at " + where + ")"));
        }

        internal static void Wake(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour) Call(c, "Awake");
            }
            if (!c.destroyed && c.go.activeInHierarchy && (!(c is Behaviour b) || b.isEnabled)) Enable(c);
        }

        internal static void Enable(Component c)
        {
            if (c.enabledCalled) return;
            c.enabledCalled = true;
            c.EngineEnable();
            if (c is MonoBehaviour) Call(c, "OnEnable");
        }

        internal static void Disable(Component c)
        {
            if (!c.enabledCalled) return;
            c.enabledCalled = false;
            c.EngineDisable();
            if (c is MonoBehaviour) Call(c, "OnDisable");
        }

        internal static void ActivateTree(GameObject g)
        {
            if (g.destroyed || !g.activeInHierarchy) return;
            foreach (Component c in g.components.ToArray()) if (g.activeInHierarchy) Wake(c);
            foreach (Transform t in g.transform.children.ToArray()) ActivateTree(t.gameObject);
        }

        static void DeactivateTree(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                Disable(c);
                if (c is MonoBehaviour m) StopCoroutines(m);
            }
            foreach (Transform t in g.transform.children.ToArray()) if (t.gameObject.active) DeactivateTree(t.gameObject);
        }

        internal static void ActivityChanged(GameObject g, bool was)
        {
            if (building || g.destroyed || g.asset || was == g.activeInHierarchy) return;
            if (was) DeactivateTree(g); else ActivateTree(g);
        }

        // ---- destruction ----
        internal static void DestroyNow(Object o)
        {
            if (Object.IsNull(o) || o.dying) return;
            o.dying = true;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) DeactivateTree(g);
                CallDestroy(g);
                Transform t = g.transform;
                if (t.parentT != null) t.parentT.children.Remove(t); else roots.Remove(g);
                MarkDestroyed(g);
            }
            else if (o is Component c)
            {
                if (c.go.activeInHierarchy) Disable(c);
                if (c.awoken && c is MonoBehaviour) Call(c, "OnDestroy");
                if (c is MonoBehaviour m) StopCoroutines(m);
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void CallDestroy(GameObject g)
        {
            foreach (Component c in g.components.ToArray()) if (c.awoken && c is MonoBehaviour && !c.destroyed) Call(c, "OnDestroy");
            foreach (Transform t in g.transform.children.ToArray()) CallDestroy(t.gameObject);
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour m) StopCoroutines(m);
            }
            foreach (Transform t in g.transform.children) MarkDestroyed(t.gameObject);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour m)
        {
            foreach (Coroutine c in coroutines) if (c.owner == (object)m) c.done = true;
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            tick++;
            for (bool again = true; again;)
            {
                again = false;
                foreach (Coroutine c in coroutines.ToArray())
                    if (!c.done && c.tick < tick && ready(c)) { Step(c); again = true; }
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void Step(Coroutine c)
        {
            while (true)
            {
                if (c.done || c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; return; }
                IEnumerator e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { LogException(ex); c.done = true; return; }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; return; }
                    continue;
                }
                if (e.Current is IEnumerator sub) { c.stack.Push(sub); continue; }
                c.wait = e.Current;
                c.frame = frame;
                c.tick = tick;
                if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
                return;
            }
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return original.ShallowCopy();
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(src, map);
            copy.name = src.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Behaviour b) ((Behaviour)pair.Value).isEnabled = b.isEnabled;
                // Every instance field of a script is copied, private and unserialized ones
                // included, and references into the copied tree point to their copies. Unity's
                // Instantiate copies only serialized fields, so other fields keep what their
                // initializers or constructor give.
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
            }
            roots.Add(copy);
            copy.transform.lp = src.transform.position;
            copy.transform.lr = src.transform.rotation;
            if (!building && copy.activeInHierarchy) ActivateTree(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name, src.transform.GetType(), false) { tag = src.tag, active = src.active };
            Transform t = g.transform, s = src.transform;
            t.lp = s.lp; t.lr = s.lr; t.ls = s.ls;
            map[src] = g;
            map[s] = t;
            foreach (Component c in src.components.Skip(1).Where(c => !c.destroyed))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in s.children)
            {
                Transform ct = CloneTree(child.gameObject, map).transform;
                ct.parentT = t;
                t.children.Add(ct);
            }
            return g;
        }

        static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(object) };

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = from.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(All))
                    if (!f.IsLiteral) f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string || depth > 8) return v;
            if (v is Array a)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) nl.Add(CopyValue(e, map, depth + 1));
                return nl;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System") && t.GetConstructor(Type.EmptyTypes) != null && !(v is Delegate))
            {
                object n = Activator.CreateInstance(t);
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            return v;
        }

        // ---- component and ScriptableObject types by class name (prefabs, .asset files) ----
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        internal static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type t)) return t;
            try { Assembly.Load("Assembly-CSharp"); } catch { }
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
                t = all.FirstOrDefault(x => x.Name == name && typeof(Object).IsAssignableFrom(x));
                if (t != null) break;
            }
            return types[name] = t;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Always 0.02 here, while Unity's deltaTime is the real length of the last frame and
        /// equals fixedDeltaTime only inside FixedUpdate.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message?.ToString() ?? "Null");
        public static void LogError(object message) => Console.WriteLine("[error] " + message);
        public static void LogException(Exception exception) => Engine.LogException(exception);
    }

    public enum SystemLanguage { English = 10 }

    public static class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "UnityStandIn");
        /// <summary>
        /// It starts in a folder under the temp directory, and setting it reloads PlayerPrefs from
        /// the new folder. Unity's persistentDataPath is read-only and fixed for each application.
        /// </summary>
        public static string persistentDataPath
        {
            get => dataPath;
            set { dataPath = value; PlayerPrefs.Load(); } // setter: host only
        }
        /// <summary>
        /// Always English here, while Unity reports the language of the device.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;
    }

    public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3 }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 here, while Unity gives the current size of the window or display
        /// in pixels.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
        /// <summary>
        /// Setting it only stores the value, while on devices Unity also turns the display to that
        /// orientation.
        /// </summary>
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// False unless the host sets it, while Unity's is read-only and reports whether the device
        /// has a gyroscope.
        /// </summary>
        public static bool supportsGyroscope { get; set; } // setter: host only
    }
}
