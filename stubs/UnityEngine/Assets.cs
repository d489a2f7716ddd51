// Stand-in for Unity's asset side: Resources (reading the Resources/ folder), the plain prefab
// format and its field binding, PlayerPrefs kept in one JSON file, SceneManager with the host's
// scene builders, JsonUtility, and the asset types (TextAsset, Sprite, Texture2D, AudioClip).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Texture : Object
    {
        public int width { get; internal set; } = 1;
        public int height { get; internal set; } = 1;
    }

    public class Texture2D : Texture
    {
        internal byte[] bytes = Array.Empty<byte>();
        internal Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// Unlike Unity, which encodes the pixels as a PNG, this stub hands back the bytes last
        /// given to LoadImage or read from a file, so a JPG stays a JPG and a texture made with
        /// this constructor gives an empty array.
        /// </summary>
        public byte[] EncodeToPNG() => bytes;

        /// <summary>Takes the bytes of a picture file; a PNG keeps its size in its header (IHDR).</summary>
        public bool LoadImage(byte[] data)
        {
            bytes = data;
            // Unity decodes PNG and JPG and returns false for data it cannot decode; this stub
            // keeps the bytes undecoded, takes a new size only from a PNG header, leaves a JPG at
            // its old size and returns true for any non-empty data.
            if (data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            }
            return data.Length > 0;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        /// <summary>
        /// Unity cuts the sprite from the texture by rect and places it by pivot; this stub ignores
        /// both and only keeps the texture and its name.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture?.name };
    }

    public class AudioClip : Object { }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        /// <summary>The file found for each path asked for, so a path is searched for once.</summary>
        internal static readonly Dictionary<string, string> files = new Dictionary<string, string>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            if (files.TryGetValue(path, out var found)) return Asset(found, path, type);
            // Only what was packed with the game, as in the Android player: files written at run time are not seen.
            var dir = Path.Combine(EngineHost.ResourcesPath, Path.GetDirectoryName(path) ?? "");
            // Where several files share the asked-for name with different extensions, this stub
            // takes the first in sorted order.
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault() : null;
            return file != null ? Asset(files[path] = file, path, type) : null;
        }

        public static Object[] LoadAll(string path)
        {
            var dir = Path.Combine(EngineHost.ResourcesPath, path);
            if (!Directory.Exists(dir)) return Array.Empty<Object>();
            return Directory.GetFiles(dir).OrderBy(f => f)
                .Select(f => Asset(f, path + "/" + Path.GetFileNameWithoutExtension(f), typeof(Object))).Where(o => o != null).ToArray();
        }

        static Object Asset(string file, string path, Type type)
        {
            var ext = Path.GetExtension(file).ToLowerInvariant();
            string key = path + ext + (ext == ".png" || ext == ".jpg" ? ":" + (type == typeof(Sprite) ? "sprite" : "texture") : "");
            if (!cache.TryGetValue(key, out var asset))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                switch (ext)
                {
                    case ".prefab": asset = Prefab.Build(JsonNode.Parse(File.ReadAllText(file)), null, true); Prefab.BindTree((GameObject)asset); break;
                    case ".json": case ".txt": asset = new TextAsset { text = File.ReadAllText(file), name = name }; break;
                    case ".png": case ".jpg":
                        var tex = new Texture2D { name = name, bytes = File.ReadAllBytes(file) };
                        asset = type == typeof(Sprite) ? Sprite.Create(tex, default, default) : tex; break;
                    case ".ogg": case ".wav": case ".mp3": asset = new AudioClip { name = name }; break;
                    default: return null;
                }
                cache[key] = asset;
            }
            if (asset is GameObject go && type != typeof(Object) && type != typeof(GameObject))
                return go.components.FirstOrDefault(c => type.IsInstanceOfType(c));
            return type.IsInstanceOfType(asset) ? asset : null;
        }
    }

    /// <summary>
    /// The plain prefab format: a JSON object {"name", "tag", "active", "components": [{"type",
    /// "fields": {...}} ...], "children": [...]}. Field values: numbers, strings, booleans, [x,y,z]
    /// for vectors, "@path/in/tree" (or "@path:Type") for an object of the same prefab ("@/Root/path" for one of the scene), "res:Path"
    /// for an asset under Resources, and arrays of those. An Animator component carries "states".
    /// </summary>
    public static class Prefab
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var t)) return t;
            t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name) ?? a.GetTypes().FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x)))
                .FirstOrDefault(x => x != null);
            return types[name] = t ?? throw new ArgumentException("no component type " + name);
        }

        /// <summary>Builds an object tree from prefab data, inactive and unwired: the caller binds it.</summary>
        public static GameObject Build(JsonNode node, Transform parent, bool asset)
        {
            var go = new GameObject((string)node["name"] ?? "GameObject", asset || parent != null);
            go.isAsset = asset;
            if (node["tag"] != null) go.tag = (string)node["tag"];
            if (node["active"] != null) go.activeSelfField = (bool)node["active"];
            var t = go.transform;
            if (node["position"] is JsonArray p) t.localPosition = Vec(p);
            if (node["scale"] is JsonArray s) t.localScale = Vec(s);
            if (node["size"] is JsonArray z) t.sizeDeltaField = Vec(z);
            if (parent != null) { t.parentField = parent; parent.children.Add(t); }
            pendingFields[go] = new List<(Component, JsonObject)>();
            foreach (var cn in node["components"]?.AsArray() ?? new JsonArray())
            {
                var type = FindType((string)cn["type"]);
                var c = type == typeof(Transform) || type == typeof(RectTransform) ? go.transform : ComponentOf(go, type) ?? go.AddInternal((Component)Activator.CreateInstance(type, true));
                if (c is Behaviour b && cn["enabled"] != null) b.enabledField = (bool)cn["enabled"];
                if (c is Animator an && cn["states"] is JsonArray st) an.Configure(st, cn["default"] != null ? (string)cn["default"] : null);
                if (cn["fields"] is JsonObject fo) pendingFields[go].Add((c, fo));
            }
            foreach (var ch in node["children"]?.AsArray() ?? new JsonArray()) Build(ch, t, asset);
            return go;
        }

        static readonly Dictionary<GameObject, List<(Component, JsonObject)>> pendingFields = new Dictionary<GameObject, List<(Component, JsonObject)>>();

        static Component ComponentOf(GameObject go, Type t) => go.components.FirstOrDefault(c => t.IsInstanceOfType(c));

        internal static Vector3 Vec(JsonArray a) => new Vector3((float)a[0], (float)a[1], a.Count > 2 ? (float)a[2] : 0);

        /// <summary>Sets the data's field values, then binds each unset engine-type field of the
        /// tree's scripts to the child named like the field (created with the component if missing).</summary>
        public static void BindTree(GameObject root)
        {
            foreach (var g in Lifecycle.All(root).ToList())
                if (pendingFields.TryGetValue(g, out var list))
                {
                    pendingFields.Remove(g);
                    foreach (var (c, fo) in list)
                        foreach (var kv in fo)
                        {
                            var f = Cloner.ScriptFields(c.GetType()).FirstOrDefault(x => x.Name == kv.Key);
                            if (f != null) f.SetValue(c, Value(kv.Value, f.FieldType, root, g));
                            else if (c.GetType().GetProperty(kv.Key) is PropertyInfo pi) pi.SetValue(c, Value(kv.Value, pi.PropertyType, root, g));
                            else throw new ArgumentException($"{c.GetType().Name} has no field {kv.Key}");
                        }
                }
            foreach (var g in Lifecycle.All(root).ToList())
                foreach (var c in g.components.ToArray())
                {
                    if (c.GetType().Assembly == typeof(Object).Assembly) continue;
                    foreach (var f in Cloner.ScriptFields(c.GetType()))
                    {
                        if (!Cloner.IsSerialized(f) || !IsBindable(f.FieldType) || f.GetValue(c) is Object o && o != null) continue;
                        f.SetValue(c, Child(g, f.Name, f.FieldType));
                    }
                }
        }

        /// <summary>Engine and plug-in types are bound; the game's own scripts are set by data only.</summary>
        static bool IsBindable(Type t) => t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)
            && (t.Assembly == typeof(Object).Assembly || t.Assembly.GetName().Name == "Plugins");

        static Object Child(GameObject g, string name, Type type)
        {
            var t = Lifecycle.All(g).Skip(1).FirstOrDefault(x => x.name == name)?.transform;
            if (t == null)
            {
                var n = new GameObject(name, true) { isAsset = g.isAsset };
                t = n.transform;
                t.parentField = g.transform; g.transform.children.Add(t);
            }
            return Of(t.gameObject, type);
        }

        static Object Of(GameObject g, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object)) return g;
            if (type == typeof(Transform) || type == typeof(RectTransform)) return g.transform;
            return ComponentOf(g, type) ?? g.AddInternal((Component)Activator.CreateInstance(type, true));
        }

        /// <summary>"@/Root/child" names an object of the scene being built, from its root.</summary>
        static Transform SceneObject(string path)
        {
            var names = path.Split('/', 2);
            var r = EngineHost.roots.FirstOrDefault(g => g.name == names[0])?.transform;
            return r == null || names.Length == 1 ? r : r.Find(names[1]);
        }

        static object Value(JsonNode v, Type type, GameObject root, GameObject self)
        {
            if (v == null) return null;
            if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = v.AsArray().Select(x => Value(x, et, root, self)).ToList();
                if (type.IsArray) { var a = Array.CreateInstance(et, items.Count); for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i); return a; }
                var l = (IList)Activator.CreateInstance(type); foreach (var x in items) l.Add(x); return l;
            }
            if (type == typeof(Vector3) || type == typeof(Vector2)) { var p = Vec(v.AsArray()); return type == typeof(Vector2) ? (object)(Vector2)p : p; }
            if (type == typeof(Color)) { var a = v.AsArray(); return new Color((float)a[0], (float)a[1], (float)a[2], a.Count > 3 ? (float)a[3] : 1); }
            if (v is JsonValue jv && jv.TryGetValue<string>(out var s))
            {
                if (s.StartsWith("@"))
                {
                    var parts = s.Substring(1).Split(':');
                    var t = parts[0] == "" ? root.transform : parts[0].StartsWith("/") ? SceneObject(parts[0].Substring(1)) : root.transform.Find(parts[0]);
                    if (t == null) throw new ArgumentException($"prefab {root.name}: no object {parts[0]}");
                    return Of(t.gameObject, parts.Length > 1 ? FindType(parts[1]) : type);
                }
                if (s.StartsWith("res:")) return Resources.Load(s.Substring(4), type);
                if (type.IsEnum) return Enum.Parse(type, s);
                if (type == typeof(string)) return s;
            }
            return v.Deserialize(type);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, string> Values => values ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

        internal static void Reload() => values = null;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static string GetString(string key) => Values.TryGetValue(key, out var v) ? v : "";
        public static void SetString(string key, string value) => Values[key] = value;
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();
        /// <summary>
        /// Values reach the file only here; unlike Unity, which also saves on quit, changes made
        /// without a later Save are lost.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, Options));
        }

        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        /// <summary>
        /// Unlike Unity's JsonUtility, which writes public and [SerializeField] fields but no
        /// properties, this writes public fields and public properties and leaves out private
        /// fields.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), Options);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal class Load : AsyncOperation { internal string scene; internal int frames; }
        internal static Load pending;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            // Unlike Unity, which logs an error and returns null for a scene it cannot load, this
            // stub throws.
            if (!EngineHost.SceneBuilders.ContainsKey(sceneName)) throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded");
            return pending = new Load { scene = sceneName };
        }

        /// <summary>Progress rises to 0.9 over a few frames; the switch waits for allowSceneActivation.</summary>
        internal static void Advance()
        {
            var p = pending;
            if (p == null) return;
            p.frames++;
            // Progress goes 0.3, 0.6, then 0.9 on the third frame, in fixed steps and not by the
            // work done as in Unity.
            p.progressField = Math.Min(0.9f, p.frames * 0.3f);
            if (p.progressField < 0.9f || !p.allowSceneActivation) return;
            pending = null;
            EngineHost.LoadScene(p.scene);
            p.progressField = 1;
            p.done = true;
        }
    }
}
