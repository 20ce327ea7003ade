/*
 * Drives a collapsible menu panel and its badges. Awake and Start show or animate the rank button
 * depending on level progress and player-guide steps. Update refreshes the science and rank badges
 * every tenth frame. BtnClickShowItems toggles the menu by playing three tweens forward or back.
 * Opening also adds a shield object under objFather whose click closes the menu again, and bOpend
 * keeps both paths in step. The other handlers open windows, some gated by level progress, or hand
 * off to the player guide, the rank request or an Android helper.
 */
using UnityEngine;
using EvvaRo;
using JalreTia;
using MelsaNo;
using Jaltalia.SDK;
using BCNet;



namespace UIControl
{
    public class UIPopFrame2
        : MonoBehaviour
    {
        public TweenRotation tweenRotation;
        public TweenPosition tweenPosition;
        public TweenPosition tweenPosition_shu;
        public TweenPosition tweenPosScience;
        public GameObject objButton;
        public GameObject objFather;
        public GameObject objRankTotal;
        public UISprite spriteTotal;
        public UISprite spriteScience;
        public GameObject objRankLittleRed;
        public UILabel lableRankTimes;

        /// <summary>
        /// True while the menu is open. Both close paths check it and reset it, so the tweens are
        /// not reversed twice.
        /// </summary>
        private bool bOpend = false;
        private bool bShowScienceRed = false;
        /// <summary>
        /// Frame counter for UpdateLittleRed; the badge refresh runs when it reaches 10.
        /// </summary>
        int iUpdateHz = 0;

        UIButton _shieldButton;
        /// <summary>
        /// Shield created by the last open, destroyed by either close path.
        /// </summary>
        GameObject objBackground;
        /// <summary>
        /// Base y values for tweenPosition_shu, shifted by a screen-shape offset each time the menu
        /// opens.
        /// </summary>
        float fFromY_shu = -410.0f;
        float fToY_shu = 10.0f;
        void Awake()
        {
            // The rank button stays hidden until iMaxLvOpen reaches 3.
            if (CxSingleton<PlayerLevelInfo>.Instance.iMaxLvOpen < 3)
            {
                NGUITools.SetActive(objRankTotal, false);
            }
            else
            {
                NGUITools.SetActive(objRankTotal, true);
            }

            if (tweenPosScience != null)
            {
                // The science tween only runs once the guide step "scienceex2" is closed.
                if (SingletonMono<PlayerGuide>.Instance.GetStepState("scienceex2") == GuideData_TriigerState.GDTS_Close)
                {
                    tweenPosScience.enabled = true;
                }
                else
                {
                    tweenPosScience.enabled = false;
                }
            }
        }

        void Start()
        {
            CheckIfCanFly();
        }

        void Update()
        {
            UpdateLittleRed();
        }

        void CheckIfCanFly()
        {
            // The rank button flies in 3 seconds after Start, but only once the "ranktotal" guide
            // step is closed.
            if (SingletonMono<PlayerGuide>.Instance.GetStepState("ranktotal") == GuideData_TriigerState.GDTS_Close)
            {
                Invoke("StartFly", 3.0f);
            }
        }

        /// <summary>
        /// Polls rather than reacting to events. The call that finds iUpdateHz at 10 does the work
        /// and resets it, so after a first pass on the eleventh frame it repeats every tenth frame.
        /// Both science badges follow the same IfEnoughGoldUpgrade result. The rank badge shows the
        /// remaining battle count only when that count is above 0.
        /// </summary>
        void UpdateLittleRed()
        {
            if (iUpdateHz >= 10)
            {
                bShowScienceRed = SingletonMono<StaticScience>.Instance.IfEnoughGoldUpgrade();
                if (spriteScience != null)
                {
                    NGUITools.SetActive(spriteScience.gameObject, bShowScienceRed);
                }
                if (spriteTotal != null)
                {
                    NGUITools.SetActive(spriteTotal.gameObject, bShowScienceRed);
                }
                if (objRankLittleRed != null && lableRankTimes != null)
                {
                    if (CxSingleton<PlayerInfo>.Instance.iBattleLeftTime > 0)
                    {
                        NGUITools.SetActive(objRankLittleRed, true);
                        lableRankTimes.text = CxSingleton<PlayerInfo>.Instance.iBattleLeftTime.ToString();
                    }
                    else
                    {
                        NGUITools.SetActive(objRankLittleRed, false);
                    }
                }

                iUpdateHz = 0;
            }
            iUpdateHz++;
        }

        /// <summary>
        /// Enables and plays the TweenPosition on the rank button itself, if it has one.
        /// </summary>
        void StartFly()
        {
            if (objRankTotal != null)
            {
                TweenPosition tp = objRankTotal.GetComponent<TweenPosition>();
                if (tp != null)
                {
                    tp.enabled = true;
                    tp.Play(true);
                }
            }
        }


        /// <summary>
        /// Does nothing unless tweenRotation and tweenPosition are set. tweenPosition_shu must also
        /// be assigned, since it is played without a check.
        /// </summary>
        public void BtnClickShowItems()
        {
            if (tweenRotation != null && tweenPosition != null)
            {
                if (!bOpend)
                {
                    if (objButton != null)
                    {
                        // Before each open, the horizontal tween is moved to the button's current
                        // local y, so the menu lines up with the button.
                        tweenPosition.from = new Vector3(tweenPosition.from.x, objButton.transform.localPosition.y, tweenPosition.from.z);
                        tweenPosition.to = new Vector3(tweenPosition.to.x, objButton.transform.localPosition.y, tweenPosition.to.z);

                        // fRatio rescales the height-to-width ratio: h/w 1.333 gives 0, and h/w
                        // 1.777 gives about 1. The vertical tween therefore shifts by 0 to about
                        // -163 units between these shapes, and further for taller screens.
                        float fRatio = (Screen.height * 1.0f / Screen.width - 1.333f) / 0.444f;
                        float fPriorHeight = -163.0f * fRatio;
                        tweenPosition_shu.from = new Vector3(tweenPosition_shu.from.x, fFromY_shu + fPriorHeight, tweenPosition_shu.from.z);
                        tweenPosition_shu.to = new Vector3(tweenPosition_shu.from.x, fToY_shu + fPriorHeight, tweenPosition_shu.to.z);
                    }

                    ShowBackground(true);
                    tweenRotation.PlayForward();
                    tweenPosition.PlayForward();
                    tweenPosition_shu.PlayForward();
                    bOpend = true;
                    // The guide is notified 0.3 s after opening, and only on the open path.
                    Invoke("SendGuideMsg", 0.3f);
                }
                else
                {
                    // Closing from the button matches DefaultShieldButtonClickCallBack: the shield
                    // is destroyed and all three tweens reverse.
                    GameObject.Destroy(objBackground);
                    tweenRotation.PlayReverse();
                    tweenPosition.PlayReverse();
                    tweenPosition_shu.PlayReverse();
                    bOpend = false;
                }
            }
        }

        void SendGuideMsg()
        {
            SingletonMono<PlayerGuide>.Instance.OnClickFuncBtn(GuidBtnType.BtnCaidan);
        }

        /// <summary>
        /// Loads the shield prefab from Resources on every open and parents it to objFather. bBack
        /// only switches the first UISprite found in the shield on or off.
        /// </summary>
        void ShowBackground(bool bBack)
        {
            if (objFather == null)
            {
                return;
            }

            GameObject objShieldPrefab = UnityEngine.Resources.Load("Prefab/UI/Shield_Sprite") as GameObject;
            if (objShieldPrefab != null)
            {
                GameObject objShield = GameObject.Instantiate(objShieldPrefab, base.gameObject.transform.position, base.gameObject.transform.rotation) as GameObject;
                if (objShield != null)
                {
                    objShield.transform.parent = objFather.transform;
                    objShield.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                }

                // objShield is used here without a null check, so the shield prefab must hold a
                // UIButton and a UISprite.
                UIButton buttonShield = objShield.GetComponentInChildren<UIButton>();
                _shieldButton = buttonShield;
                // The shield's click is routed to the close handler, so clicking the shield closes
                // the menu.
                UIEventListener.Get(buttonShield.gameObject).onClick = DefaultShieldButtonClickCallBack;

                UISprite sprite = objShield.GetComponentInChildren<UISprite>();
                sprite.gameObject.SetActive(bBack);
                objBackground = objShield;
            }
        }

        /// <summary>
        /// Acts only while the menu is open, so a click after closing does nothing.
        /// </summary>
        void DefaultShieldButtonClickCallBack(GameObject button)
        {
            if (bOpend)
            {
                GameObject.Destroy(objBackground);
                tweenRotation.PlayReverse();
                tweenPosition.PlayReverse();
                tweenPosition_shu.PlayReverse();
                bOpend = false;
            }
        }

        public void BtnClickOpenScienceView()
        {
            // The science window stays locked, with a toast, until iMaxLvOpen reaches 4.
            if (CxSingleton<PlayerLevelInfo>.Instance.iMaxLvOpen < 4)
            {
                CxSingleton<WindowManager>.Instance.ShowToast("通过第4关后开启");
                return;
            }

            Window window = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.ScienceShow, Window.Modal);
            window.style = WindowActionStyle.None;
            window.Open();
            // The science guide step starts 0.7 s after the window opens.
            Invoke("StartScienceGuide", 0.7f);
        }

        void StartScienceGuide()
        {
            SingletonMono<PlayerGuide>.Instance.OnClickFuncBtn(GuidBtnType.BtnScienceMain);
        }

        public void BtnClickOpenSettingView()
        {
            Window window = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.Main_GameSetting, Window.Modal);
            window.style = WindowActionStyle.None;
            window.Open();
        }


        public void BtnClickRankList()
        {
            SingletonMono<PlayerGuide>.Instance.OnClickFuncBtn(GuidBtnType.BtnRankTotal);
            // beHaveDoneSetName returns true when the stored flag is missing or 0. In that case
            // the SetName window opens instead of sending the rank award request.
            if (beHaveDoneSetName())
            {
                Window window = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.SetName, Window.Modal);
                window.style = WindowActionStyle.None;
                window.Open();
            }
            else
            {
                SingletonMono<BCGameHttp>.Instance.RequestCalulateAward_new();
            }
        }
        /// <summary>
        /// Reads the "setname" value from ObscuredPrefs. On the first call it writes 0, so the
        /// result stays true on every call until the stored value is nonzero.
        /// </summary>
        bool beHaveDoneSetName()
        {
            bool bFlag = false;
            if (!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("setname"))
            {
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("setname", 0);
                bFlag = true;
            }
            else
            {
                int iState = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("setname");
                if (iState != 0)
                {
                    bFlag = false;
                }
                else
                {
                    bFlag = true;
                }
            }
            return bFlag;
        }

        /// <summary>
        /// Shows or hides the rank button, overriding the choice made in Awake.
        /// </summary>
        public void SetRankBtnActive(bool bActive)
        {
            if (objRankTotal != null)
            {
                NGUITools.SetActive(objRankTotal, bActive);
            }
        }


        public void BtnClickMoreGame()
        {
            BridavexAndroidUtils.getInstance().AYXMoreGame();
        }

        public void BtnClickAboutGame()
        {
            Window window = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.UIAboutGame, Window.Modal);
            window.style = WindowActionStyle.None;
            window.Open();
        }
    }
}
