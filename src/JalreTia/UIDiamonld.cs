/*
 * Panel for diamond packs bought with real money. Start asks the server for the current time,
 * starts an analytics task and builds one UIDiamonldCell per non-null good from StaticMallMgr's
 * RMB list, keeping each cell in listCell. RefreshInfoByType re-renders only the cells whose good
 * has a given type, so their description can switch to the non-first-charge text. Closing through
 * the button marks the analytics task as failed before closing the window.
 */
using System;
using System.Collections.Generic;
using EvvaRo;
using EvvaRo.Pay;
using UnityEngine;
using Jaltalia.SDK;

namespace JalreTia
{
    public class UIDiamonld : MonoBehaviour
    {
        public GameObject objCoinItem;

        public GameObject objWrapContent;

        /// <summary>
        /// Each RefreshInfo call appends new cells, and nothing in this class clears the list.
        /// </summary>
        public List<UIDiamonldCell> listCell = new List<UIDiamonldCell>();

        // Use this for initialization
        void Start()
        {
            SingletonMono<BCNet.BCGameHttp>.Instance.RequestServerTimeNow_new();
            //埋点：启动任务
            BridavexAndroidUtils.getInstance().startTask("钻石购买", "充值");

            RefreshInfo();
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void RefreshInfoByType(MelsaNo.EGamePropType type)
        {
            for (int i = 0; i < listCell.Count; i++)
            {
                // GetGoodType reads the cell's stored baseinfo. Every cell in the list got one
                // from RefreshInfo with a non-null good before it was added.
                if (listCell[i].GetGoodType() == type)
                {
                    listCell[i].RefreshInfo();
                }
            }
        }

        public void RefreshInfo()
        {
            //获取人民币购买的各种商品
            List<GoodBaseInfo> listDis = SingletonMono<StaticMallMgr>.Instance.GetPropsByTypeRMB();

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
                            obj.transform.parent = objWrapContent.transform;
                            //调整大小
                            obj.transform.localScale = new Vector3(1f, 1f, 1f);
                            //调整位置
                            obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y - i, obj.transform.localPosition.z);

                            UIDiamonldCell cell = obj.GetComponent<UIDiamonldCell>();
                            if (cell != null)
                            {
                                cell.RefreshInfo(listDis[i]);

                                listCell.Add(cell);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Orders goods by ascending fPrice, e.g. a price of 6 sorts before 30. If either side is
        /// null, the two count as equal.
        /// </summary>
        private int CompareByPrice(GoodBaseInfo a, GoodBaseInfo b)
        {
            if (a != null && b != null)
            {
                return (a.fPrice.CompareTo(b.fPrice));
            }
            return 0;
        }

        public void BtnClickCloseMyself()
        {
            //埋点：任务失败(用户直接退出)
            BridavexAndroidUtils.getInstance().failTask("钻石购买", "充值");
            CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.MallGotDiamonld);
        }



    }
}
