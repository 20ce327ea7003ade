using UnityEngine;

namespace EvvaRo
{
    /// <summary>
    /// MonoBehaviour singleton. Instance takes the live object of T, else instantiates the
    /// [Prefab] path from Resources (the prefab holds the inspector data), else makes a bare
    /// GameObject with T. The object is kept across scene loads.
    /// Declares no Awake, Start or OnDestroy: subclasses declare their own.
    /// </summary>
    public abstract class SingletonMono<T> : MonoBehaviour, ISingleton where T : SingletonMono<T>
    {
        static T instance = null;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    T obj = Object.FindObjectOfType<T>();
                    if (obj == null)
                    {
                        obj = Create();
                    }
                    // T's Awake may already have asked for Instance and registered it.
                    if (instance == null)
                    {
                        instance = obj;
                        SingletonMgr.Add(instance);
                        Object.DontDestroyOnLoad(instance.gameObject);
                    }
                }
                return instance;
            }
        }

        static T Create()
        {
            T obj = null;
            object[] attrs = typeof(T).GetCustomAttributes(typeof(PrefabAttribute), true);
            if (attrs.Length > 0)
            {
                GameObject prefab = Resources.Load(((PrefabAttribute)attrs[0]).path, typeof(GameObject)) as GameObject;
                if (prefab != null)
                {
                    GameObject go = Object.Instantiate(prefab) as GameObject;
                    obj = go.GetComponent<T>();
                    if (obj == null)
                    {
                        obj = go.AddComponent<T>();
                    }
                }
            }
            if (obj == null)
            {
                obj = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return obj;
        }

        /// <summary>
        /// Called by SingletonMgr through reflection.
        /// </summary>
        public static void DestroyInstance()
        {
            if (instance != null)
            {
                instance.OnSingletonDestroy();
                SingletonMgr.Remove(instance);
                Object.Destroy(instance.gameObject);
                instance = null;
            }
        }

        public virtual void OnSingletonDestroy()
        { }

        /// <summary>
        /// Only makes sure the instance exists; the Instance getter that reached it has done so.
        /// </summary>
        public void Init()
        { }
    }
}
