/*
 * Builds the list for the shop that sells items for diamonds. Start instantiates one objCoinItem
 * clone for each non-null good returned by StaticMallMgr, parents it under objWrapContent and
 * links each UICoinCell back to this panel. When the player taps a cell, that cell stores itself
 * in curCell. A server reply passed to ReceiveServerMsg is then forwarded to that cell.
 */
using System.Collections.Generic;
using EvvaRo;
using EvvaRo.Pay;
using UnityEngine;
using Jaltalia.SDK;

namespace JalreTia
{
    public class UICoin : MonoBehaviour
    {
        public GameObject objCoinItem;

        public GameObject objWrapContent;

        [HideInInspector]
        public UICoinCell curCell;

        // Use this for initialization
        void Start()
        {
            RefreshInfo();
        }

        // Update is called once per frame
        void Update()
        {

        }

        private void RefreshInfo()
        {
            //获取钻石对应的各种商品
            List<GoodBaseInfo> listDis = SingletonMono<StaticMallMgr>.Instance.GetPropsByTypeDiamonld();

            if (listDis != null)
            {
                //刷新相应的显示
                {
                    //生成相应数量的obj
                    for (int i = listDis.Count - 1; i >= 0; i--)
                    {
                        if (listDis[i] != null)
                        {
                            GameObject obj = GameObject.Instantiate(objCoinItem, transform.position, transform.rotation) as GameObject;
                            // Setting transform.parent keeps the world position, so the
                            // localPosition read on the next lines is relative to objWrapContent.
                            obj.transform.parent = objWrapContent.transform;
                            //调整大小
                            obj.transform.localScale = new Vector3(1f, 1f, 1f);
                            //调整位置
                            obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y - i, obj.transform.localPosition.z);

                            UICoinCell cell = obj.GetComponent<UICoinCell>();
                            if (cell != null)
                            {
                                // Without this back-link the cell ignores buy taps, because its
                                // BtnClickBuyItem requires a non-null monther.
                                cell.monther = this;

                                cell.RefreshInfo(listDis[i]);
                            }
                        }
                    }
                }
            }
        }

        public void BtnClickCloseMyself()
        {
            CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.MallGotGold);
        }

        public void ReceiveServerMsg(bool bSuccess)
        {
            // If no cell has been tapped yet, curCell is null and the reply is dropped.
            if (curCell != null)
            {
                curCell.ReceiveServerMsg(bSuccess);
            }
        }



    }
}
