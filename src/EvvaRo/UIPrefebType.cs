/*
 * An inspector entry mapping a WindowType to a UI prefab name and path.
 */
using UnityEngine;
using System;
using MelsaNo;



namespace EvvaRo
{
    [System.Serializable]
    public class UIPrefebType
    {
        public WindowType type;
        public string uiname;
        public string path;
    }    
}
