/*
 * Runs the check-in screen, a card-flip reward game. On Awake, if the server allows check-in,
 * RefreshInfo sets the progress bar and marker for the number of flips left. It then shuffles
 * listItemInfo and places one card prefab under each slot in tranArray. Each flip reported to
 * AddOne lowers iLeft and adds the card's value to one of six private totals. When the count
 * reaches zero, ShowAll credits the totals to PlayerInfo and schedules the card reveal, analytics
 * and window close on timers. Destroying the screen hands control back to the player guide and may
 * request a rank refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using EvvaRo;
using MelsaNo;

namespace JalreTia
{
    //签到界面管理器
    public class UICheckIn : MonoBehaviour
    {
        //当前已经打开的数量
        int iLeft = 0;
        int iCurTime;
        //击中时候反馈加几次
        public int iCurClickAward = 0;

        //未翻开的张数
        public UILabel lableLeft;

        public GameObject objPrefab;
        /// <summary>
        /// One slot per card. It needs at least as many entries as listItemInfo, and each slot may
        /// carry the TweenTransform and TweenScale that FlyToAnimal plays.
        /// </summary>
        public Transform[] tranArray;

        [HideInInspector]
        public bool bShowTime = false;

        //当前的进度条
        public UISlider slider;

        public UISprite spriteDianLight1;   //光
        public UISprite spriteDianLight2;
        public UISprite spriteDianLight3;
        public UISprite spriteDianLight4;

        public UISprite spriteDian1;        //暗部分
        public UISprite spriteDian2;
        public UISprite spriteDian3;
        public UISprite spriteDian4;

        //这个界面有奖励：
        public List<CheckInItemInfo> listItemInfo = new List<CheckInItemInfo>();

        //奖励的物品数量
        private int iDiamonld = 0;
        /// <summary>
        /// Running reward totals, filled by AddOne and credited to PlayerInfo all at once in
        /// ShowAll.
        /// </summary>
        private int iGold = 0;
        private int iItem1 = 0;
        private int iItem2 = 0;
        private int iItem3 = 0;
        private int iItem4 = 0;

        /// <summary>
        /// Card components in creation order. Their positions match tranArray indices only when
        /// every slot got a card.
        /// </summary>
        List<UICheckInItem> listInstance = new List<UICheckInItem>();

        void Awake()
        {
            // The field is loaded even when check-in is not allowed, but the board is built only
            // when it is.
            iLeft = CxSingleton<PlayerInfo>.Instance.iCheckInLeftTime;
            if (SingletonMono<BCNet.BCGameHttp>.Instance.bCanCheckIn)
            {
                RefreshInfo(iLeft);
            }
        }

        void Start()
        {
        }

        void Update()
        {

        }

        void OnDestroy()
        {
            // Runs whenever the window is destroyed, including the close that GoToLevelScene
            // schedules.
            SingletonMono<PlayerGuide>.Instance.OnUIViewLoadEnd(WindowType.LevelShow);

            // The rank request and the bHavaShowRankDown flag happen only once the guide step
            // "ranktotal" reports closed.
            if (SingletonMono<PlayerGuide>.Instance.GetStepState("ranktotal") == GuideData_TriigerState.GDTS_Close)
            {
                //发送排行榜读取请求
                SingletonMono<BCNet.BCGameHttp>.Instance.RequestUserRankChange_new();
                CxSingleton<PlayerInfo>.Instance.bHavaShowRankDown = true;
            }
        }

        void TestFunc()
        {
            //进度条设置
            RefreshInfo(4);
        }

        /// <summary>
        /// The parameter shadows the iLeft field, so this only displays the value and never changes
        /// the count that AddOne uses. Values 1, 2 and 3 give slider 0, 0.3 and 0.6. Any other
        /// value, such as 0 or 5, gives 1 and lights the fourth marker. Each call lights only the
        /// one matching marker.
        /// </summary>
        public void RefreshInfo(int iLeft)
        {
            //刷新进度条
            if (iLeft == 1)
            {
                SetSliderValue(0f);
                //设置动物
                SetAnimalShow(spriteDianLight1, spriteDian1);
            }
            else if (iLeft == 2)
            {
                SetSliderValue(0.3f);
                //设置动物
                SetAnimalShow(spriteDianLight2, spriteDian2);
            }
            else if (iLeft == 3)
            {
                SetSliderValue(0.6f);
                //设置动物
                SetAnimalShow(spriteDianLight3, spriteDian3);
            }
            else
            {
                SetSliderValue(1f);
                //设置动物
                SetAnimalShow(spriteDianLight4, spriteDian4);
            }

            //刷新还没翻开的张数
            if (lableLeft != null)
            {
                lableLeft.text = iLeft.ToString();
            }

            //随机创建这几个cell表格
            RefreshAllCell();
        }

        void SetAnimalShow(UISprite spriteLight, UISprite spriteDian)
        {
            if (spriteLight != null)
            {
                NGUITools.SetActive(spriteLight.gameObject, true);
            }

            // The dark marker switches to the UI_Icon_In sprite whether or not the light sprite
            // exists.
            if (spriteDian != null)
            {
                spriteDian.spriteName = "UI_Icon_In";
            }
        }

        void SetSliderValue(float fValue)
        {
            if (slider != null)
            {
                slider.value = fValue;
            }
        }

        /// <summary>
        /// Each call shuffles and creates a fresh set of cards and appends them to listInstance
        /// without removing earlier ones.
        /// </summary>
        void RefreshAllCell()
        {
            RandomList(ref listItemInfo);

            for (int i = 0; i < listItemInfo.Count; i++)
            {
                // A null entry or null slot is skipped, so no card is created for it.
                if (listItemInfo[i] != null && tranArray[i] != null)
                {
                    //创建这个预制
                    GameObject objtemp = Instantiate(objPrefab, transform.position, transform.rotation) as GameObject;
                    //设置成这个空的子对象
                    objtemp.transform.parent = tranArray[i].transform;
                    //设置缩放比例 1，1，1
                    objtemp.transform.localScale = new Vector3(1f, 1f, 1f);
                    //设置位置 0，0，0
                    objtemp.transform.localPosition = new Vector3(0f, 0f, 0f);

                    //给生成的物品信息：value和quality
                    UICheckInItem item = objtemp.GetComponent<UICheckInItem>();
                    if (item != null)
                    {
                        //显示图片和card那四个值
                        item.RefreshInfo(listItemInfo[i], this);

                        // iIndex keeps the shuffled position, which is also the slot index.
                        item.iIndex = i;
                        listInstance.Add(item);
                    }
                }
            }
        }

        void RandomList(ref List<CheckInItemInfo> listSender)
        {
            if (listSender == null)
            {
                return;
            }

            //进行随机处理
            int[] iIntArray = PublicFunction.getRandoms(listSender.Count, listSender.Count + 1);
            // The helpers yield 1-based positions that are mapped back to entries, so with three
            // entries a result of 2, 3, 1 picks entries 1, 2, 0.
            iIntArray = PublicFunction.getRandomArray(iIntArray);

            List<CheckInItemInfo> listTemp = new List<CheckInItemInfo>();

            foreach (int i in iIntArray)
            {
                listTemp.Add(listSender[i - 1]);			//iIndex 从1开始，而List容器是从0开始的
            }

            // The caller's field now points at the new list; the old list object is left as it
            // was.
            listSender = listTemp;
        }

        //翻开第Ａ张图，相应数据加一，剩余翻转的数据减一
        public void AddOne(CheckInItemInfo iteminfo)
        {
            // The count drops even for a null card or an AwardType_Null card; only the totals
            // depend on the type.
            iLeft--;

            if (iteminfo != null)
            {
                switch (iteminfo.awardType)
                {
                    case ECheckInAwardType.AwardType_Null:
                        break;
                    case ECheckInAwardType.AwardType_Gold:
                        // For example, a gold card worth 100 and then a diamond card worth 20
                        // leave iGold at 100 and iDiamonld at 20.
                        iGold += iteminfo.iValue;
                        break;
                    case ECheckInAwardType.AwardType_Diamond:
                        iDiamonld += iteminfo.iValue;
                        break;
                    case ECheckInAwardType.AwardType_addtime:
                        iItem1 += iteminfo.iValue;
                        break;
                    case ECheckInAwardType.AwardType_perfectend:
                        iItem2 += iteminfo.iValue;
                        break;
                    case ECheckInAwardType.AwardType_warmplace:
                        iItem3 += iteminfo.iValue;
                        break;
                    case ECheckInAwardType.AwardType_badman:
                        iItem4 += iteminfo.iValue;
                        break;
                    default:
                        break;
                }
            }
            // ShowAll runs whenever the count ends at zero or below, for example when it goes from
            // 1 to 0 on the last allowed flip.
            if (iLeft <= 0)
            {
                //需要显示倒计时
                bShowTime = true;
                //飞到动物
                ShowAll();
            }
            if (lableLeft != null)
            {
                lableLeft.text = iLeft.ToString();
            }
        }

        void ShowAll()
        {
            // Totals are credited in one batch here rather than after each flip.
            CxSingleton<PlayerInfo>.Instance.AddPlayerGoldNumber(iGold);
            CxSingleton<PlayerInfo>.Instance.AddPlayerDiamonld(iDiamonld);

            //直接访问会出现空指针
            CxSingleton<PlayerInfo>.Instance.GetPropNoByType(EGamePropType.Prop_addtime);
            CxSingleton<PlayerInfo>.Instance.GetPropNoByType(EGamePropType.Prop_perfectend);
            CxSingleton<PlayerInfo>.Instance.GetPropNoByType(EGamePropType.Prop_warmplace);
            CxSingleton<PlayerInfo>.Instance.GetPropNoByType(EGamePropType.Prop_badman);

            CxSingleton<PlayerInfo>.Instance.AddPropNumberByType(EGamePropType.Prop_addtime, iItem1);
            CxSingleton<PlayerInfo>.Instance.AddPropNumberByType(EGamePropType.Prop_perfectend, iItem2);
            CxSingleton<PlayerInfo>.Instance.AddPropNumberByType(EGamePropType.Prop_warmplace, iItem3);
            CxSingleton<PlayerInfo>.Instance.AddPropNumberByType(EGamePropType.Prop_badman, iItem4);

            //给三张背面的牌翻面
            Invoke("OpenAllCards", 0.3f);
            // The timers run in sequence: reveal at 0.3, the empty SendMessage at 2.5 and the
            // window close at 3.5. The close destroys this screen, which triggers OnDestroy.
            Invoke("SendMessage", 2.5f);
            //关闭签到界面
            Invoke("GoToLevelScene", 3.5f);
        }

        void FlyToAnimal(int iIndex)
        {
            // iIndex indexes tranArray directly, so it must be in range.
            if (tranArray[iIndex] != null)
            {
                //获得这个 GameObject对象上的TweenTransform组件
                TweenTransform tweentran = tranArray[iIndex].GetComponent<TweenTransform>();
                if (tweentran != null)
                {
                    tweentran.PlayForward();
                    // The slide-in sound follows 1.5 after the move starts and is queued once for
                    // each card that flies.
                    Invoke("DelayToPlaySound", 1.5f);
                }

                TweenScale tweenscale = tranArray[iIndex].GetComponent<TweenScale>();
                if (tweenscale != null)
                {
                    tweenscale.PlayForward();
                }
            }
        }

        void DelayToPlaySound()
        {
            SingletonMono<StaticSoundMgr>.Instance.PlaySoundEffect(ESoundType.ESound_targetslidein);
        }

        void OpenAllCards()
        {
            // Analytics are sent after ShowAll has credited the totals, so they include this
            // check-in's rewards.
            TalkingdataFistLogin();

            for (int i = 0; i < listInstance.Count; i++)
            {
                //给是奖励的翻面
                if (listInstance[i].bHaveOpen)
                {
                    FlyToAnimal(i);
                }
                //翻面
                listInstance[i].ShowMe();
            }
        }

        static void TalkingdataFistLogin()
        {
            Dictionary<string, object> goldNum = new Dictionary<string, object>();
            goldNum.Add("Gold:", PublicFunction.Int2NumberStr(CxSingleton<PlayerInfo>.Instance.GetPlayerGoldNumber()));
            TalkingDataGA.OnEvent("金币数量", goldNum);

            Dictionary<string, object> diamondNum = new Dictionary<string, object>();
            diamondNum.Add("Diamonld:", PublicFunction.Int2NumberStr(CxSingleton<PlayerInfo>.Instance.GetPlayerDiamonld()));
            TalkingDataGA.OnEvent("钻石数量", diamondNum);

            Dictionary<string, object> scienceNum = new Dictionary<string, object>();
            scienceNum.Add("灵魂歌手:", SingletonMono<StaticScience>.Instance.GetScienceInfoByType(EScienceType.Science_Red).scienceCurLevel.ToString());
            scienceNum.Add("吉他英雄:", SingletonMono<StaticScience>.Instance.GetScienceInfoByType(EScienceType.Science_Green).scienceCurLevel.ToString());
            scienceNum.Add("键盘大师:", SingletonMono<StaticScience>.Instance.GetScienceInfoByType(EScienceType.Science_Blue).scienceCurLevel.ToString());
            scienceNum.Add("风靡宇宙:", SingletonMono<StaticScience>.Instance.GetScienceInfoByType(EScienceType.Science_50PerGot).scienceCurLevel.ToString());
            scienceNum.Add("一拍即合:", SingletonMono<StaticScience>.Instance.GetScienceInfoByType(EScienceType.Science_ThreeOpend).scienceCurLevel.ToString());
            TalkingDataGA.OnEvent("科技信息", scienceNum);

            Dictionary<string, object> levelNum = new Dictionary<string, object>();
            // iMaxLvOpen is reported plus one, so a stored 4 is sent as "5".
            levelNum.Add("最高闯关:", (CxSingleton<PlayerLevelInfo>.Instance.iMaxLvOpen + 1).ToString());
            TalkingDataGA.OnEvent("关卡数量", levelNum);
        }


        void SendMessage()
        {
        }

        void GoToLevelScene()
        {
            CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.CheckIn);
        }

        /// <summary>
        /// 接受CheckInItem的消息（点击卡片）
        /// </summary>
        /// <param name="iType">物品类型</param>
        /// <param name="iNumber">物品数量</param>
        public void ReceiveCheckInMsg(int iType, int iNumber)
        {
            // This class never changes iCurClickAward, and it must be a valid index into
            // listInstance; the message goes to that one card.
            if (listInstance != null && listInstance[iCurClickAward] != null)
            {
                UICheckInItem curitem = listInstance[iCurClickAward];
                if (curitem != null)
                {
                    curitem.ReceiveCheckInMsg(iType, iNumber);
                }
            }
        }
    }

    /// <summary>
    /// Reward on one card: AddOne adds iValue to the total that awardType selects.
    /// </summary>
    [System.Serializable]
    public class CheckInItemInfo
    {
        public ECheckInAwardType awardType;
        public int iValue;
    }
}
