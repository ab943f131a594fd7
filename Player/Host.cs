// Player's host (stand-in for the Unity player loop and a device's input): loads scenes, runs frames, executes typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;
using Object = UnityEngine.Object;

namespace Player
{
    public static class Host
    {
        static readonly List<Touch> fingers = new List<Touch>();
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static void Start(string dataDir, bool gyro)
        {
            Engine.Reset();
            fingers.Clear();
            Directory.CreateDirectory(dataDir);
            Application.persistentDataPath = dataDir;
            SystemInfo.supportsGyroscope = gyro;
            foreach (var t in typeof(Host).Assembly.GetTypes().Where(t => t.Namespace == "Player.Scenes" && t.Name.EndsWith("Builder")))
            {
                SceneManager.AddBuilder(t.Name.Substring(0, t.Name.Length - 7), t.GetMethod("Build").CreateDelegate<Action>());
            }
            SceneManager.LoadScene("MainScene");
            Frame();
        }

        // One command, then one frame (commands that run their own frames or fail run none); false on quit.
        public static bool Run(string line)
        {
            line = System.Text.RegularExpressions.Regex.Replace(line, @"(^|\s)#.*", "").Trim();
            int sp = line.IndexOf(' ');
            string cmd = sp < 0 ? line : line.Substring(0, sp), rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            if (cmd == "quit")
            {
                return false;
            }
            try
            {
                if (cmd != "" && Command(cmd, rest, rest.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
                {
                    Frame();
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Say("bad command: " + line + " (" + e.Message + ")");
            }
            return true;
        }

        static bool Command(string cmd, string rest, string[] a)
        {
            GameObject go;
            string last = a.Length > 0 ? a[a.Length - 1] : "", head = a.Length > 1 ? rest.Substring(0, rest.LastIndexOf(' ')).Trim() : "";
            switch (cmd)
            {
                case "wait":
                    Frames(Math.Max(1, (int)Math.Round(F(a[0]) / 0.02f)));
                    return false;
                case "click":
                case "down":
                case "up":
                    if ((go = Find(rest)) == null)
                    {
                        return false;
                    }
                    var p = Point(go);
                    Input.mousePosition = p;
                    if (cmd != "up")
                    {
                        Input.SetMouseButton(0, true);
                        Send<IPointerDownHandler>(go, p, (h, e) => h.OnPointerDown(e));
                    }
                    if (cmd == "click")
                    {
                        Frame();
                    }
                    if (cmd != "down")
                    {
                        Send<IPointerUpHandler>(go, p, (h, e) => h.OnPointerUp(e));
                        Input.SetMouseButton(0, false);
                    }
                    if (cmd == "click")
                    {
                        Send<IPointerClickHandler>(go, p, (h, e) => h.OnPointerClick(e));
                    }
                    return true;
                case "type":
                    int sp = rest.IndexOf(' ');
                    var field = Get<InputField>(sp < 0 ? rest : rest.Substring(0, sp));
                    return field != null && Safe(() => field.text = sp < 0 ? "" : rest.Substring(sp + 1));
                case "toggle":
                    var t = Get<Toggle>(head);
                    return t != null && Safe(() => t.isOn = last == "on");
                case "choose":
                    var d = Get<Dropdown>(head);
                    return d != null && Safe(() => d.value = int.Parse(last, Inv));
                case "scroll":
                    var s = Get<Scrollbar>(head);
                    return s != null && Safe(() => s.value = F(last));
                case "touch":
                case "tap":
                    var at = At(a, rest);
                    if (at == null)
                    {
                        return false;
                    }
                    Touch(at.Value);
                    if (cmd == "tap")
                    {
                        Frame();
                        Release();
                    }
                    return true;
                case "touch2":
                    Touch(new Vector2(F(a[0]), F(a[1])));
                    Touch(new Vector2(F(a[2]), F(a[3])));
                    return true;
                case "move":
                    var dv = new Vector2(F(a[0]), F(a[1])) / N(a, 2);
                    Moves(N(a, 2), f => dv);
                    return false;
                case "pinch":
                    var u = (fingers[1].position - fingers[0].position).normalized * (F(a[0]) / 2 / N(a, 1));
                    Moves(N(a, 1), f => f == 0 ? -u : f == 1 ? u : Vector2.zero);
                    return false;
                case "release":
                    Release();
                    return true;
                case "swipe":
                    Touch(new Vector2(Screen.width / 2f, Screen.height / 2f));
                    Frame();
                    var sv = new Vector2(F(a[0]), F(a[1])) / 3;
                    Moves(3, f => sv);
                    Release();
                    return true;
                case "tilt":
                    Input.acceleration = Input.gyro.userAcceleration = new Vector3(F(a[0]), F(a[1]), F(a[2]));
                    return true;
                case "key":
                    var key = (KeyCode)Enum.Parse(typeof(KeyCode), a[0], true);
                    Input.SetKey(key, true);
                    Frames(N(a, 1));
                    Input.SetKey(key, false);
                    return true;
                case "track":
                    var tb = Object.FindObjectsOfType<TrackableBehaviour>().FirstOrDefault(b => b.TrackableName == head);
                    if (tb == null)
                    {
                        Say("no image target " + head);
                        return false;
                    }
                    return Safe(() => tb.SetStatus(last == "found" ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND));
                case "show":
                    if ((go = Find(rest, true)) != null)
                    {
                        Console.WriteLine(Show(go));
                    }
                    return go != null;
                case "prefs":
                    PlayerPrefs.Save();
                    var file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                    if (File.Exists(file))
                    {
                        using var doc = JsonDocument.Parse(File.ReadAllText(file));
                        var lines = doc.RootElement.EnumerateObject().Select(e => e.Name + "=" + (e.Value.ValueKind == JsonValueKind.String ? e.Value.GetString() : e.Value.GetRawText()));
                        Console.Write(string.Concat(lines.OrderBy(l => l, StringComparer.Ordinal).Select(l => l + "\n")));
                    }
                    return true;
                case "scene":
                    Console.WriteLine(SceneManager.GetActiveScene().name);
                    return true;
                default:
                    Say("unknown command: " + cmd);
                    return false;
            }
        }

        static void Frame()
        {
            Input.touches = fingers.ToArray();
            if (fingers.Count > 0)
            {
                Input.mousePosition = fingers[0].position;
            }
            Engine.Frame();
            fingers.RemoveAll(f => f.phase == TouchPhase.Ended);
            Each(f => { f.phase = TouchPhase.Stationary; f.deltaPosition = Vector2.zero; return f; });
            Input.touches = fingers.ToArray();
        }

        static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Frame();
            }
        }

        static void Each(Func<Touch, Touch> change)
        {
            for (int i = 0; i < fingers.Count; i++)
            {
                fingers[i] = change(fingers[i]);
            }
        }

        static void Touch(Vector2 p)
        {
            int id = 0;
            while (fingers.Any(f => f.fingerId == id))
            {
                id++;
            }
            fingers.Add(new Touch { fingerId = id, position = p, deltaPosition = Vector2.zero, phase = TouchPhase.Began });
            Input.SetMouseButton(0, true);
        }

        // The fingers down move by delta(finger index) a frame, for n frames.
        static void Moves(int n, Func<int, Vector2> delta)
        {
            for (int k = 0; k < n; k++)
            {
                int i = 0;
                Each(f => { f.deltaPosition = delta(i++); f.position += f.deltaPosition; f.phase = TouchPhase.Moved; return f; });
                Frame();
            }
        }

        static void Release()
        {
            Each(f => { f.phase = TouchPhase.Ended; f.deltaPosition = Vector2.zero; return f; });
            Input.SetMouseButton(0, false);
        }

        // "X Y", or a PATH: where that object shows on screen.
        static Vector2? At(string[] a, string rest)
        {
            if (a.Length == 2 && float.TryParse(a[0], NumberStyles.Float, Inv, out var x) && float.TryParse(a[1], NumberStyles.Float, Inv, out var y))
            {
                return new Vector2(x, y);
            }
            var go = Find(rest);
            return go == null ? null : (Vector2)Point(go);
        }

        static Vector3 Point(GameObject go)
        {
            if (go.transform is RectTransform rt)
            {
                return rt.screenRect.center;
            }
            if (Camera.main == null)
            {
                Say("no main camera to place " + go.name + " on screen");
                return Vector3.zero;
            }
            var s = Camera.main.WorldToScreenPoint(go.transform.position);
            return new Vector3(s.x, s.y, 0);
        }

        // The object's enabled components with a handler of T get the event.
        static void Send<T>(GameObject go, Vector2 p, Action<T, PointerEventData> call) where T : class
        {
            var e = new PointerEventData(EventSystem.current) { position = p };
            foreach (var h in go.GetComponents<Component>().Where(c => c is T && (!(c is Behaviour b) || b.enabled)).ToList())
            {
                Safe(() => call(h as T, e));
            }
        }

        // Script code called from a command: an exception is printed as the engine prints it, and the command goes on.
        static bool Safe(Action call)
        {
            try
            {
                call();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return true;
        }

        static T Get<T>(string path) where T : Component
        {
            var go = Find(path);
            var c = go == null ? null : go.GetComponent<T>();
            if (go != null && c == null)
            {
                Say(Engine.PathOf(go) + " has no " + typeof(T).Name);
            }
            return c;
        }

        // Every object of the scene and of DontDestroyOnLoad roots, inactive ones too, in hierarchy order.
        static IEnumerable<GameObject> All() => SceneManager.GetActiveScene().GetRootGameObjects()
            .Concat(Object.FindObjectsOfType<Transform>().Select(t => t.root.gameObject)).Distinct().SelectMany(r => Tree(r.transform));

        static IEnumerable<GameObject> Tree(Transform t) => Enumerable.Range(0, t.childCount).SelectMany(i => Tree(t.GetChild(i))).Prepend(t.gameObject);

        // PATH = the object's name or the last names of its path; active objects only, unless inactive (show).
        static GameObject Find(string path, bool inactive = false)
        {
            path = path.Trim().Trim('/');
            var found = All().Where(g => inactive || g.activeInHierarchy).Where(g => { var p = Engine.PathOf(g); return p == path || p.EndsWith("/" + path); }).ToList();
            if (found.Count == 1)
            {
                return found[0];
            }
            Say(found.Count == 0 ? "no " + (inactive ? "" : "active ") + "object " + path : "several objects match " + path + ": " + string.Join(", ", found.Select(Engine.PathOf)));
            return null;
        }

        static string Show(GameObject go)
        {
            var s = new StringBuilder(Engine.PathOf(go)).Append(" active=").Append(go.activeInHierarchy);
            void Add<T>(string key, Func<T, object> value) where T : class
            {
                if (go.GetComponent(typeof(T)) is T c && c as Object != null && value(c) is object v)
                {
                    s.Append(' ').Append(key).Append('=').Append(v is float f ? F(f) : v);
                }
            }
            Add<InputField>("text", f => "\"" + f.text + "\"");
            if (go.GetComponent<InputField>() == null)
            {
                Add<Text>("text", t => "\"" + t.text + "\"");
            }
            Add<Toggle>("isOn", t => t.isOn);
            Add<Dropdown>("value", d => d.value + " options=" + string.Join("|", d.options.Select(o => o.text)));
            Add<Scrollbar>("value", b => b.value);
            Add<ScrollRect>("value", r => r.verticalNormalizedPosition);
            Add<Image>("fill", i => i.fillAmount);
            Add<Image>("sprite", i => i.sprite != null ? i.sprite.name : null);
            var tr = go.transform;
            s.Append(" pos=").Append(tr is RectTransform rt ? V(rt.anchoredPosition) : V(tr.localPosition));
            s.Append(" scale=").Append(V(tr.localScale)).Append(" rot=").Append(V(tr.localEulerAngles));
            Add<Animator>("anim", an => an.stateName);
            Add<AudioSource>("audio", au => (au.isPlaying ? "playing" : "stopped") + (au.clip != null ? " clip=" + au.clip.name : ""));
            Add<Camera>("fov", c => c.fieldOfView);
            if (go.GetComponent<BaseMeshEffect>() != null)
            {
                Add<Graphic>("colors", g => string.Join(",", g.meshColors.Select(c => $"#{c.r:X2}{c.g:X2}{c.b:X2}{c.a:X2}")));
            }
            if (tr.childCount > 0)
            {
                s.Append(" children=").Append(string.Join(",", Enumerable.Range(0, tr.childCount).Select(i => tr.GetChild(i).name)));
            }
            return s.ToString();
        }

        static int N(string[] a, int i) => a.Length > i ? int.Parse(a[i], Inv) : 1;
        static float F(string s) => float.Parse(s, NumberStyles.Float, Inv);
        static string F(float v) => (Math.Abs(v) < 0.0005f ? 0 : v).ToString("0.###", Inv);
        static string V(Vector2 v) => "(" + F(v.x) + "," + F(v.y) + ")";
        static string V(Vector3 v) => "(" + F(v.x) + "," + F(v.y) + "," + F(v.z) + ")";
        static void Say(string s) => Console.WriteLine("[player] " + s);
    }
}
