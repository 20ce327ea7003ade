/*
 * Builds the science list window. On Start it creates one UIScienceCell per non-null entry from
 * StaticScience, parents it to objWrapContent and links each cell back to this view.
 * GetNeedGuideItem gives the player guide an upgrade button to point at, and the close button
 * shuts the ScienceShow window.
 */
using UnityEngine;
using System.Collections.Generic;
using EvvaRo;

namespace JalreTia
{
    public class UIScience : MonoBehaviour
    {
        public GameObject objScienceItem;
        public GameObject objWrapContent;
        [HideInInspector]
        public List<UIScienceCell> sciencecellList = new List<UIScienceCell>();
        void Start()
        {
            RefreshInfo();
        }

        void Update()
        {

        }


        void RefreshInfo()
        {
            List<ScienceItemInfo> sciencelist = SingletonMono<StaticScience>.Instance.GetScienceInfo();

            if (sciencelist != null)
            {
                // Walks the list from the end, so the last science entry is created first and sits
                // first in sciencecellList.
                for (int i = (sciencelist.Count - 1); i >= 0; i--)
                {
                    if (sciencelist[i] != null)
                    {
                        GameObject obj = GameObject.Instantiate(objScienceItem, this.transform.position, this.transform.rotation) as GameObject;
                        obj.transform.parent = objWrapContent.transform;
                        // Reset after reparenting so each cell keeps its prefab size.
                        obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                        UIScienceCell cell = obj.GetComponent<UIScienceCell>();
                        if (cell != null)
                        {
                            cell.monter = this;
                            cell.RefreshInfo(sciencelist[i]);
                            sciencecellList.Add(cell);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Returns the upgrade button of the first cell whose GetBtnUpTransform is non-null, which
        /// only a Science_Green cell gives. Returns null when no such cell exists.
        /// </summary>
        public Transform GetNeedGuideItem()
        {
            for (int i = 0; i < sciencecellList.Count; i++)
            {
                if (sciencecellList[i].GetBtnUpTransform() != null)
                {
                    return sciencecellList[i].GetBtnUpTransform();
                }
            }
            return null;
        }

        public void BtnClickCloseMyself()
        {
            CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.ScienceShow);
        }
    }

}
