/*
 * One prop slot in battle. The owner sets the good, the count held and the lock state, then calls
 * RefreshInfo, which shows a locked, buy, count or selected state. Start subscribes to
 * PlayerInfo.gamePropChgEvent and OnDestroy unsubscribes; a change for this slot's type updates
 * the count and redraws the slot. Tapping with none in stock opens the buy window. Tapping with
 * stock toggles the selection and tells BattleMgr to apply or cancel the prop.
 */
using EvvaRo;
using UnityEngine;
using Jaltalia.SDK;

namespace JalreTia
{
    public class UIGamePropItemCtrl : MonoBehaviour
    {
        public UISprite spriteLocked;
        public UISprite spriteProp;
        public GameObject objNeedBuy;
        public GameObject objCanUse;
        public UILabel lableHaveNo;
        public UISprite spriteSelected;

        private GoodBaseInfo goodBaseInfo = null;
        private int iHave = 0;
        /// <summary>
        /// Starts locked, so the slot stays blank until SetPlayerLocked is called with a non-zero
        /// value.
        /// </summary>
        private bool bLocked = true;
        [HideInInspector]
        private bool bSelected = false;

        // Use this for initialization
        void Start()
        {
            CxSingleton<PlayerInfo>.Instance.gamePropChgEvent += new PlayerInfo.OnGamePropChanged(OnGamePropChg);
        }

        // Update is called once per frame
        void Update()
        {

        }

        void OnDestroy()
        {
            // Removing works with a new delegate instance because C# delegates compare equal when
            // target and method match. Without this line, PlayerInfo would keep calling a
            // destroyed slot.
            CxSingleton<PlayerInfo>.Instance.gamePropChgEvent -= new PlayerInfo.OnGamePropChanged(OnGamePropChg);
        }

        public void SetGoodBaseInfo(GoodBaseInfo baseinfo)
        {
            goodBaseInfo = baseinfo;
        }

        public GoodBaseInfo GetGoodBaseInfo()
        {
            return goodBaseInfo;
        }

        public void SetPlayerHave(int iHave)
        {
            this.iHave = iHave;
        }

        public int GetPlayerHave()
        {
            return iHave;
        }

        /// <summary>
        /// 0 means locked; any other value, including negatives, means unlocked.
        /// </summary>
        public void SetPlayerLocked(int iLocked)
        {
            if (iLocked == 0)
            {
                bLocked = true;
            }
            else
            {
                bLocked = false;
            }
        }

        public void RefreshInfo()
        {
            // Nothing is drawn unless all these references and goodBaseInfo are set; spriteLocked
            // is optional.
            if (objCanUse != null && objNeedBuy != null && lableHaveNo != null && spriteSelected != null && spriteProp!=null && goodBaseInfo != null)
            {
                // This method only ever hides the lock sprite and never activates it.
                if (!bLocked && spriteLocked != null)
                {
                    NGUITools.SetActive(spriteLocked.gameObject, false);
                }

                if (iHave > 0)
                {
                    NGUITools.SetActive(objCanUse, true);
                    NGUITools.SetActive(objNeedBuy, false);

                    // The count label and the selected mark are never shown together.
                    if (!bSelected)
                    {
                        NGUITools.SetActive(lableHaveNo.gameObject, true);
                        NGUITools.SetActive(spriteSelected.gameObject, false);

                        lableHaveNo.text = iHave.ToString();
                    }
                    else
                    {
                        NGUITools.SetActive(lableHaveNo.gameObject, false);
                        NGUITools.SetActive(spriteSelected.gameObject, true);
                    }
                }
                else
                {
                    NGUITools.SetActive(objCanUse, false);
                    NGUITools.SetActive(objNeedBuy, true);
                }

                spriteProp.spriteName = goodBaseInfo.spriteName;

                // This check comes last so that a lock overrides every state set above, including
                // clearing the icon.
                if (bLocked)
                {
                    NGUITools.SetActive(objCanUse, false);
                    NGUITools.SetActive(objNeedBuy, false);
                    NGUITools.SetActive(lableHaveNo.gameObject, false);
                    NGUITools.SetActive(spriteSelected.gameObject, false);
                    spriteProp.spriteName = string.Empty;
                }
            }
            
        }

        public void BtnClkBuyProp()
        {
            Window win_buy = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.BuyProp, Window.Modal);
            win_buy.style = WindowActionStyle.None;

            // The good is passed to the buy window before Open, so it shows the right item when it
            // appears.
            UIBuyProp ctrl = win_buy.gameObject.GetComponent<UIBuyProp>();
            if (ctrl != null)
            {
                ctrl.RefreshInfo(goodBaseInfo);
            }

            win_buy.Open();
        }

        public void BtnClkUseProp()
        {
            if (iHave <= 0)
            {
                BtnClkBuyProp();
                return;
            }

            //道具状态转换
            bSelected = !bSelected;

            //发送使用道具消息
            if (bSelected)
            {
                CxSingleton<BattleMgr>.Instance.UseGameProp(goodBaseInfo.type, true);
            }
            else
            {
                CxSingleton<BattleMgr>.Instance.UseGameProp(goodBaseInfo.type, false);
            }

            //刷新显示
            RefreshInfo();

            // The guide is told about the tap only on the toggle path, not when the tap falls
            // through to the buy window.
            SingletonMono<PlayerGuide>.Instance.OnClickFuncBtn(MelsaNo.GuidBtnType.BtnUseProp);
        }

        /// <summary>
        /// iSender is the new count for this type, e.g. a new count of 0 switches the slot to the
        /// buy state. bSelected is left as it was.
        /// </summary>
        private void OnGamePropChg(MelsaNo.EGamePropType type, int iSender)
        {
            if (goodBaseInfo != null && goodBaseInfo.type == type)
            {
                SetPlayerHave(iSender);

                RefreshInfo();
            }
        }


    }
}
