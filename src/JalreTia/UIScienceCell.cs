/*
 * Displays one science entry and upgrades it. RefreshInfo stores a ScienceItemInfo and fills the
 * progress, name, text, cost, icon and current bonus labels from it. BtnClickScienceUpgrade checks
 * the player's gold, asks StaticScience to upgrade, re-reads the entry and redraws the cell with a
 * tween and particle effect. For Science_ThreeOpend and Science_50PerGot, the upgrade controls are
 * hidden and a tip based on iMaxLvOpen is shown instead.
 */
using UnityEngine;
using EvvaRo;
using MelsaNo;
using JalreTia;

namespace JalreTia
{
    public class UIScienceCell : MonoBehaviour
    {
        /// <summary>
        /// Formats for the current bonus. The second adds a percent sign and is used only for
        /// Science_50PerGot.
        /// </summary>
        const string strGuding = "(当前: +{0})";
        const string strGuding2 = "(当前: +{0}%)";
        /// <summary>
        /// Entry shown by this cell, replaced by a fresh copy from StaticScience after each
        /// upgrade.
        /// </summary>
        ScienceItemInfo iteminfo;
        [HideInInspector]
        public UIScience monter;
        public UISprite spriteScience;
        public UILabel lableJindu;
        public UILabel lableName;
        public UILabel lableContext;
        public UILabel lableCost;
        public UILabel lableTotalValue;
        public UIPlayTween playTween;
        public Transform tsf_particle;

        public GameObject objUpgradeFather;
        public UILabel labelTip;
        public BoxCollider boxcoll;

        public UIButton buttonUpgrade;
        void Start()
        {

        }

        void Update()
        {

        }

        /// <summary>
        /// Ignores null and keeps the previous entry.
        /// </summary>
        public void RefreshInfo(ScienceItemInfo info)
        {
            if (info != null)
            {
                iteminfo = info;
                RefreshInfo();
            }
        }

        /// <summary>
        /// Does nothing until an entry has been set. The entry counts as done when the integer
        /// current level equals the max level. Being done switches the cost label to a fixed text
        /// and disables the upgrade button.
        /// </summary>
        public void RefreshInfo()
        {
            if (iteminfo != null)
            {
                bool bIsDone = false;
                if ((int)iteminfo.scienceCurLevel == iteminfo.scienceMaxLevel)
                {
                    bIsDone = true;
                }

                if (lableJindu != null)
                {
                    lableJindu.text = iteminfo.scienceCurLevel + "/" + iteminfo.scienceMaxLevel;
                }

                if (lableName != null)
                {
                    lableName.text = iteminfo.scienceName;
                }

                if (lableContext != null)
                {
                    lableContext.text = iteminfo.context;
                }

                if (lableCost != null)
                {
                    if (bIsDone)
                    {
                        lableCost.text = "满级";
                    }
                    else
                    {
                        lableCost.text = iteminfo.scienceNextLvNeedGold.ToString();
                    }
                }

                if (spriteScience != null)
                {
                    spriteScience.spriteName = iteminfo.scienceTubiao;
                }

                if (lableTotalValue != null)
                {
                    // The bonus comes from StaticScience rather than from the entry.
                    // Science_50PerGot shows it as a percent, Science_ThreeOpend shows it as is,
                    // and every other type divides it by 10, so a factor of 25 shows as +2.5.
                    if (iteminfo.sciencetype == EScienceType.Science_50PerGot)
                    {
                        lableTotalValue.text = string.Format(strGuding2, (SingletonMono<StaticScience>.Instance.GetScienceFactorByType(iteminfo.sciencetype)).ToString());
                    }
                    else if (iteminfo.sciencetype == EScienceType.Science_ThreeOpend)
                    {
                        lableTotalValue.text = string.Format(strGuding, (SingletonMono<StaticScience>.Instance.GetScienceFactorByType(iteminfo.sciencetype)).ToString());
                    }
                    else
                    {
                        lableTotalValue.text = string.Format(strGuding, (SingletonMono<StaticScience>.Instance.GetScienceFactorByType(iteminfo.sciencetype) / 10.0f).ToString());
                    }
                }

                if (bIsDone &&  buttonUpgrade != null)
                {
                    buttonUpgrade.isEnabled = false;
                }


                // For these two types, the gold upgrade controls are hidden and labelTip is shown
                // instead. Below iMaxLvOpen 8 it gets a fixed text. From 8 to 68 it gets a level
                // number, and from 69 up another fixed text.
                if (iteminfo.sciencetype == EScienceType.Science_ThreeOpend || iteminfo.sciencetype == EScienceType.Science_50PerGot)
                {
                    NGUITools.SetActive(objUpgradeFather, false);
                    NGUITools.SetActive(labelTip.gameObject, true);
                    if (CxSingleton<PlayerLevelInfo>.Instance.iMaxLvOpen < 8)
                    {
                        labelTip.text = "第8关解锁";
                    }
                    else
                    {
                        if (CxSingleton<PlayerLevelInfo>.Instance.iMaxLvOpen < 69)
                        {
                            // When the next level is a multiple of 5, the shown number skips one
                            // further. iMaxLvOpen 9 gives (9+1)%5 == 0 and shows 11; 10 also shows
                            // 11, and 11 shows 12.
                            if (((CxSingleton<PlayerLevelInfo>.Instance.iMaxLvOpen + 1) % 5) == 0)
                            {
                                labelTip.text = string.Format("第{0}关升级", CxSingleton<PlayerLevelInfo>.Instance.iMaxLvOpen + 2);
                            }
                            else
                            {
                                labelTip.text = string.Format("第{0}关升级", CxSingleton<PlayerLevelInfo>.Instance.iMaxLvOpen + 1);
                            }
                        }
                        else
                        {
                            labelTip.text = "已经满级";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The guide is notified before the gold check, so it hears of the click even when the
        /// upgrade does not happen.
        /// </summary>
        public void BtnClickScienceUpgrade()
        {
            SingletonMono<PlayerGuide>.Instance.OnClickFuncBtn(GuidBtnType.BtnScienceUpgrade);
            // Gold is compared with the next-level cost cut to an int. A shortfall opens the
            // MallGotGold window as a modal and shows a toast instead of upgrading.
            if (CxSingleton<PlayerInfo>.Instance.GetPlayerGoldNumber() < (int)iteminfo.scienceNextLvNeedGold)
            {
                Window window = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.MallGotGold, Window.Modal);
                window.style = WindowActionStyle.None;
                window.Open();
                CxSingleton<WindowManager>.Instance.ShowToast("金币不足");
            }
            else
            {
                SingletonMono<StaticScience>.Instance.UpgradeScience(iteminfo.sciencetype, true);
                // The entry is fetched again after the upgrade, and the redraw uses that fetched
                // object.
                iteminfo = SingletonMono<StaticScience>.Instance.GetScienceInfoByType(iteminfo.sciencetype);
                if (iteminfo != null)
                {
                    RefreshInfo();
                    // The effect only plays when both the tween and the particle anchor are
                    // assigned.
                    if (playTween != null && tsf_particle != null)
                    {
                        playTween.enabled = true;
                        playTween.Play(true);
                        SingletonMono<StaticParticleMgr>.Instance.PlayParticleAsChild(EParticleType.EParticle_science_levelup, tsf_particle, 5.0f);
                    }
                    
                }
                else
                {
                    Debug.LogError("!!!");
                }
            }
        }

        /// <summary>
        /// Only a Science_Green cell reports its button, which UIScience.GetNeedGuideItem uses as
        /// the guide target.
        /// </summary>
        public Transform GetBtnUpTransform()
        {
            if (iteminfo.sciencetype == EScienceType.Science_Green)
            {
                return buttonUpgrade.gameObject.transform;
            }
            return null;
        }

    }

}
