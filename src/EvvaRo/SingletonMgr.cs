/*
 * Keeps a list of the runtime types of live singletons, one entry per type, and can destroy them
 * all at once. Types marked IUnDestroyable are never added or removed. Destruction calls a public
 * static DestroyInstance on each recorded type, which for CxSingleton types calls back into
 * Remove; a flag turns those callbacks into no-ops while the list is being walked.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace EvvaRo
{
    public class SingletonMgr
    {
        static bool bIsDestroyAllInstanceIng = false;
        static List<System.Type> instances = new List<System.Type>();

        public static void DestroyInstancesIfPosible()
        {
            // Set before the loop so each DestroyInstance call into Remove returns false instead
            // of shrinking the list under the index; the list is cleared in one step afterwards.
            bIsDestroyAllInstanceIng = true;

            for (int i = 0; i < instances.Count; i++)
            {
                Type t = instances[i];
                // FlattenHierarchy lets the lookup find DestroyInstance when it is declared on a
                // generic base class such as CxSingleton<T>.
                System.Reflection.MethodInfo methodDestroyInstance = t.GetMethod("DestroyInstance", 
                    System.Reflection.BindingFlags.Static 
                    | System.Reflection.BindingFlags.Public
                    | System.Reflection.BindingFlags.FlattenHierarchy);

                methodDestroyInstance.Invoke(t, null);
            }
            instances.Clear();
            bIsDestroyAllInstanceIng = false;
        }

        public static bool Add(object obj)
        {
            if (obj is IUnDestroyable)
            {
                return false;
            }
            System.Type t = obj.GetType();
            if (instances.Contains(t))
            {
                Debug.LogError("duplicated..." + t.Name);
                return false;
            }
            instances.Add(t);
            return true;
        }

        public static bool Remove(object obj)
        {
            if (bIsDestroyAllInstanceIng)
            {
                return false;
            }
            if (obj is IUnDestroyable)
            {
                return false;
            }
            System.Type t = obj.GetType();
            if (instances.Contains(t))
            {
                instances.Remove(t);
                return true;
            }
            Debug.Log("-----------------------移除Singleton失败：" + t.Name);
            return false;
        }
    }
}
