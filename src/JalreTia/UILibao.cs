using EvvaRo;
using EvvaRo.Pay;
using UnityEngine;

namespace JalreTia
{
    /// <summary>
    /// Gift pack window (WindowType.UILibao and UILibaoNew): shows the pack of its pay point and
    /// buys it through the pay SDK, as the diamond shop does; what a paid pack gives is decided in
    /// AYXduandai.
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

        //礼包的计费点："05"超值礼包，"06"土豪礼包，"07"新手礼包
        public string strPayPoint = "05";
        //本窗口的类型，关闭时用
        public WindowType windowType = WindowType.UILibao;

        public UILabel lableName;
        public UILabel lableContext;
        public UILabel lablePrice;
        public UISprite spriteGood;

        void Start()
        {
            RefreshInfo();
        }

        public void RefreshInfo()
        {
            MelsaNo.EGamePropType type = PublicFunction.ThirdPropType2LocalPropType(strPayPoint);
            foreach (GoodBaseInfo info in SingletonMono<StaticMallMgr>.Instance.items)
            {
                if (info != null && info.type == type)
                {
                    if (lableName != null)
                    {
                        lableName.text = info.goodName;
                    }
                    if (lableContext != null)
                    {
                        lableContext.text = info.strContext;
                    }
                    if (lablePrice != null)
                    {
                        lablePrice.text = "￥" + info.fPrice.ToString() + ".00";
                    }
                    if (spriteGood != null)
                    {
                        spriteGood.spriteName = info.spriteName;
                    }
                    break;
                }
            }
        }

        public void BtnClickBuyItem()
        {
            //寻找支付脚本
            GameObject gm = GameObject.FindWithTag("MainCamera");
            if (gm != null)
            {
                AYXduandai pay = gm.GetComponent<AYXduandai>();
                if (pay != null)
                {
                    pay.SendPayMsg(strPayPoint);
                }
            }
            BtnClickCloseMyself();
        }

        public void BtnClickCloseMyself()
        {
            CxSingleton<WindowManager>.Instance.CloseWindow(windowType);
        }
    }
}
