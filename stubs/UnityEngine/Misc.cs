// Stand-in for Unity's runtime services: Time, Debug, Input, Screen, Application, PlayerPrefs, and the plain components (Camera, colliders, renderers, audio, particles).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum KeyCode { None = 0, Escape = 27, Space = 32, Return = 13, Home = 278, Menu = 319, Mouse0 = 323 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get { return time; } }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt; deltaTime = dt * timeScale;
            time += deltaTime; unscaledTime += dt; realtimeSinceStartup += dt; frameCount++;
        }
        internal static void Reset() { deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = 0; frameCount = 0; timeScale = 1f; }
    }

    public static class Debug
    {
        /// <summary>Every error logged (LogError, LogException, exceptions in callbacks), for tests.</summary>
        public static readonly List<string> errors = new List<string>();
        /// <summary>Where the log goes; the console by default.</summary>
        public static Action<string> output = s => Console.WriteLine(s);
        /// <summary>
        /// Always true here, whatever the build; in Unity it is false in release players.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
        public static void Log(object m) { output(Str(m)); }
        public static void Log(object m, Object context) { Log(m); }
        public static void LogWarning(object m) { output("[warning] " + Str(m)); }
        public static void LogWarning(object m, Object context) { LogWarning(m); }
        public static void LogError(object m) { lock (errors) errors.Add(Str(m)); output("[error] " + Str(m)); }
        public static void LogError(object m, Object context) { LogError(m); }
        public static void LogException(Exception e) { LogError(e.ToString()); }
        public static void LogFormat(string f, params object[] a) { Log(string.Format(f, a)); }
        /// <summary>
        /// DrawLine and Break do nothing here; in the Unity editor they draw a line in the Scene
        /// view and pause play.
        /// </summary>
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
        public static void Break() { }
        static string Str(object m) { return m == null ? "Null" : m.ToString(); }
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
        public int tapCount;
    }

    /// <summary>Input for one frame, set by the host before Engine.Step and cleared after it.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        static readonly HashSet<int> down = new HashSet<int>(), up = new HashSet<int>(), held = new HashSet<int>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly List<Touch> touches = new List<Touch>();
        public static bool multiTouchEnabled = true;
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int i) { return touches[i]; }
        public static bool GetMouseButtonDown(int b) { return down.Contains(b); }
        public static bool GetMouseButtonUp(int b) { return up.Contains(b); }
        public static bool GetMouseButton(int b) { return held.Contains(b); }
        public static bool GetKeyDown(KeyCode k) { return keysDown.Contains(k); }
        /// <summary>
        /// GetKey reads the same set as GetKeyDown, so it is true only in the frame a key is
        /// pressed, not while it is held as in Unity, and GetKeyUp is always false.
        /// </summary>
        public static bool GetKey(KeyCode k) { return keysDown.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return false; }
        public static bool anyKeyDown { get { return keysDown.Count > 0 || down.Count > 0; } }
        /// <summary>The host presses the mouse button (and a touch) at a screen point for this frame.</summary>
        public static void Press(Vector3 screenPos) { mousePosition = screenPos; down.Add(0); held.Add(0); }
        /// <summary>The host releases the mouse button at a screen point.</summary>
        public static void Release(Vector3 screenPos) { mousePosition = screenPos; up.Add(0); held.Remove(0); }
        public static void PressKey(KeyCode k) { keysDown.Add(k); }
        /// <summary>Called after each frame: the presses of this frame are over.</summary>
        public static void EndFrame() { down.Clear(); up.Clear(); keysDown.Clear(); touches.Clear(); }
        internal static void Clear() { EndFrame(); held.Clear(); mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        public static int width = 640;
        public static int height = 1136;
        public static float dpi = 326f;
        public static bool fullScreen;
        public static int sleepTimeout;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Application
    {
        /// <summary>The save folder; a setting (env UNITY_PERSISTENT_DATA_PATH), by default persistent/ in the working folder.</summary>
        public static string persistentDataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? Path.GetFullPath("persistent");
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }
        /// <summary>The stand-in plays the game's Android phone (as the Java bridge does), so the back key works.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        /// <summary>
        /// False even though platform reports Android, where Unity would return true.
        /// </summary>
        public static bool isMobilePlatform { get { return false; } }
        public static string loadedLevelName { get; internal set; } = "";
        public static int loadedLevel { get; internal set; }
        public static int targetFrameRate = -1;
        public static bool runInBackground;
        public static string version = "1.0";
        /// <summary>
        /// Reachability is fixed at local network, and the screenshot and URL calls below only log.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static void LoadLevel(string name) { Engine.strPendingLevel = name; }
        public static void LoadLevel(int index) { Engine.strPendingLevel = index.ToString(); }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            Engine.strPendingLevel = name;
            return Engine.pendingAsync = new AsyncOperation();
        }
        /// <summary>Ends the player: OnApplicationQuit goes to the live scripts once, then the host stops.</summary>
        public static void Quit()
        {
            if (Engine.bQuitRequested) return;
            Debug.Log("[Engine] Application.Quit");
            Engine.bQuitRequested = true;
            Engine.SendToAll("OnApplicationQuit", null);
        }
        public static void CaptureScreenshot(string file) { Debug.Log("[Engine] CaptureScreenshot " + file); }
        public static void OpenURL(string url) { Debug.Log("[Engine] OpenURL " + url); }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool bDone; internal float fProgress;
        public bool isDone { get { return bDone; } }
        public float progress { get { return fProgress; } }
        public bool allowSceneActivation = true;
        public int priority;
    }

    /// <summary>PlayerPrefs kept in one JSON file under Application.persistentDataPath, written on each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string strFile;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null || strFile != FilePath)
                {
                    strFile = FilePath;
                    values = File.Exists(strFile)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(strFile))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }
        internal static void Reload() { values = null; }
        static void Set(string key, object v) { Values[key] = JsonSerializer.SerializeToElement(v); Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
        public static void SetInt(string key, int v) { Set(key, v); }
        public static void SetFloat(string key, float v) { Set(key, v); }
        public static void SetString(string key, string v) { Set(key, v); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int def)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? (int)e.GetDouble() : def;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float def)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : def;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string def)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : def;
        }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 1f;
        public float nearClipPlane = -10f;
        public float farClipPlane = 10f;
        public float fieldOfView = 60f;
        public float depth;
        public int cullingMask = -1;
        public Color backgroundColor = Color.black;
        public Rect rect = new Rect(0, 0, 1, 1);
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public static Camera main { get { GameObject go = GameObject.FindGameObjectWithTag("MainCamera"); return go == null ? null : go.GetComponent<Camera>(); } }
        public static Camera current { get { return main; } }
        public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }
        /// <summary>
        /// Projection is always orthographic, using orthographicSize and the screen aspect. Unlike
        /// Unity, the orthographic flag, fieldOfView and rect are ignored here.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 local = new Vector3((p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect, (p.y / Screen.height - 0.5f) * 2f * orthographicSize, p.z);
            return transform.TransformPoint(new Vector3(local.x / transform.lossyScale.x, local.y / transform.lossyScale.y, local.z / transform.lossyScale.z));
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Vector3.Scale(transform.InverseTransformPoint(p), transform.lossyScale);
            return new Vector3((l.x / (2f * orthographicSize * aspect) + 0.5f) * Screen.width, (l.y / (2f * orthographicSize) + 0.5f) * Screen.height, l.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
        public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }
        public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward); }
    }

    public class Collider : Component { public bool enabled = true; public bool isTrigger; }
    public class BoxCollider : Collider { public Vector3 center = Vector3.zero; public Vector3 size = Vector3.one; }
    public class Collider2D : Behaviour { public bool isTrigger; internal virtual bool Contains(Vector2 p) { return false; } }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 center = Vector2.zero;
        public Vector2 offset { get { return center; } set { center = value; } }
        internal override bool Contains(Vector2 p)
        {
            Vector3 l = transform.InverseTransformPoint(new Vector3(p.x, p.y, transform.position.z));
            return Mathf.Abs(l.x - center.x) <= size.x / 2f && Mathf.Abs(l.y - center.y) <= size.y / 2f;
        }
    }
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override bool Contains(Vector2 p) { return ((Vector2)transform.InverseTransformPoint(new Vector3(p.x, p.y, transform.position.z))).magnitude <= radius; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        /// <summary>
        /// Always null here; in Unity it is the Rigidbody2D attached to the hit collider.
        /// </summary>
        public Rigidbody2D rigidbody { get { return null; } }
        public static implicit operator bool(RaycastHit2D h) { return h.collider != null; }
    }
    public class Rigidbody2D : Component { }

    public static class Physics2D
    {
        /// <summary>The nearest enabled 2D collider of an active object under the ray's point.</summary>
        public static RaycastHit2D GetRayIntersection(Ray ray) { return GetRayIntersection(ray, Mathf.Infinity); }
        /// <summary>
        /// The ray's direction and the distance are ignored: only the origin's x and y are tested
        /// against each collider, whereas Unity casts along the ray up to the distance.
        /// </summary>
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance)
        {
            Vector2 p = ray.origin;
            Collider2D best = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && c.Contains(p))
                .OrderBy(c => c.transform.position.z).FirstOrDefault();
            return new RaycastHit2D { collider = best, point = p, distance = best == null ? 0 : best.transform.position.z - ray.origin.z };
        }
        public static Collider2D OverlapPoint(Vector2 p) { return GetRayIntersection(new Ray(new Vector3(p.x, p.y, -1000f), Vector3.forward)).collider; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Material material = new Material();
        public Material sharedMaterial { get { return material; } set { material = value; } }
    }
    public class Material : Object { public Color color = Color.white; public Texture mainTexture; }
    /// <summary>
    /// Find always returns a new shader with that name, whereas Unity returns null for an unknown
    /// name.
    /// </summary>
    public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }
    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture
    {
        public Texture2D(int w, int h) { width = w; height = h; }
        /// <summary>
        /// LoadImage decodes nothing and leaves width and height unchanged, returning true for any
        /// non-null data, and EncodeToPNG gives an empty array; Unity decodes and encodes the
        /// image.
        /// </summary>
        public bool LoadImage(byte[] data) { return data != null; }
        public byte[] EncodeToPNG() { return new byte[0]; }
    }
    public class Sprite : Object { public Texture2D texture; public Rect rect; public Bounds bounds = new Bounds(Vector3.zero, Vector3.one); }
    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
    }
    public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }
    public class ParticleSystem : Component
    {
        bool bPlaying;
        public bool playOnAwake = true;
        public bool loop;
        public float duration = 1f;
        public float startDelay;
        public float emissionRate = 10f;
        public bool isPlaying { get { return bPlaying; } }
        public bool isStopped { get { return !bPlaying; } }
        public void Play() { bPlaying = true; }
        public void Play(bool children) { Play(); }
        public void Stop() { bPlaying = false; }
        public void Stop(bool children) { Stop(); }
        /// <summary>
        /// Pause is the same as Stop here, so isStopped turns true, while in Unity a paused system
        /// is neither playing nor stopped. The children argument, Clear and Simulate have no
        /// effect.
        /// </summary>
        public void Pause() { bPlaying = false; }
        public void Clear() { }
        public void Simulate(float t) { }
    }
    public class AudioClip : Object { public float length; }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float volume = 1f;
        public float pitch = 1f;
        public float time;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop or Pause because the clip never advances here. The delay
        /// argument is ignored and PlayOneShot plays nothing, whereas Unity ends playback when a
        /// non-looping clip finishes.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Play(ulong delay) { Play(); }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
    }
    public class AudioListener : Behaviour { public static float volume = 1f; public static bool pause; }
    public static class Handheld
    {
        /// <summary>
        /// The movie is only logged and reported as played; Vibrate does nothing.
        /// </summary>
        public static bool PlayFullScreenMovie(string path, Color bg, FullScreenMovieControlMode mode) { Debug.Log("[Engine] movie " + path); return true; }
        public static void Vibrate() { }
    }
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier = Environment.MachineName;
        public static string deviceModel = "desktop";
        public static string deviceName = Environment.MachineName;
        public static string operatingSystem = Environment.OSVersion.ToString();
    }
}
