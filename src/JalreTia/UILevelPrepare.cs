using EvvaRo;
using MelsaNo;
using UnityEngine;

namespace JalreTia
{
    /// <summary>
    /// Level prepare window (WindowType.LevelPrepare): level goal, props to take, start.
    /// </summary>
    public class UILevelPrepare : MonoBehaviour
    {
        /// <summary>
        /// Passed to OpenNewWindow as its flag, so the values are window flags.
        /// </summary>
        public enum UIFromWhere
        {
            UILevelMap = Window.Modal,
        }

        /// <summary>
        /// The prop cell of that type, for the guide's arrow; null when the window has none.
        /// </summary>
        public Transform GetNeedGuideObjByType(EGamePropType type)
        {
            UIGamePropItemCtrl[] cells = GetComponentsInChildren<UIGamePropItemCtrl>();
            for (int i = 0; i < cells.Length; i++)
            {
                GoodBaseInfo info = cells[i].GetGoodBaseInfo();
                if (info != null && info.type == type)
                {
                    return cells[i].transform;
                }
            }
            return null;
        }
    }
}
