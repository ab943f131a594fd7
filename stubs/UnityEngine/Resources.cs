// Stand-in for Unity's Resources, TextAsset, PlayerPrefs (not the real engine): assets are plain files and JSON placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load<Object>(path);
        public static T Load<T>(string path) where T : Object => LoadAsset(path) as T;
        /// <summary>
        /// Nothing is unloaded here, the cache of loaded assets is kept, and the operation comes
        /// back already finished. Unity frees unreferenced assets over the following frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { progress = 1, isDone = true };

        static Object LoadAsset(string path)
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
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".prefab": asset = Node(JsonMapper.ToObject(File.ReadAllText(file)), null); break;
                case ".asset": asset = LoadScriptable(file); break;
                case ".txt": asset = new TextAsset { text = File.ReadAllText(file) }; break;
                case ".wav": asset = AudioClip.FromWav(File.ReadAllBytes(file)); break;
                default: return null;
            }
            asset.name = Path.GetFileNameWithoutExtension(file);
            return cache[path] = asset;
        }

        static Object LoadScriptable(string file)
        {
            JsonData json = JsonMapper.ToObject(File.ReadAllText(file));
            ScriptableObject so = ScriptableObject.CreateInstance(Engine.FindType((string)json["m_Script"]));
            foreach (string key in json.Keys) if (key != "m_Script") SetMember(so, key, json[key]);
            return so;
        }

        // Sets a public field or property of target from JSON: a string, bool, Vector3 [x,y,z], list or object.
        static void SetMember(object target, string key, JsonData value)
        {
            FieldInfo f = target.GetType().GetField(key);
            PropertyInfo p = f == null ? target.GetType().GetProperty(key) : null;
            object v = Convert(value, f?.FieldType ?? p.PropertyType);
            if (f != null) f.SetValue(target, v); else p.SetValue(target, v);
        }

        static object Convert(JsonData j, Type type)
        {
            if (j.IsString) return (string)j;
            if (j.IsBoolean) return (bool)j;
            float F(int i) => (float)(j[i].IsDouble ? (double)j[i] : (int)j[i]);
            if (type == typeof(Vector3)) return new Vector3(F(0), F(1), F(2));
            if (j.IsArray)
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (JsonData e in j) list.Add(Convert(e, type.GetGenericArguments()[0]));
                return list;
            }
            object o = Activator.CreateInstance(type, true);
            foreach (string k in j.Keys) SetMember(o, k, j[k]);
            return o;
        }

        // A .prefab placeholder {name, tag, components [{type, fields...}], children}: a GameObject tree kept as an asset outside every scene.
        static GameObject Node(JsonData j, Transform parent)
        {
            var g = new GameObject(j.Keys.Contains("name") ? (string)j["name"] : "GameObject", typeof(Transform), true);
            if (parent != null) { g.transform.parentT = parent; parent.children.Add(g.transform); }
            if (j.Keys.Contains("tag")) g.tag = (string)j["tag"];
            if (j.Keys.Contains("components"))
                foreach (JsonData c in j["components"])
                {
                    Component comp = g.AddComponent(Engine.FindType((string)c["type"]));
                    foreach (string k in c.Keys) if (k != "type") SetMember(comp, k, c[k]);
                }
            if (j.Keys.Contains("children")) foreach (JsonData c in j["children"]) Node(c, g.transform);
            return g;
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
            foreach (string k in j.Keys) prefs[k] = j[k].IsString ? (string)j[k] : (object)(int)j[k];
        }

        public static void Save()
        {
            var j = new JsonData();
            j.SetJsonType(JsonType.Object);
            foreach (var kv in prefs) j[kv.Key] = kv.Value is string s ? new JsonData(s) : new JsonData((int)kv.Value);
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, j.ToJson());
        }

        /// <summary>
        /// Every Set writes the whole file at once, while Unity keeps changes in memory until Save
        /// is called or the application quits.
        /// </summary>
        static void Set(string key, object value) { prefs[key] = value; Save(); }
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static void SetInt(string key, int value) => Set(key, value);
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
    }
}
