// Stand-in for Unity's WWW/WWWForm (real HTTP), AssetBundle, immediate-mode GUI, and the Android Java bridge (classes under stubs/Android).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
        public void AddField(string name, int value) { AddField(name, value.ToString()); }
        public byte[] data { get { return new FormUrlEncodedContent(fields).ReadAsByteArrayAsync().Result; } }
    }

    /// <summary>A request that runs in the background; a coroutine waits for it with `yield return www`.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;
        byte[] result = new byte[0];
        string strError;
        public string url { get; private set; }

        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            task = Task.Run(async () =>
            {
                try
                {
                    if (url.StartsWith("file://")) { result = File.ReadAllBytes(url.Substring(7)); return; }
                    HttpResponseMessage r = form == null ? await client.GetAsync(url)
                        : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                    result = await r.Content.ReadAsByteArrayAsync();
                    if (!r.IsSuccessStatusCode) strError = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
                catch (Exception e) { strError = e.GetBaseException().Message; }
            });
        }
        public bool isDone { get { return task.IsCompleted; } }
        /// <summary>
        /// Only 0 or 1 in this stub; Unity's WWW reports fractional progress while the download
        /// runs.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get { return isDone ? strError : null; } }
        public string text { get { return isDone ? System.Text.Encoding.UTF8.GetString(result) : ""; } }
        public byte[] bytes { get { return isDone ? result : new byte[0]; } }
        public AssetBundle assetBundle { get { return isDone && strError == null ? new AssetBundle { name = Path.GetFileName(url) } : null; } }
        /// <summary>
        /// Does nothing here, whereas Unity's Dispose aborts a running request and frees its data.
        /// </summary>
        public void Dispose() { }
    }

    /// <summary>Unity's packed asset format is not read here: a bundle holds blank placeholders under any name.</summary>
    public class AssetBundle : Object
    {
        public Object mainAsset { get { return new GameObject(name); } }
        public static AssetBundle CreateFromFile(string path) { return File.Exists(path) ? new AssetBundle { name = Path.GetFileName(path) } : null; }
        public static AssetBundle CreateFromMemoryImmediate(byte[] data) { return new AssetBundle(); }
        /// <summary>
        /// Always false in this stub, unlike Unity, which reports whether the bundle holds an asset
        /// of that name.
        /// </summary>
        public bool Contains(string name) { return false; }
        public Object Load(string name) { return Resources.Placeholder(name, typeof(GameObject)); }
        public Object Load(string name, Type type) { return Resources.Placeholder(name, type); }
        /// <summary>
        /// Frees nothing here; Unity releases the bundle's data and, when passed true, the objects
        /// loaded from it.
        /// </summary>
        public void Unload(bool all) { }
    }

    public class GUIStyle { }
    public class GUISkin : Object { }
    public static class GUI
    {
        public static GUISkin skin;
        public static Color color = Color.white;
        /// <summary>
        /// Draws nothing and always returns false, whereas Unity draws the button and returns true
        /// on the frame it is clicked.
        /// </summary>
        public static bool Button(Rect r, string text) { return false; }
        public static void Label(Rect r, string text) { }
    }
    public static class GUILayout
    {
        /// <summary>
        /// Never reports a click, unlike Unity's layout button.
        /// </summary>
        public static bool Button(string text, params object[] options) { return false; }
        public static void Label(string text, params object[] options) { }
    }

    /// <summary>A Java class of stubs/Android found by its full name; unknown classes log and return defaults.</summary>
    public class AndroidJavaObject : IDisposable
    {
        internal Type type;
        internal object instance;
        internal readonly string strClass;
        internal AndroidJavaObject(Type t, object inst, string name) { type = t; instance = inst; strClass = name; }
        public AndroidJavaObject(string className, params object[] args)
        {
            strClass = className;
            type = Engine.FindType(className);
            if (type == null) Debug.Log("[Android] no class " + className);
            else instance = Activator.CreateInstance(type, args);
        }
        public void Call(string method, params object[] args) { Invoke(instance, method, args); }
        public T Call<T>(string method, params object[] args) { return Wrap<T>(Invoke(instance, method, args)); }
        public void CallStatic(string method, params object[] args) { Invoke(null, method, args); }
        public T CallStatic<T>(string method, params object[] args) { return Wrap<T>(Invoke(null, method, args)); }
        public T GetStatic<T>(string field) { return Wrap<T>(Field(field, null)); }
        public T Get<T>(string field) { return Wrap<T>(Field(field, instance)); }
        /// <summary>
        /// Releases nothing, unlike Unity, which frees the underlying Java reference.
        /// </summary>
        public void Dispose() { }

        object Field(string name, object target)
        {
            if (type == null) return null;
            FieldInfo f = type.GetField(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);
            if (f != null) return f.GetValue(target);
            PropertyInfo p = type.GetProperty(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);
            return p == null ? null : p.GetValue(target);
        }

        object Invoke(object target, string method, object[] args)
        {
            args = args ?? new object[0];
            MethodInfo m = type == null ? null : type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance)
                .FirstOrDefault(mi => mi.Name == method && mi.IsStatic == (target == null) && Fits(mi.GetParameters(), args));
            if (m == null) { Debug.Log("[Android] " + strClass + "." + method + " not found"); return null; }
            return m.Invoke(target, args);
        }

        static bool Fits(ParameterInfo[] ps, object[] args)
        {
            if (ps.Length != args.Length) return false;
            for (int i = 0; i < ps.Length; i++)
                if (args[i] != null && !ps[i].ParameterType.IsInstanceOfType(args[i])) return false;
            return true;
        }

        static T Wrap<T>(object v)
        {
            if (v == null) return default(T);
            if (typeof(T) == typeof(AndroidJavaObject) && !(v is AndroidJavaObject)) return (T)(object)new AndroidJavaObject(v.GetType(), v, v.GetType().FullName);
            return (T)v;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(Engine.FindType(className), null, className)
        {
            if (type == null) Debug.Log("[Android] no class " + className);
        }
    }

    /// <summary>The Java side's way back into the game: UnitySendMessage(object, method, text), delivered on the next frame.</summary>
    public static class UnityPlayerBridge
    {
        public static void UnitySendMessage(string objectName, string method, string text)
        {
            Engine.RunOnMainThread(() =>
            {
                GameObject go = GameObject.Find(objectName);
                if (go == null) Debug.Log("[Android] UnitySendMessage: no object " + objectName);
                else go.SendMessage(method, text);
            });
        }
    }
}
