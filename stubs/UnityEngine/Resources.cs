// Stand-in for Unity's Resources folder and Instantiate: JSON prefabs/assets under Resources/, TextAssets, blank placeholders for art.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal byte[] data = new byte[0];
        public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { return data; } }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only runs the constructor, unlike Unity's CreateInstance, which also calls the new
        /// instance's Awake and OnEnable.
        /// </summary>
        public static ScriptableObject CreateInstance(Type t) { return (ScriptableObject)Activator.CreateInstance(t, true); }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }

    public static class Resources
    {
        /// <summary>The Resources folder; a setting (env UNITY_RESOURCES), by default Resources/ beside the program.</summary>
        public static string strRoot = Environment.GetEnvironmentVariable("UNITY_RESOURCES") ?? Path.Combine(AppContext.BaseDirectory, "Resources");
        static Dictionary<string, List<string>> index;
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] textExt = { ".txt", ".json", ".bytes", ".xml", ".csv" };
        static readonly string[] audioExt = { ".wav", ".mp3", ".ogg" };
        static readonly string[] imageExt = { ".png", ".jpg" };

        internal static void ClearCache() { cache.Clear(); index = null; }

        static List<string> Files(string path)
        {
            if (index == null)
            {
                index = new Dictionary<string, List<string>>();
                if (Directory.Exists(strRoot))
                    foreach (string f in Directory.GetFiles(strRoot, "*", SearchOption.AllDirectories))
                    {
                        string rel = Path.GetRelativePath(strRoot, f).Replace('\\', '/');
                        string key = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length).ToLowerInvariant();
                        List<string> l;
                        if (!index.TryGetValue(key, out l)) index[key] = l = new List<string>();
                        l.Add(f);
                    }
            }
            List<string> r;
            return index.TryGetValue(path.Replace('\\', '/').ToLowerInvariant(), out r) ? r : new List<string>();
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            string key = path + "|" + type.Name;
            Object o;
            if (cache.TryGetValue(key, out o) && o != null) return o;
            // Sound files give an empty AudioClip and picture files a blank 2x2 Texture2D or
            // Sprite, where Unity would load the file's actual audio or image data.
            foreach (string f in Files(path))
            {
                string ext = Path.GetExtension(f).ToLowerInvariant();
                if (ext == ".prefab" && type.IsAssignableFrom(typeof(GameObject))) o = PrefabLoader.LoadPrefab(f);
                else if (ext == ".asset" && (type == typeof(Object) || typeof(ScriptableObject).IsAssignableFrom(type))) o = PrefabLoader.LoadAsset(f);
                else if (textExt.Contains(ext) && type.IsAssignableFrom(typeof(TextAsset))) o = new TextAsset { data = File.ReadAllBytes(f) };
                else if (audioExt.Contains(ext) && type.IsAssignableFrom(typeof(AudioClip))) o = new AudioClip();
                else if (imageExt.Contains(ext) && (type == typeof(Object) || typeof(Texture).IsAssignableFrom(type))) o = new Texture2D(2, 2);
                else if (imageExt.Contains(ext) && type == typeof(Sprite)) o = new Sprite();
                if (o != null) { o.name = Path.GetFileNameWithoutExtension(f); break; }
            }
            // A missing asset of most types gives a blank placeholder named after the last part of
            // the path, where Unity's Resources.Load returns null. Only requests for Object,
            // TextAsset or a ScriptableObject type still get null here.
            if (o == null && type != typeof(Object) && type != typeof(TextAsset) && !typeof(ScriptableObject).IsAssignableFrom(type))
                o = Placeholder(path, type);
            if (o != null) cache[key] = o;
            return o;
        }

        /// <summary>Missing art: a blank object of the asked type with the asset's name.</summary>
        internal static Object Placeholder(string path, Type type)
        {
            string name = path.Split('/').Last();
            Object o = type == typeof(GameObject) ? new GameObject(name, true) : (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which unloads assets that nothing references;
        /// everything loaded stays in the cache until ClearCache.
        /// </summary>
        public static void UnloadUnusedAssets() { }
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which frees the asset's loaded data.
        /// </summary>
        public static void UnloadAsset(Object o) { }
    }

    /// <summary>Reads the JSON form of prefabs (.prefab) and ScriptableObjects (.asset); see design.md.</summary>
    internal static class PrefabLoader
    {
        class Node { public GameObject go; public JsonElement json; }

        internal static GameObject LoadPrefab(string file)
        {
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
            {
                List<Node> nodes = new List<Node>();
                GameObject root = Build(doc.RootElement.Clone(), null, nodes);
                foreach (Node n in nodes)
                {
                    JsonElement comps;
                    if (!n.json.TryGetProperty("components", out comps)) continue;
                    int i = 1;
                    foreach (JsonElement c in comps.EnumerateArray())
                    {
                        Component comp = n.go.components[i++];
                        foreach (JsonProperty p in c.EnumerateObject())
                            if (p.Name != "type") SetMember(comp, p.Name, p.Value, root);
                    }
                }
                return root;
            }
        }

        static GameObject Build(JsonElement j, Transform parent, List<Node> nodes)
        {
            JsonElement v;
            GameObject go = new GameObject(j.TryGetProperty("name", out v) ? v.GetString() : "GameObject", true);
            if (j.TryGetProperty("active", out v)) go.bActiveSelf = v.GetBoolean();
            if (j.TryGetProperty("tag", out v)) go.tag = v.GetString();
            if (j.TryGetProperty("layer", out v)) go.layer = v.GetInt32();
            if (parent != null) go.transform.SetParent(parent, false);
            if (j.TryGetProperty("localPosition", out v)) go.transform.localPosition = (Vector3)Convert(v, typeof(Vector3), null);
            if (j.TryGetProperty("localScale", out v)) go.transform.localScale = (Vector3)Convert(v, typeof(Vector3), null);
            if (j.TryGetProperty("localEulerAngles", out v)) go.transform.localEulerAngles = (Vector3)Convert(v, typeof(Vector3), null);
            if (j.TryGetProperty("components", out v))
                foreach (JsonElement c in v.EnumerateArray())
                {
                    string tn = c.GetProperty("type").GetString();
                    Type t = Engine.FindType(tn);
                    if (t == null) throw new Exception("prefab component type not found: " + tn);
                    Component comp = (Component)Activator.CreateInstance(t, true);
                    comp.Attach(go);
                    go.components.Add(comp);
                }
            nodes.Add(new Node { go = go, json = j });
            if (j.TryGetProperty("children", out v))
                foreach (JsonElement ch in v.EnumerateArray()) Build(ch, go.transform, nodes);
            return go;
        }

        internal static ScriptableObject LoadAsset(string file)
        {
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
            {
                Type t = Engine.FindType(doc.RootElement.GetProperty("m_Script").GetString());
                ScriptableObject so = ScriptableObject.CreateInstance(t);
                foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                    if (p.Name != "m_Script") SetMember(so, p.Name, p.Value, null);
                return so;
            }
        }

        static void SetMember(object target, string name, JsonElement value, GameObject root)
        {
            const BindingFlags bf = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, bf | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, Convert(value, f.FieldType, root)); return; }
                PropertyInfo p = t.GetProperty(name, bf | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite) { p.SetValue(target, Convert(value, p.PropertyType, root)); return; }
            }
            throw new Exception("no member " + name + " on " + target.GetType().FullName);
        }

        static object Convert(JsonElement v, Type t, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(int)) return v.GetInt32();
            if (t == typeof(long)) return v.GetInt64();
            if (t == typeof(float)) return v.GetSingle();
            if (t == typeof(double)) return v.GetDouble();
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.Number ? v.GetInt32() != 0 : v.GetBoolean();
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt32());
            if (t == typeof(Vector3) || t == typeof(Vector2) || t == typeof(Color) || t == typeof(Rect) || t == typeof(Vector4) || t == typeof(Quaternion))
            {
                float[] a = v.EnumerateArray().Select(e => e.GetSingle()).ToArray();
                float g(int i) => i < a.Length ? a[i] : (t == typeof(Color) ? 1f : 0f);
                if (t == typeof(Vector3)) return new Vector3(g(0), g(1), g(2));
                if (t == typeof(Vector2)) return new Vector2(g(0), g(1));
                if (t == typeof(Color)) return new Color(g(0), g(1), g(2), g(3));
                if (t == typeof(Vector4)) return new Vector4(g(0), g(1), g(2), g(3));
                if (t == typeof(Quaternion)) return Quaternion.Euler(g(0), g(1), g(2));
                return new Rect(g(0), g(1), g(2), g(3));
            }
            if (typeof(Object).IsAssignableFrom(t)) return Reference(v.GetString(), t, root);
            if (t.IsArray)
            {
                Type et = t.GetElementType();
                JsonElement[] items = v.EnumerateArray().ToArray();
                Array arr = Array.CreateInstance(et, items.Length);
                for (int i = 0; i < items.Length; i++) arr.SetValue(Convert(items[i], et, root), i);
                return arr;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = t.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(t);
                foreach (JsonElement e in v.EnumerateArray()) list.Add(Convert(e, et, root));
                return list;
            }
            MethodInfo implicitOp = t.GetMethods(BindingFlags.Static | BindingFlags.Public)
                .FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == t && m.GetParameters()[0].ParameterType == Primitive(v));
            if (implicitOp != null) return implicitOp.Invoke(null, new[] { Convert(v, Primitive(v), root) });
            object o = Activator.CreateInstance(t, true);
            foreach (JsonProperty p in v.EnumerateObject()) SetMember(o, p.Name, p.Value, root);
            return o;
        }

        static Type Primitive(JsonElement v)
        {
            if (v.ValueKind == JsonValueKind.String) return typeof(string);
            if (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False) return typeof(bool);
            if (v.ValueKind == JsonValueKind.Number) return v.GetRawText().Contains('.') ? typeof(float) : typeof(int);
            return null;
        }

        /// <summary>"#a/b[:Type]" is the object at that path inside the prefab, "@path" another Resources asset.</summary>
        static Object Reference(string s, Type t, GameObject root)
        {
            if (s.StartsWith("@")) return Resources.Load(s.Substring(1), t) ?? Resources.Placeholder(s.Substring(1), t);
            if (!s.StartsWith("#")) throw new Exception("bad reference " + s);
            string path = s.Substring(1), typeName = null;
            int colon = path.IndexOf(':');
            if (colon >= 0) { typeName = path.Substring(colon + 1); path = path.Substring(0, colon); }
            Transform tr = path == "" || path == "." ? root.transform : root.transform.Find(path);
            if (tr == null) throw new Exception("prefab " + root.name + ": no object at " + s);
            if (t == typeof(GameObject)) return tr.gameObject;
            if (t == typeof(Transform)) return tr;
            Type ct = typeName != null ? Engine.FindType(typeName) : t;
            Component c = tr.gameObject.GetComponent(ct);
            if (c == null) throw new Exception("prefab " + root.name + ": no " + ct.Name + " at " + s);
            return c;
        }
    }

    /// <summary>Instantiate: a deep copy of a tree; references inside it point at the copies.</summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return CloneAsset(original);
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = CopyTree(src, null, map);
            copy.name = src.name + "(Clone)";
            foreach (var kv in map.ToList())
                if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map);
            if (pos.HasValue) copy.transform.position = pos.Value;
            if (rot.HasValue) copy.transform.rotation = rot.Value;
            if (copy.activeInHierarchy) Engine.Activate(copy);
            return original is GameObject ? copy : (Object)map[original];
        }

        static Object CloneAsset(Object original)
        {
            Object o = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, o, new Dictionary<object, object>());
            o.name = original.name + "(Clone)";
            return o;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.name, false);
            go.bActiveSelf = src.bActiveSelf; go.tag = src.tag; go.layer = src.layer;
            map[src] = go; map[src.transform] = go.transform;
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.bDestroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.Attach(go);
                go.components.Add(n);
                map[c] = n;
            }
            foreach (Transform ch in src.transform.children) CopyTree(ch.gameObject, go.transform, map);
            return go;
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            // The stand-ins' own state is copied whole; the game's follows Unity's rule (public or [SerializeField]).
            if (f.DeclaringType.Assembly == typeof(Cloner).Assembly) return true;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return SerializableType(f.FieldType);
        }

        static bool SerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            if (t.IsValueType && (t.Namespace == "UnityEngine" || t.Assembly == typeof(Cloner).Assembly)) return true;
            return t.IsSerializable && !t.IsGenericType && !typeof(IDictionary).IsAssignableFrom(t) && !typeof(ICollection).IsAssignableFrom(t);
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
            if (src is Object && !(src is Component)) ((Object)dst).name = ((Object)src).name;
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            object m;
            if (v is Object) return map.TryGetValue(v, out m) ? m : v;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            if (v is Array)
            {
                Array a = (Array)v, r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList r = (IList)Activator.CreateInstance(t);
                foreach (object o in (IList)v) r.Add(CopyValue(o, map));
                return r;
            }
            if (v is ICollection || v is Delegate || !t.IsSerializable && t.Assembly != typeof(Cloner).Assembly) return v;
            object n = Activator.CreateInstance(t, true);
            CopyFields(v, n, map);
            return n;
        }
    }
}
