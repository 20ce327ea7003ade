using System.Collections.Generic;
using EvvaRo;
using MelsaNo;
using UnityEngine;

namespace JalreTia
{
    /// <summary>
    /// Level award window (WindowType.UIPassLevelAward), opened on the map after a battle. It
    /// shows BattleAwardMgr's awards in UIPassLevelRewardItem slots, which hand each award back
    /// here: props and science at once (DealAwardDirects), gold and stamina when their icons have
    /// flown to the top bar (DealAwards). Closing it hands the map back its after-battle steps.
    /// </summary>
    public class UIPassLevelReward : MonoBehaviour
    {
        public Transform pos_end_gold;
        public Transform pos_end_tili;
        public GameObject objAwardFather;

        public GameObject objItemPrefab;
        public GameObject objItemFather;
        public float fItemDis = 130.0f;
        public UIPropDetailInfo tipDetail;

        /// <summary>
        /// Seconds from the get button to the close: the icons fly 0.7 s and the last coin shakes
        /// the bar at about 1.2 s.
        /// </summary>
        public float fCloseDelay = 1.5f;

        private List<PassLevelRewardItemInfo> listAwards;
        private List<UIPassLevelRewardItem> listItems = new List<UIPassLevelRewardItem>();
        private bool bGot = false;

        void Start()
        {
            RefreshAwards();
        }

        private void RefreshAwards()
        {
            listAwards = CxSingleton<BattleAwardMgr>.Instance.GetPassLevelAwards();
            if (listAwards != null && objItemPrefab != null && objItemFather != null)
            {
                for (int i = 0; i < listAwards.Count; i++)
                {
                    GameObject obj = NGUITools.AddChild(objItemFather, objItemPrefab);
                    obj.transform.localPosition = new Vector3(i * fItemDis, 0.0f, 0.0f);

                    UIPassLevelRewardItem item = obj.GetComponent<UIPassLevelRewardItem>();
                    if (item != null)
                    {
                        item.RefreshInfo(listAwards[i], this, i);
                        listItems.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// The tip of the slot held down, with the text of its award type.
        /// </summary>
        public void OpenAwardTip(int iIndex)
        {
            if (tipDetail != null && listAwards != null && iIndex >= 0 && iIndex < listAwards.Count)
            {
                tipDetail.awardType = listAwards[iIndex].awardType;
                tipDetail.OpenAwardTip();
            }
        }

        public void CloseAwardTip()
        {
            if (tipDetail != null)
            {
                tipDetail.CloseAwardTip();
            }
        }

        #region UI interface
        /// <summary>
        /// Gold and stamina fly to the top bar and are credited there; the window closes after.
        /// A second tap does nothing.
        /// </summary>
        public void BtnClickGetAward()
        {
            if (bGot)
            {
                return;
            }
            bGot = true;

            for (int i = 0; i < listItems.Count; i++)
            {
                listItems[i].DoMoveAction();
            }
            Invoke("CloseMyself", fCloseDelay);
        }
        #endregion

        /// <summary>
        /// The map waits on this window: the mask InitLevelShowScene opened with it goes, the head
        /// icon moves on (next level or a new chapter), and a retry reopens its level.
        /// </summary>
        private void CloseMyself()
        {
            CxSingleton<BattleAwardMgr>.Instance.bShowAfterBattle = false;
            CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.UIEarthOpenMask);
            CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.UIPassLevelAward);

            Window window = CxSingleton<WindowManager>.Instance.GetWindow(WindowType.LevelShow);
            if (window != null)
            {
                LevelShowControl levelShowCtrl = window.gameObject.GetComponent<LevelShowControl>();
                if (levelShowCtrl != null)
                {
                    levelShowCtrl.ReceiveMoveProIconMsg();
                    levelShowCtrl.IfOpenCurChallengeLevel();
                }
            }
        }

        public void DealAwardDirects(PassLevelRewardItemInfo info)
        {
            if (info == null)
            {
                return;
            }
            switch (info.awardType)
            {
                case PassLevelAwardType.PassLevelAward_science_FMYZ:
                    for (int i = 0; i < info.sciencenumber; i++)
                    {
                        SingletonMono<StaticScience>.Instance.UpgradeScience(EScienceType.Science_50PerGot, false);
                    }
                    break;
                case PassLevelAwardType.PassLevelAward_science_YPJH:
                    for (int i = 0; i < info.sciencenumber; i++)
                    {
                        SingletonMono<StaticScience>.Instance.UpgradeScience(EScienceType.Science_ThreeOpend, false);
                    }
                    break;
                case PassLevelAwardType.PassLevelAward_addtime:
                    CxSingleton<PlayerInfo>.Instance.AddPropNumberByType(EGamePropType.Prop_addtime, info.propnumber);
                    break;
                case PassLevelAwardType.PassLevelAward_perfectend:
                    CxSingleton<PlayerInfo>.Instance.AddPropNumberByType(EGamePropType.Prop_perfectend, info.propnumber);
                    break;
                case PassLevelAwardType.PassLevelAward_warmplace:
                    CxSingleton<PlayerInfo>.Instance.AddPropNumberByType(EGamePropType.Prop_warmplace, info.propnumber);
                    break;
                case PassLevelAwardType.PassLevelAward_badman:
                    CxSingleton<PlayerInfo>.Instance.AddPropNumberByType(EGamePropType.Prop_badman, info.propnumber);
                    break;
                default:
                    break;
            }
        }

        public void DealAwards(PassLevelRewardItemInfo info)
        {
            if (info == null)
            {
                return;
            }
            switch (info.awardType)
            {
                case PassLevelAwardType.PassLevelAward_gold:
                    CxSingleton<PlayerInfo>.Instance.AddPlayerGoldNumber(info.goldnumber);
                    break;
                case PassLevelAwardType.PassLevelAward_health:
                    CxSingleton<PlayerInfo>.Instance.AddPlayerHealth(info.healthnumber, false);
                    break;
                default:
                    break;
            }
        }
    }
}
