/*
 * A check-in reward tile. It starts face down; a click asks the server for an award, and the
 * reply, passed to ReceiveCheckInMsg, sets the award type and amount, redraws the icon and count,
 * and flips the tile open with a particle effect before reporting the award to the parent
 * UICheckIn through AddOne. RefreshInfo must run first to supply the item data and the parent.
 * Until then a click sends nothing and a reply is ignored. ShowMe reveals an unopened tile without
 * any request and plays its scale tween half a second later.
 */
using UnityEngine;

namespace JalreTia
{
    public class UICheckInItem : MonoBehaviour
    {
        //编号
        public int iIndex;

        //节点
        public GameObject objBackground;
        //节点
        public GameObject objAward;
        //指定图片id
        public UISprite spriteAward;
        //指定数字
        public UILabel lableNumber;
        //节点
        public GameObject objShanshanfaguang;
        //奖品出现动画
        public TweenScale tweenScale;

        

        //数据 项
        private CheckInItemInfo itemInfo;

        //父对象
        private UICheckIn monter;
        //百宝箱是否被领取
        public bool bHaveOpen;
        // Use this for initialization
        void Start()
        {
            // Face-down starting look: only the background shows, and the award and glow nodes
            // stay hidden until the tile opens.
            NGUITools.SetActive(objBackground, true);
            NGUITools.SetActive(objAward, false);
            NGUITools.SetActive(objShanshanfaguang, false);
        }


        // Update is called once per frame
        void Update()
        {

        }


        //刷新项信息
        public void RefreshInfo(CheckInItemInfo itemInfoSender, UICheckIn checkIn)
        {
            // The item data and parent are kept so that later clicks and server replies can reach
            // them.
            itemInfo = itemInfoSender;
            monter = checkIn;
            if (spriteAward != null)
            {
                spriteAward.spriteName = GetPicNameByAwardType(itemInfo.awardType);
            }
            if (lableNumber != null)
            {
                lableNumber.text = itemInfo.iValue.ToString();
                // An amount of exactly 1 shows no number, so a single award shows only its icon; 5
                // shows "5".
                if (itemInfo.iValue == 1)
                {
                    lableNumber.text = string.Empty;
                }
            }
        }

        //点击获取签到物品 》》》在界面中调用
        public void BtnClickGotAward()
        {
            // Once the tile is open, or while a request is still waiting for its reply, clicks do
            // nothing, so no tile asks the server twice for one flip.
            if (!bHaveOpen && EvvaRo.SingletonMono<BCNet.BCGameHttp>.Instance.bNewDeal)
            {
                SendCheckInMsg();
            }
        }

        //向服务器发消息
        public void SendCheckInMsg()
        {
            if (monter != null)
            {
                // The parent records which tile asked, so the reply can be routed back to this
                // tile.
                monter.iCurClickAward = iIndex;
                EvvaRo.SingletonMono<BCNet.BCGameHttp>.Instance.RequestCheckin_new();
            }
        }

        //收到签到消息
        public void ReceiveCheckInMsg(int iType, int iNumber)
        {
            if (itemInfo != null && monter != null)
            {
                // The server sends the type as an int that maps straight onto the enum, so 2
                // becomes AwardType_Diamond.
                itemInfo.awardType = (MelsaNo.ECheckInAwardType)iType;
                if (itemInfo.awardType == MelsaNo.ECheckInAwardType.AwardType_Diamond)
                {
                    TDGAVirtualCurrency.OnReward(iNumber, "签到奖励");
                }
                itemInfo.iValue = iNumber;
                //刷新
                RefreshInfo(itemInfo, monter);
                // The data is refreshed before the flip, so the icon and count are already correct
                // when the award node becomes visible.
                OpenAwardItem();
            }
        }

        //开启获取的物品
        private void OpenAwardItem()
        {
            // The flag is set first, so from here on BtnClickGotAward does nothing for this tile.
            bHaveOpen = true;

            NGUITools.SetActive(objBackground, false);
            NGUITools.SetActive(objAward, true);
            NGUITools.SetActive(objShanshanfaguang, true);
            // The click particle is attached under the award node for 5 seconds.
            EvvaRo.SingletonMono<EvvaRo.StaticParticleMgr>.Instance.PlayParticleAsChild(MelsaNo.EParticleType.EParticle_mouseclick, objAward.transform, 5.0f);
            if (monter != null)
            {
                // The award is reported to the parent only when the tile opens after a server
                // reply; ShowMe does not report it.
                monter.AddOne(itemInfo);
            }
        }

        //前方显示
        public void ShowMe()
        {

            // An already opened tile is left as it is. An unopened one is marked open, so it can
            // no longer be clicked.
            if (!bHaveOpen)
            {
                bHaveOpen = true;
                NGUITools.SetActive(objBackground, false);
                NGUITools.SetActive(objAward, true);

                // Invoke looks the method up by name, so renaming UnderMe breaks this delayed call
                // without a compile error.
                Invoke("UnderMe", 0.5f);
            }
        }

        //下方显示
        public void UnderMe()
        {
            if (tweenScale != null)
            {
                tweenScale.PlayForward();
            }

        }

        //根据类型获取奖励图片名称
        private string GetPicNameByAwardType(MelsaNo.ECheckInAwardType type)
        {
            // Null and any unlisted type return an empty sprite name.
            string strName = string.Empty;
            switch (type)
            {
                case MelsaNo.ECheckInAwardType.AwardType_Null:
                    break;
                case MelsaNo.ECheckInAwardType.AwardType_Gold:
                    strName = "UI_Icon_Gold";
                    break;
                case MelsaNo.ECheckInAwardType.AwardType_Diamond:
                    strName = "UI_Icon_Diamonds";
                    break;
                case MelsaNo.ECheckInAwardType.AwardType_addtime:
                    strName = "UI_icon_an";
                    break;
                case MelsaNo.ECheckInAwardType.AwardType_perfectend:
                    strName = "UI_icon_wan";
                    break;
                case MelsaNo.ECheckInAwardType.AwardType_warmplace:
                    strName = "UI_icon_nuan";
                    break;
                case MelsaNo.ECheckInAwardType.AwardType_badman:
                    strName = "UI_icon_nao";
                    break;
                default:
                    break;
            }
            return strName;
        }
    }

}
