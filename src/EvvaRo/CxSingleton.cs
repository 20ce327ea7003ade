/*
 * Gives each concrete type T one lazily created instance, reached through Instance, and registers
 * it with SingletonMgr so that SingletonMgr.DestroyInstancesIfPosible can later tear it down by
 * calling DestroyInstance through reflection.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EvvaRo
{
    public abstract class CxSingleton<T> : ISingleton where T : class, ISingleton, new()
    {
        static T instance = null;
        static object locker = new object();

        protected CxSingleton()
        {
        }

        public static T Instance
        {
            get
            {
                lock (locker)
                {
                    if (instance == null)
                    {
                        instance = new T();
                        SingletonMgr.Add(instance);
                    }
                    return instance;
                }
            }
        }

        public static void DestroyInstance()
        {
            if (instance != null)
            {
                // The subclass hook runs before unregistering, and clearing the field lets the
                // next Instance read build a fresh object.
                instance.OnSingletonDestroy();
                SingletonMgr.Remove(instance);
                instance = null;
            }
        }

        public virtual void OnSingletonDestroy()
        { }
    }
}
