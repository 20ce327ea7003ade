/*
 * Keeps at most one live Window per WindowType. initWithUIPrefebTypes records a resource path for
 * each type, GetOrLoadPrefabByType turns a path into a cached prefab on first use, and
 * OpenNewWindow instantiates that prefab and registers the resulting Window. OpenWindow,
 * GetWindow, ToggleWindow and CloseWindow read or change that registry, and onSceneSwitch empties
 * it. Initialization must come first, since OpenNewWindow returns null until it has run. Toasts
 * build a fresh window on each call and never enter the registry.
 */
namespace EvvaRo
{
    using MelsaNo;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    internal class WindowManager : CxSingleton<WindowManager>, IUnDestroyable
    {
        /// <summary>
        /// Set by the first initWithUIPrefebTypes call, even with an empty array; a second call
        /// only logs an error and changes nothing.
        /// </summary>
        private bool bInit;
        private Dictionary<WindowType, string> prefabStringMap = new Dictionary<WindowType, string>();
        /// <summary>
        /// Cache of loaded prefabs; only successful loads are stored, so a failed path is retried
        /// on every request.
        /// </summary>
        private Dictionary<WindowType, GameObject> prefebMap = new Dictionary<WindowType, GameObject>();
        /// <summary>
        /// An entry may hold null after a failed creation; OpenNewWindow replaces such an entry on
        /// the next attempt.
        /// </summary>
        private Dictionary<WindowType, Window> windows = new Dictionary<WindowType, Window>();

        public void initWithUIPrefebTypes(UIPrefebType[] types)
        {
            if (this.bInit)
            {
                Debug.LogError("重复初始化。。。");
            }
            else
            {
                foreach (UIPrefebType t in types)
                {
                    if (this.prefabStringMap.ContainsKey(t.type))
                    {
                        Debug.Log("重复的类型。。。");
                        continue;
                    }
                    this.prefabStringMap.Add(t.type, t.path);
                }
                this.bInit = true;
            }
        }

        /// <summary>
        /// Preloads every configured prefab from the UI asset bundle; Dictionary.Add throws on an
        /// existing key, so this has to run before GetOrLoadPrefabByType has cached any type.
        /// </summary>
        private void InitUIPrefabFromAssetBundle()
        {
            AssetBundle assetBundle = SingletonMono<StaticAssetBundleMgr>.Instance.GetAssetBundleByType(EAssetBundleType.AB_UIPrefab);
            if (assetBundle != null)
            {
                foreach (KeyValuePair<WindowType, string> current in this.prefabStringMap)
                {
                    string name = this.GetUIPrefabName(current.Value);
                    if (assetBundle.Contains(name))
                    {
                        this.prefebMap.Add(current.Key, assetBundle.Load(name) as GameObject);
                        Debug.Log("Succed load UIprefab from ad! name =" + name);
                    }
                    else
                    {
                        Debug.Log("Get UIprefab from AssetBundle Error! name = " + current.Value);
                    }
                }
                // Unload(false) frees the bundle but keeps the prefabs already loaded from it
                // usable.
                assetBundle.Unload(false);
            }
        }

        /// <summary>
        /// Drops the first ten characters of the configured path to form the bundle asset name; a
        /// shorter path makes Substring throw ArgumentOutOfRangeException.
        /// </summary>
        private string GetUIPrefabName(string strFilePath) =>
            strFilePath.Substring(10);

        public void onSceneSwitch(string strTargetSceneName)
        {
            // Only the references are dropped; Close is not called on each window here.
            this.windows.Clear();
            Window.OnSceneSwitch();
        }

        /// <summary>
        /// Uses the default flag Window.AutoDepth (0x10), the same default as OpenNewWindow and
        /// ShowToast.
        /// </summary>
        public Window OpenWindow(WindowType eType) =>
            this.OpenWindow(eType, Window.AutoDepth);

        /// <summary>
        /// An already registered window is returned as is, without calling Open again; only a newly
        /// created one is opened.
        /// </summary>
        public Window OpenWindow(WindowType eType, int nFlag)
        {
            Window window = this.GetWindow(eType);
            if (window != null)
            {
                return window;
            }
            window = this.OpenNewWindow(eType, nFlag);
            if (window != null)
            {
                window.Open();
            }
            return window;
        }

        public Window GetWindow(WindowType eType)
        {
            Window window;
            if (this.windows.ContainsKey(eType) && this.windows.TryGetValue(eType, out window))
            {
                return window;
            }
            return null;
        }

        /// <summary>
        /// Any registered entry counts as open, so the call closes it and returns null; otherwise
        /// it opens with the default flag.
        /// </summary>
        public Window ToggleWindow(WindowType eType)
        {
            if (this.windows.ContainsKey(eType))
            {
                this.CloseWindow(eType);
                return null;
            }
            return this.OpenWindow(eType);
        }

        public bool IsWindowOpend(WindowType eType) =>
            this.windows.ContainsKey(eType);

        public bool CloseWindow(WindowType nType)
        {
            Window window;
            // The entry is removed before Close runs, so IsWindowOpend already reports false while
            // the window closes; an unregistered type returns false.
            if (this.windows.ContainsKey(nType) && this.windows.TryGetValue(nType, out window))
            {
                this.windows.Remove(nType);
                window.Close();
                return true;
            }
            return false;
        }

        public Window OpenNewWindow(WindowType eType) =>
            this.OpenNewWindow(eType, Window.AutoDepth);

        public Window OpenNewWindow(WindowType eType, int flag)
        {
            // Creates and registers a window without opening it; before initialization it triggers
            // StaticWorldObject initialization and returns null instead.
            if (!this.bInit)
            {
                Debug.LogError("Windows config never init!!");
                SingletonMono<StaticWorldObject>.Instance.Init();
                return null;
            }
            if (this.windows.ContainsKey(eType) && (this.windows[eType] != null))
            {
                return this.windows[eType];
            }
            Window window = this.InitializeNewWindowByType(eType, flag);
            this.windows[eType] = window;
            return window;
        }

        /// <summary>
        /// Returns null when no prefab can be found or loaded; otherwise instantiates the prefab
        /// through NGUITools.AddChild with a null parent and wraps it with the requested flag.
        /// </summary>
        private Window InitializeNewWindowByType(WindowType eType, int flag)
        {
            GameObject prefab = this.GetOrLoadPrefabByType(eType);
            if (prefab != null)
            {
                GameObject go = NGUITools.AddChild(null, prefab);
                return new Window(eType, go, flag);
            }
            Debug.LogWarning("intend to create window from unkown type:" + eType);
            return null;
        }

        /// <summary>
        /// Checks the cache first, then loads from Resources by the configured path; a type with no
        /// configured path returns null without a warning.
        /// </summary>
        private GameObject GetOrLoadPrefabByType(WindowType eType)
        {
            GameObject prefab = null;
            if (this.prefebMap.ContainsKey(eType))
            {
                this.prefebMap.TryGetValue(eType, out prefab);
                return prefab;
            }
            string path = string.Empty;
            if (this.prefabStringMap.TryGetValue(eType, out path))
            {
                prefab = Resources.Load(path) as GameObject;
                if (prefab == null)
                {
                    Debug.LogWarning("加载UI预制失败 路径:" + path);
                    return null;
                }
                this.prefebMap.Add(eType, prefab);
            }
            return prefab;
        }

        /// <summary>
        /// These static helpers bypass the registry, so IsWindowOpend and CloseWindow never see the
        /// objects they create or destroy.
        /// </summary>
        public static void ForceDestoryWindow(GameObject window)
        {
            if (window != null)
            {
                NGUITools.Destroy(window);
            }
        }

        public static GameObject ForceOpenWindow(GameObject parent, GameObject prefeb) =>
            NGUITools.AddChild(parent, prefeb);

        public static void Toast(string msg)
        {
            CxSingleton<WindowManager>.Instance.ShowToast(null, msg);
        }

        public void ShowToast(string msg)
        {
            this.ShowToast(null, msg);
        }

        /// <summary>
        /// Creates a new toast on every call instead of going through OpenNewWindow, so several
        /// toasts can exist at once.
        /// </summary>
        public void ShowToast(string title, string msg)
        {
            Window window = this.InitializeNewWindowByType(WindowType.UIToast, Window.AutoDepth);
            if (window != null)
            {
                Toast toast = window.GetComponent<Toast>(null);
                if (toast != null)
                {
                    toast.label.text = msg;
                    toast.window = window;
                    window.style = WindowActionStyle.None;
                    window.Open();
                }
            }
        }
    }
}
