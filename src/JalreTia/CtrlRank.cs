/*
 * Holds the rank popups: a reward panel filled from a UIRankGetRewardHelper, a daily reward panel
 * filled from three ints, a stage-name panel and a rules panel. Each panel writes data into its
 * NGUI widgets, skips any widget left unassigned, and closes itself through the shared
 * WindowManager by its own WindowType. The name panel is the only one that calls the network. It
 * requests a suggested name when it starts, takes the suggestion through RefreshNewName, checks
 * the trimmed input locally before sending it, and reports outcomes through ResetNameResult.
 * Destroying the name panel turns the rank button back on in the bottom level window.
 */
using UnityEngine;
using System;
using EvvaRo;
using MelsaNo;
using UIControl;

namespace JalreTia
{
    public class UIRankGetReward : MonoBehaviour
    {
        public UISprite spriteCup;
        public UILabel lableChenghao;
        public UILabel lableGlobleRank;
        public UILabel lableLocalRank;
        public UILabel lableRewardValue;
        public UISprite spriteRewardType;
        public UISprite spriteRewardCup;
        public UILabel lableCupValue;
        private UIRankGetRewardHelper rewardhelper;

        void Awake()
        {
            // Sprite names are cleared only when all three sprites are assigned, so no old icon
            // shows before RefreshRewardInfo runs.
            if (spriteCup && spriteRewardCup && spriteRewardType)
            {
                spriteCup.spriteName = string.Empty;
                spriteRewardCup.spriteName = string.Empty;
                spriteRewardType.spriteName = string.Empty;
            }
        }

        void Start()
        {

        }
        void Update()
        {

        }

        public void RefreshRewardInfo(UIRankGetRewardHelper sender)
        {
            // A null sender leaves every widget unchanged.
            if (sender != null)
            {
                rewardhelper = sender;
                //全局排名
                if (lableGlobleRank != null)
                {
                    lableGlobleRank.text = sender.iGlobleRank.ToString();
                }
                //本地排名
                if (lableLocalRank != null)
                {
                    lableLocalRank.text = sender.iLocalRank.ToString();
                }
                //奖励钻石
                if (sender.iGoldValue > 0)
                {
                    if (spriteRewardType != null)
                    {
                        //图片显示
                        spriteRewardType.spriteName = "UI_Icon_Gold";
                    }
                    if (lableRewardValue != null)
                    {
                        //数值显示
                        lableRewardValue.text = "X" + sender.iGoldValue.ToString();
                    }
                }
                else
                {
                    //图片显示
                    if (spriteRewardType != null)
                    {
                        spriteRewardType.spriteName = "UI_Icon_Diamonds";
                    }
                    //数值显示
                    if (lableRewardValue != null)
                    {
                        lableRewardValue.text = "X" + sender.iDiamonldValue.ToString();
                    }
                }
                //奖杯类型
                if (spriteCup != null && spriteRewardCup != null && lableChenghao != null)
                {
                    // Both cup sprites are set from the global rank, and both calls write
                    // lableChenghao with the same rank, so the second call decides its final text.
                    PublicFunction.SetGlobleAward(spriteCup, lableChenghao, sender.iGlobleRank);
                    PublicFunction.SetGlobleAward(spriteRewardCup, lableChenghao, sender.iGlobleRank);
                }
                //奖杯数量
                if (lableCupValue != null)
                {
                    // The cup count is always shown as one, whatever the helper's fields hold.
                    lableCupValue.text = "X1";
                }
            }
        }

        public void BtnClickCloseSleft()
        {
            CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.UIRankAward);
        }
    }

    /// <summary>
    /// Plain data holder that RefreshRewardInfo reads.
    /// </summary>
    public class UIRankGetRewardHelper
    {
        public int iGlobleRank;			  //	全局排名          
        public int iLocalRank;			  //	本地排名
        public int iGoldValue;			  //	金币数量
        public int iDiamonldValue;		  //	钻石数量
        public int iCupType;			  //	奖杯类型
    }

    public class UIRankGetRewardDay : MonoBehaviour
    {
        public UILabel lableLocalRank;
        public UILabel lableRewardValue;
        public UILabel lableRewardValue2;
        public UISprite spriteRewardType;
        public UISprite spriteRewardType2;

        void Start()
        {

        }
        void Update()
        {

        }

        public void RefreshRewardInfo(int type, int number, int paiming)
        {
            //图片显示
            if (spriteRewardType != null && spriteRewardType2 != null)
            {
                // Type 1 selects the diamond icon and any other value the gold icon. Each pair of
                // widgets is written together and skipped entirely if either member is missing.
                if (type == 1)//钻石
                {
                    spriteRewardType.spriteName = "UI_Icon_Diamonds";
                    spriteRewardType2.spriteName = "UI_Icon_Diamonds";
                }
                else//金币
                {
                    spriteRewardType.spriteName = "UI_Icon_Gold";
                    spriteRewardType2.spriteName = "UI_Icon_Gold";
                }
            }
            if (lableLocalRank != null)
            {
                lableLocalRank.text = paiming.ToString();
            }
            if (lableRewardValue != null && lableRewardValue2 != null)
            {
                lableRewardValue.text = number.ToString();
                lableRewardValue2.text = number.ToString();
            }
        }

        public void BtnClickCloseSleft()
        {
            CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.UIRankAwardDay);
        }
    }

    public class UIRankName : MonoBehaviour
    {
        public UIInput inputName;
        public TweenAlpha tweenAlpha;
        public UILabel lableTip;
        /// <summary>
        /// Name group that came with the latest suggested name and is sent back with
        /// RequestChangeName; it stays 0 until RefreshNewName stores one.
        /// </summary>
        private int iNameGroup;

        void Start()
        {
            // Asks the server for a suggested name as soon as the panel starts.
            SingletonMono<BCNet.BCGameHttp>.Instance.RequestGetAGoodName();
        }
        void Update()
        {

        }
        void OnDestroy()
        {
            // Turns the rank button back on however the panel is closed, because this runs on
            // destroy.
            RefreshRankBtn();
        }

        public void BtnClickReGetAGoodName()
        {
            // A new suggestion is requested only while bNewDeal is true on the HTTP singleton.
            if (SingletonMono<BCNet.BCGameHttp>.Instance.bNewDeal)
            {
                //重新获得一个艺名
                SingletonMono<BCNet.BCGameHttp>.Instance.RequestGetAGoodName();
            }
        }

        public void BtnClickSetName()
        {
            // Checks use the trimmed text. Blank input reports ChgName_None and more than six
            // characters reports ChgName_Toolong, so seven characters are rejected and six pass.
            // Both cases return before anything is sent.
            if (inputName.value.Trim() == string.Empty)
            {
                //给出艺名获取结果
                ResetNameResult(EChangeNameResult.ChgName_None);
                return;
            }
            if (inputName.value.Trim().Length > 6)
            {
                //给出艺名获取结果
                ResetNameResult(EChangeNameResult.ChgName_Toolong);
                return;
            }

            // The trimmed name goes to the SDK bridge first, then to the server together with
            // iNameGroup.
            Jaltalia.SDK.BridavexAndroidUtils.getInstance().role(inputName.value.Trim());

            //发送消息到服务器
            SingletonMono<BCNet.BCGameHttp>.Instance.RequestChangeName(inputName.value.Trim(), iNameGroup);

        }

        //刷新新艺名
        public void RefreshNewName(string strNewName, int namegroup)
        {
            if (inputName != null)
            {
                inputName.value = strNewName;
                // The group is stored only when the input field exists, in the same step as the
                // name.
                iNameGroup = namegroup;
            }
        }

        //艺名获取结果
        public void ResetNameResult(EChangeNameResult result)
        {
            if (lableTip != null)
            {
                //显示斯肯
                NGUITools.SetActive(lableTip.gameObject, true);
                // Null and Success clear the tip, the three failure results set a message, and any
                // other value keeps the previous text.
                switch (result)
                {
                    case EChangeNameResult.ChgName_Null:
                        lableTip.text = string.Empty;
                        break;
                    case EChangeNameResult.ChgName_Success:
                        lableTip.text = string.Empty;
                        break;
                    case EChangeNameResult.ChgName_OtherHave:
                        lableTip.text = "该艺名已被霸占";
                        break;
                    case EChangeNameResult.ChgName_Toolong:
                        lableTip.text = "艺名不能超过6个字";
                        break;
                    case EChangeNameResult.ChgName_None:
                        lableTip.text = "艺名不能为空";
                        break;
                    default:
                        break;
                }
            }
            if (tweenAlpha != null)
            {
                //显示改变名字的结果
                tweenAlpha.ResetToBeginning();
                tweenAlpha.PlayForward();
            }
        }
        //设置名字成功
        // 设置下面的状态
        public void OnTweenAlphaEnd()
        {
            // Hides the tip label that ResetNameResult made visible.
            if (lableTip != null)
            {
                //隐藏斯肯
                NGUITools.SetActive(lableTip.gameObject, false);
            }
        }

        public void BtnClickCloseMyself()
        {
            CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.SetName);
        }

        private void RefreshRankBtn()
        {
            // Does nothing if the bottom level window is not open or has no UIPopFrame2.
            Window win = CxSingleton<WindowManager>.Instance.GetWindow(WindowType.LevelShow_bottom);
            if (win != null)
            {
                UIPopFrame2 pop = win.gameObject.GetComponent<UIPopFrame2>();
                if (pop != null)
                {
                    pop.SetRankBtnActive(true);
                }
            }
        }
    }

    public class UIRankRule : MonoBehaviour
    {
        void Start()
        {

        }
        void Update()
        {

        }
        public void BtnClickCloseSleft()
        {
            CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.UIRankRule);
        }
    }
}
