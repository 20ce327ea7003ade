/*
 * Base behaviour for UI windows: finds components on child objects by path and wires a close
 * button to the window manager. The instance lookup and InitCloseButton put "Camera/Anchor/Panel/"
 * in front of the given path, and closing passes eWindowType, which subclasses set, to
 * WindowManager.CloseWindow.
 */
using UnityEngine;

namespace EvvaRo
{
   public class MonoWindowBase:MonoBehaviour
    {
       protected const string PREFIX = "Camera/Anchor/Panel/";
       protected WindowType eWindowType;

       public T GetComponent<T>(string pathWithoutPrefix) where T : MonoBehaviour
       {
           return GetComponent<T>(this.transform, PREFIX + pathWithoutPrefix);
       }

       public static T GetComponent<T>(Transform transform, string path) where T : MonoBehaviour
       {
           Transform trans = null;
           // An empty or null path means the component on the given transform itself; a failed
           // child or component lookup logs an error and returns null.
           if (string.IsNullOrEmpty(path))
           {
               trans = transform;
           }
           else
           {
               trans = transform.FindChild(path);
               if (trans == null)
               {
                   Debug.LogError("invalid path");

                   return null;
               }
           }
           T component = trans.GetComponent<T>();
           if (component == null)
           {
               Debug.LogError("invalid path or Component not exist!!");
               return null;
           }
           return component;
       }

       protected virtual void InitCloseButton(string name)
       {
           Transform btnClose = this.transform.FindChild(PREFIX + name);
           UIEventListener.Get(btnClose.gameObject).onClick
               += BtnCloseHandle;
       }

       protected virtual void BtnCloseHandle(GameObject go)
       {
           CxSingleton<WindowManager>.Instance.CloseWindow(this.eWindowType);
       }
    }
}
