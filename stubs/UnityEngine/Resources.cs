// Stand-in for Unity's Resources, TextAsset, PlayerPrefs (not the real engine): assets are plain files and JSON placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using LitJson;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text => Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        public byte[] bytes => data;
        public override string ToString() => text;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            Object asset = LoadAsset(path, type);
            if (asset is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            return type.IsInstanceOfType(asset) ? asset : null;
        }
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { progress = 1, isDone = true };

        static Object LoadAsset(string path, Type type)
        {
            path = path.ToLowerInvariant();
            if (cache.TryGetValue(path, out Object hit) && hit != null) return hit;
            string file = Root;
            string[] parts = path.Split('/');
            bool Is(string f, int i) => string.Equals(Path.GetFileName(f), parts[i], StringComparison.OrdinalIgnoreCase);
            for (int i = 0; i < parts.Length - 1 && file != null; i++)
                file = Directory.Exists(file) ? Directory.GetDirectories(file).FirstOrDefault(d => Is(d, i)) : null;
            file = file == null || !Directory.Exists(file) ? null : Directory.GetFiles(file)
                .FirstOrDefault(f => !f.EndsWith(".meta") && Is(Path.ChangeExtension(f, null), parts.Length - 1));
            if (file == null) return null;
            Object asset;
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".prefab": asset = new Prefab(file).Build(); break;
                case ".asset": asset = LoadScriptable(file); break;
                case ".txt": case ".json": case ".bytes": case ".csv": case ".xml": asset = new TextAsset(File.ReadAllBytes(file)); break;
                case ".wav": asset = AudioClip.FromWav(File.ReadAllBytes(file)); break;
                case ".png": case ".jpg": asset = type != typeof(Object) && !type.IsAbstract && type != typeof(Texture) ? Create(type) : new Texture2D(2, 2); break;
                case ".mat": asset = new Material((Shader)null); break;
                default: asset = type != typeof(Object) && !type.IsAbstract ? Create(type) : null; break;
            }
            if (asset == null) return null;
            asset.name = name;
            return cache[path] = asset;
        }

        static Object Create(Type type) => typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject) ? null : (Object)Activator.CreateInstance(type, true);

        static Object LoadScriptable(string file)
        {
            JsonData json = JsonMapper.ToObject(File.ReadAllText(file));
            Type t = Engine.FindType((string)json["m_Script"]);
            ScriptableObject so = ScriptableObject.CreateInstance(t);
            foreach (string key in json.Keys) if (key != "m_Script") SetMember(so, key, json[key], null);
            return so;
        }

        // Sets a field or property of target from JSON; resolve handles {"path":...} inside prefabs.
        internal static void SetMember(object target, string key, JsonData value, Func<string, Type, Object> resolve)
        {
            Type t = target.GetType();
            FieldInfo f = null;
            PropertyInfo p = null;
            for (Type b = t; b != null && f == null && p == null; b = b.BaseType)
            {
                f = b.GetField(key, Members | BindingFlags.DeclaredOnly);
                if (f == null) p = b.GetProperty(key, Members | BindingFlags.DeclaredOnly);
            }
            if (p != null && !p.CanWrite) p = null;
            if (f == null && p == null) { Debug.LogError("No member '" + key + "' on " + t.Name); return; }
            object v = Convert(value, f?.FieldType ?? p.PropertyType, resolve);
            if (f != null) f.SetValue(target, v); else p.SetValue(target, v);
        }

        internal static object Convert(JsonData j, Type type, Func<string, Type, Object> resolve)
        {
            if (j == null) return null;
            if (j.IsString)
            {
                string s = (string)j;
                return type.IsEnum ? Enum.Parse(type, s) : type == typeof(string) || type == typeof(object) ? s : System.Convert.ChangeType(s, type);
            }
            if (j.IsBoolean) return (bool)j;
            if (j.IsInt || j.IsLong || j.IsDouble)
            {
                double d = j.IsDouble ? (double)j : j.IsLong ? (long)j : (int)j;
                return type.IsEnum ? Enum.ToObject(type, (int)d) : System.Convert.ChangeType(d, type == typeof(object) ? typeof(double) : type);
            }
            if (j.IsArray)
            {
                float F(int i) => j.Count > i ? (float)(j[i].IsDouble ? (double)j[i] : j[i].IsLong ? (long)j[i] : (int)j[i]) : 0;
                if (type == typeof(Vector2)) return new Vector2(F(0), F(1));
                if (type == typeof(Vector3)) return new Vector3(F(0), F(1), F(2));
                if (type == typeof(Quaternion)) return Quaternion.Euler(F(0), F(1), F(2));
                if (type == typeof(Color)) return new Color(F(0), F(1), F(2), j.Count > 3 ? F(3) : 1);
                if (type == typeof(Color32)) return (Color32)new Color(F(0) / 255, F(1) / 255, F(2) / 255, j.Count > 3 ? F(3) / 255 : 1);
                Type e = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
                var items = new List<object>();
                for (int i = 0; i < j.Count; i++) items.Add(Convert(j[i], e, resolve));
                if (type.IsArray)
                {
                    Array a = Array.CreateInstance(e, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (object o in items) list.Add(o);
                return list;
            }
            if (j.IsObject)
            {
                if (j.Keys.Contains("resource")) return Load((string)j["resource"], typeof(Object).IsAssignableFrom(type) ? type : typeof(Object));
                if (j.Keys.Contains("path")) return resolve?.Invoke((string)j["path"], type);
                object o = Activator.CreateInstance(type, true);
                foreach (string k in j.Keys) SetMember(o, k, j[k], resolve);
                return o;
            }
            return null;
        }

        // A .prefab placeholder: a GameObject tree kept as an asset outside every scene.
        sealed class Prefab
        {
            readonly JsonData json;
            readonly List<Action> assign = new List<Action>();
            GameObject root;
            public Prefab(string file) { json = JsonMapper.ToObject(File.ReadAllText(file)); }

            public GameObject Build()
            {
                root = Node(json, null);
                foreach (Action a in assign) a();
                return root;
            }

            GameObject Node(JsonData j, Transform parent)
            {
                bool rect = j.Keys.Contains("rect");
                var g = new GameObject(j.Keys.Contains("name") ? (string)j["name"] : "GameObject", rect ? Engine.FindType("UnityEngine.RectTransform") : typeof(Transform), true);
                if (parent != null) { g.transform.parentT = parent; parent.children.Add(g.transform); }
                if (j.Keys.Contains("tag")) g.tag = (string)j["tag"];
                if (j.Keys.Contains("active")) g.active = (bool)j["active"];
                Transform t = g.transform;
                if (j.Keys.Contains("position")) t.lp = (Vector3)Convert(j["position"], typeof(Vector3), null);
                if (j.Keys.Contains("euler")) t.lr = Quaternion.Euler((Vector3)Convert(j["euler"], typeof(Vector3), null));
                if (j.Keys.Contains("scale")) t.ls = (Vector3)Convert(j["scale"], typeof(Vector3), null);
                if (rect) foreach (string k in j["rect"].Keys) SetMember(t, k, j["rect"][k], Resolve);
                if (j.Keys.Contains("components"))
                    foreach (JsonData c in j["components"])
                    {
                        Type type = Engine.FindType((string)c["type"]);
                        if (type == null) { Debug.LogError("Unknown component type " + (string)c["type"]); continue; }
                        Component comp = g.AddComponent(type);
                        foreach (string k in c.Keys) if (k != "type") { string key = k; assign.Add(() => SetMember(comp, key, c[key], Resolve)); }
                    }
                if (j.Keys.Contains("children")) foreach (JsonData c in j["children"]) Node(c, t);
                return g;
            }

            Object Resolve(string path, Type type)
            {
                Transform t = path == "" ? root.transform : root.transform.Find(path);
                if (t == null) return null;
                if (type == typeof(GameObject)) return t.gameObject;
                return typeof(Component).IsAssignableFrom(type) ? t.GetComponent(type) : t.gameObject;
            }
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs = new Dictionary<string, object>();
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        internal static void Load()
        {
            prefs = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return;
            JsonData j = JsonMapper.ToObject(File.ReadAllText(FilePath));
            foreach (string k in j.Keys)
                prefs[k] = j[k].IsString ? (string)j[k] : j[k].IsInt ? (int)j[k] : j[k].IsLong ? (int)(long)j[k]
                    : j[k].IsDouble ? (float)(double)j[k] : (object)j[k].ToJson();
        }

        public static void Save()
        {
            var j = new JsonData();
            j.SetJsonType(JsonType.Object);
            foreach (var kv in prefs) j[kv.Key] = kv.Value is string s ? new JsonData(s) : kv.Value is int i ? new JsonData(i) : new JsonData((double)(float)kv.Value);
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, j.ToJson());
        }

        static void Set(string key, object value) { prefs[key] = value; Save(); }
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0);
        public static float GetFloat(string key, float defaultValue) => prefs.TryGetValue(key, out object v) ? v is float f ? f : v is int i ? i : defaultValue : defaultValue;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteKey(string key) { if (prefs.Remove(key)) Save(); }
        public static void DeleteAll() { prefs.Clear(); Save(); }
    }
}
