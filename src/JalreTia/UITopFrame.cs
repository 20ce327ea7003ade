/*
 * Drives the top bar that shows the player's health, gold and diamonds, read from the PlayerInfo
 * singleton. Start fills the labels, subscribes to PlayerInfo's three change events and starts a
 * once-a-second timer for the health refill countdown. OnDestroy removes the same handlers. Health
 * changes are written straight to the label, while gold and diamond changes set a target that
 * Update counts toward over about one second. Button handlers open modal shop, health-purchase and
 * pack windows through WindowManager, and the ChgScale methods replay a scale tween on the
 * matching icon.
 */
using UnityEngine;
using System;
using EvvaRo;

namespace JalreTia
{
    public class UITopFrame : MonoBehaviour
    {
        public UILabel lable_Health;
        public UILabel lable_Gold;
        public UILabel lable_Diamonld;
        public UILabel lable_lefttime;
        public UISprite spriteHealth;
        public UISprite spriteGold;
        public UISprite spriteDiamonld;
        public GameObject objXinshouLibao;

        /// <summary>
        /// Each currency has its own animation state: the elapsed time, whether a count-up is
        /// running, the start value and the target. The First flags record whether a change event
        /// has arrived yet.
        /// </summary>
        private float fTimeloseGold = 0;
        private bool bGoldChg = false;

        private bool bGoldFirst = true;
        private bool bDiamonldFirst = true;

        private float fTimeloseDiamonld = 0;
        private bool bDiamonldChg = false;
        
        private int iWantGold = 0;
        private int iOldGold = 0;

        private int iWantDiamonld = 0;
        private int iOldDiamonld = 0;

        /// <summary>
        /// 初始化
        /// </summary>
        void Start()
        {
            // This call runs before any value is read, so whatever it changes in health already
            // shows in the first label text.
            PlayerInfo.Instance.CalulateHealthAdd(System.DateTime.Now); 
            lable_Health.text = PlayerInfo.Instance.GetPlayerHealth().ToString();
            lable_Gold.text = PlayerInfo.Instance.GetPlayerGoldNumber().ToString();
            // The amount shown here is the starting value for the first gold count-up.
            iOldGold = PlayerInfo.Instance.GetPlayerGoldNumber();

            lable_Diamonld.text = PlayerInfo.Instance.GetPlayerDiamonld().ToString();
            iOldDiamonld = PlayerInfo.Instance.GetPlayerDiamonld();
            PlayerInfo.Instance.healthChgEvent += OnHealthChg;
            PlayerInfo.Instance.goldChgEvent += OnGoldChg;
            PlayerInfo.Instance.diamonldChgEvent += OnDiamonldChg;
            // The flag is cleared right after use, so RefreshHealthAddTime runs once for each time
            // it is set.
            if (PlayerInfo.Instance.bFullHealthFight)
            {
                PlayerInfo.Instance.RefreshHealthAddTime();
                PlayerInfo.Instance.bFullHealthFight = false;
            }
            
            RefreshXinshouLibao();
            // The timer calls the method by its name string, so renaming StartRefreshLeftTime
            // stops the countdown without any compile error. The zero delay updates the label at
            // once.
            InvokeRepeating("StartRefreshLeftTime", 0.0f, 1f);

        }

        public void RefreshXinshouLibao()
        {
            bool bVisible = true;
            // The pack object is hidden only when the key exists and holds 1. A missing key or any
            // other stored value leaves it visible.
            if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("xinshoulibao"))
            {
                if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("xinshoulibao") == 1)
                {
                    bVisible = false;
                }
            }
            else
            {
                bVisible = true;
            }
            if (objXinshouLibao != null)
            {
                NGUITools.SetActive(objXinshouLibao, bVisible);
            }
        }
        /// <summary>
        /// 更新时做的事情
        /// </summary>
        void Update()
        {
            UpdateGoldChg();
            UpdateDiamondChg();
        }
        /// <summary>
        /// 金币数量变化
        /// </summary>
        void UpdateGoldChg()
        {
            if (bGoldChg)
            {
                if (fTimeloseGold < 1.0f)
                {
                    fTimeloseGold += Time.deltaTime;
                    if (lable_Gold != null)
                    {
                        // Mathf.Lerp clamps the fraction to 0..1, so the count runs for about one
                        // second. For example, counting from 100 to 200, the label reads 150 after
                        // half a second, formatted with no decimals.
                        lable_Gold.text = Mathf.Lerp(iOldGold, iWantGold, fTimeloseGold).ToString("F0");
                    }
                }
                else
                {
                    if (lable_Gold != null)
                    {
                        // Once a full second has passed, the exact target is written, covering a
                        // last lerp frame that stopped short of it. The timer is then reset for
                        // the next change.
                        lable_Gold.text = iWantGold.ToString();
                        bGoldChg = false;
                        fTimeloseGold = 0.0f;
                    }
                }
            }
        }
        /// <summary>
        /// 钻石数量变化
        /// </summary>
        void UpdateDiamondChg()
        {
            if (bDiamonldChg)
            {
                if (fTimeloseDiamonld < 1.0f)
                {
                    fTimeloseDiamonld += Time.deltaTime;
                    if (lable_Diamonld != null)
                    {
                        // This is the same one-second clamped count-up as gold, using the diamond
                        // fields.
                        lable_Diamonld.text = Mathf.Lerp(iOldDiamonld, iWantDiamonld, fTimeloseDiamonld).ToString("F0");
                    }
                }
                else
                {
                    if (lable_Diamonld != null)
                    {
                        lable_Diamonld.text = iWantDiamonld.ToString();
                        bDiamonldChg = false;
                        fTimeloseDiamonld = 0.0f;
                    }
                }
            }
        }
        void OnDestroy()
        {
            // Without removing these handlers, the PlayerInfo events would keep references to this
            // destroyed component and go on calling its handlers.
            PlayerInfo.Instance.healthChgEvent -= OnHealthChg;
            PlayerInfo.Instance.goldChgEvent -= OnGoldChg;
            PlayerInfo.Instance.diamonldChgEvent -= OnDiamonldChg;
        }
        /// <summary>
        /// 刷新体力剩余的时间 
        /// </summary>
        void StartRefreshLeftTime()
        {
            if (lable_lefttime != null)
            {
                int iSeconds = PlayerInfo.Instance.RefreshHealthLeftTime();
                // Zero or less is treated as full health, so the label reads FULL instead of a
                // countdown.
                if (iSeconds <= 0)
                {
                    lable_lefttime.text = "FULL";
                }
                else
                {
                    lable_lefttime.text = SecondsToString(iSeconds);
                }
            }
        }

        public void RefreshTili()
        {
            if (lable_Health != null)
            {
                lable_Health.text = PlayerInfo.Instance.GetPlayerHealth().ToString();
            }
        }
        /// <summary>
        /// 秒数转为：XX:XX
        /// </summary>
        /// <param name="iLeftSeconds"></param>
        /// <returns></returns>
        private string SecondsToString(int iLeftSeconds)
        {
            string strResult = string.Empty;
            if (iLeftSeconds > 0)
            {
                // Minutes are not wrapped into hours: 125 gives 02:05 and 3600 gives 60:00. Values
                // of 0 or less return an empty string.
                int iMins = iLeftSeconds / 60;
                int iSeconds = iLeftSeconds % 60;
                string strMins = iMins.ToString();
                if (iMins <= 9)
                {
                    strMins = "0" + strMins;
                }
                string strSec = iSeconds.ToString();
                if (iSeconds <= 9)
                {
                    strSec = "0" + strSec;
                }
                strResult = strMins + ":" + strSec;

            }
            return strResult;
        }
        /// <summary>
        /// 体力变化回调
        /// </summary>
        /// <param name="iSender"></param>
        private void OnHealthChg(int iSender)
        {
            // Health has no count-up; the event's value is shown at once.
            lable_Health.text = iSender.ToString();
        }
        /// <summary>
        /// 金币变化回调
        /// </summary>
        /// <param name="iSender"></param>
        private void OnGoldChg(int iSender)
        {
            // On the first event the start value stays the one read in Start. On later events the
            // previous target becomes the new start, so the count begins from the last announced
            // amount rather than from the number currently on screen.
            if (bGoldFirst)
            {
                bGoldFirst = false;
            }
            else 
            {
                iOldGold = iWantGold;
            }
            iWantGold = iSender;
            bGoldChg = true;
        }
        /// <summary>
        /// 钻石变化回调
        /// </summary>
        /// <param name="iSender"></param>
        void OnDiamonldChg(int iSender)
        {
            if (bDiamonldFirst)
            {
                bDiamonldFirst = false;
            }
            else
            {
                iOldDiamonld = iWantDiamonld;
            }
            iWantDiamonld = iSender;
            bDiamonldChg = true;
        }

        /// <summary>
        /// 打开购买金币界面
        /// </summary>
        public void BtnClickOpenMallGold()
        {
            // Each purchase button follows the same steps: create the window as modal, set its
            // style to None, then open it.
            EvvaRo.Window w = WindowManager.Instance.OpenNewWindow(WindowType.MallGotGold, Window.Modal);
            w.style = WindowActionStyle.None;
            w.Open();
        }
        /// <summary>
        /// 打开购买钻石界面
        /// </summary>
        public void BtnClickOpenMallDiamonld()
        {
            EvvaRo.Window w = WindowManager.Instance.OpenNewWindow(WindowType.MallGotDiamonld, Window.Modal);
            w.style = WindowActionStyle.None;
            w.Open();
        }
        /// <summary>
        /// 打开购买体力界面
        /// </summary>
        public void BtnClickOpenHealthBuy()
        {
            EvvaRo.Window w = WindowManager.Instance.OpenNewWindow(WindowType.BuyPropLife, Window.Modal);
            w.style = WindowActionStyle.None;
            EvvaRo.GoodBaseInfo goodinfo = StaticMallMgr.Instance.GetHealthProp();
            // The window is opened only when a health item is found. Its UIBuyLife component, if
            // present, is filled with that item before Open.
            if (goodinfo != null)
            {
                UIBuyLife buylife = w.gameObject.GetComponent<UIBuyLife>();
                if (buylife != null)
                {
                    buylife.RefreshInfo(goodinfo);
                }
                w.Open();
            }
        }
        /// <summary>
        /// 打开礼包界面
        /// </summary>
        public void BtnClickOpenLibao()
        {
            EvvaRo.Window w = WindowManager.Instance.OpenNewWindow(WindowType.UILibao, Window.Modal);
            w.style = WindowActionStyle.None;
            w.Open();
        }
        public void BtnClickOpenLibaoNew()
        {
            EvvaRo.Window w = WindowManager.Instance.OpenNewWindow(WindowType.UILibaoNew, Window.Modal);
            w.style = WindowActionStyle.None;
            w.Open();
        }
        /// <summary>
        /// 播放体力数量变换效果
        /// </summary>
        public void ChgScaleHealth()
        {
            if (spriteHealth != null)
            {
                TweenScale ts = spriteHealth.gameObject.GetComponent<TweenScale>();
                if (ts != null)
                {
                    // Resetting first makes each call replay the scale pulse from the start, even
                    // when an earlier one is still running or has finished.
                    ts.ResetToBeginning();
                    ts.PlayForward();
                }
            }
        }
        /// <summary>
        /// 播放金币数量变化效果
        /// </summary>
        public void ChgScaleGold()
        {
            if (spriteGold != null)
            {
                TweenScale ts = spriteGold.gameObject.GetComponent<TweenScale>();
                if (ts != null)
                {
                    ts.ResetToBeginning();
                    ts.PlayForward();
                }
            }
        }
        /// <summary>
        /// 播放钻石数量变化效果
        /// </summary>
        public void ChgScaleDiamonld()
        {
            if (spriteDiamonld != null)
            {
                TweenScale ts = spriteDiamonld.gameObject.GetComponent<TweenScale>();
                if (ts != null)
                {
                    ts.ResetToBeginning();
                    ts.PlayForward();
                }
            }
        }
    }
}
