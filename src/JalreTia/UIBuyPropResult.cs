/*
 * Fills a purchase-result popup from a GoodBaseInfo and a success flag, and decides where the
 * confirm button leads. RefreshInfo sets the icon, an optional "x3" badge, a success or failure
 * title, the good's name or a currency-shortage hint, and which of the success and failure panels
 * is shown. BtnClickConfirm reads the bResult that RefreshInfo stored. On failure it closes this
 * popup and the gold mall window and opens the diamond mall as a modal window; on success it only
 * closes this popup.
 */
using EvvaRo;
using EvvaRo.Pay;
using UnityEngine;
using Jaltalia.SDK;

namespace JalreTia
{
    public class UIBuyPropResult : MonoBehaviour
    {
        private GoodBaseInfo baseinfo = null;
        public UISprite spriteGood;
        public UILabel lableBuyNumber;
        public UILabel lableContext;
        public UILabel lableTitle;
        public GameObject objSucced;
        public GameObject objFail;

        /// <summary>
        /// Defaults to false, so pressing confirm before any RefreshInfo call takes the failure
        /// route.
        /// </summary>
        private bool bResult = false;

        /// <summary>
        /// RefreshInfo sets this to 3 only for gold-paid game props; for other goods it keeps its
        /// earlier value.
        /// </summary>
        private int iBuyNumber = 1;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void RefreshInfo(GoodBaseInfo baseinfo, bool bResult)
        {
            // Stored before the null check, so a null baseinfo still changes what the confirm
            // button does, even though nothing on screen is updated.
            this.bResult = bResult;

            if (baseinfo != null)
            {
                this.baseinfo = baseinfo;

                if (spriteGood != null)
                {
                    //刷新图标
                    spriteGood.spriteName = baseinfo.spriteName;
                }
                if (lableBuyNumber != null)
                {
                    //刷新购买数目
                    if (baseinfo.bGameProp && baseinfo.payType == MelsaNo.EPaymentType.Payment_Gold)
                    {
                        NGUITools.SetActive(lableBuyNumber.gameObject, true);
                        lableBuyNumber.text = "x3";
                        iBuyNumber = 3;
                    }
                    else
                        NGUITools.SetActive(lableBuyNumber.gameObject, false);
                }
                // This text is overwritten by the bResult block below, so the final text is the
                // good's name on success and a shortage hint on failure.
                if (lableContext != null)
                {
                    //商品名称
                    lableContext.text = baseinfo.goodName;
                }
                if (lableTitle != null)
                {
                    //title刷新
                    if (bResult)
                    {
                        lableTitle.text = "购买成功";
                    }
                    else
                    {
                        lableTitle.text = "购买失败";
                    }
                }
                if (lableContext != null)
                {
                    if (bResult)
                    {
                        lableContext.text = baseinfo.goodName;
                    }
                    else
                    {
                        // The hint depends on payType: gold payment gets the gold-shortage hint,
                        // and every other payment type gets the diamond-shortage hint.
                        if (baseinfo.payType == MelsaNo.EPaymentType.Payment_Gold)
                            lableContext.text = "金币不足，可通关关卡或前往兑换商店获得金币";
                        else
                            lableContext.text = "钻石不足，可前往兑换商店获得钻石";
                    }
                }
                // Exactly one of the success and failure objects ends up active.
                if (bResult)
                {
                    NGUITools.SetActive(objSucced, true);
                    NGUITools.SetActive(objFail, false);
                }
                else
                {
                    NGUITools.SetActive(objSucced, false);
                    NGUITools.SetActive(objFail, true);
                }
            }
        }

        public void BtnClickCloseMyself()
        {
            CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.BuyPropResult);
        }

        public void BtnClickConfirm()
        {
            if (!bResult)
            {
                CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.BuyPropResult);
                CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.MallGotGold);
                // The new window is created modal with style None, and is opened only after the
                // style is set.
                Window win_newG = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.MallGotDiamonld, Window.Modal);
                win_newG.style = WindowActionStyle.None;
                win_newG.Open();
            }
            else
            {
                CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.BuyPropResult);
            }
        }


    }
}
