using EvvaRo;
using UnityEngine;

namespace JalreTia
{
    /// <summary>
    /// Gift pack window (WindowType.UILibao and UILibaoNew).
    /// </summary>
    public class UILibao : MonoBehaviour
    {
        /// <summary>
        /// Passed to OpenNewWindow as its flag, so the values are window flags.
        /// </summary>
        public enum UIFromWhere
        {
            UILevelMap = Window.Modal,
        }
    }
}
