/*
 * Holds the player's upgrade (science) entries keyed by type and keeps their levels in
 * ObscuredPrefs. On Awake the inspector array is copied into scienceMap, each level is read from
 * prefs under strScienceHead plus the type name, and every entry's next-level gold cost is
 * computed. UpgradeScience charges gold through PlayerInfo, raises and clamps the level,
 * recomputes all costs and writes every level back, so the map, the costs and the stored levels
 * stay in step. The other public methods only read the map: lookups, a factor per type, and
 * whether any upgrade is affordable.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using MelsaNo;
using JalreTia;

namespace EvvaRo
{
    [Prefab("Prefab/StaticScience")]
    public class StaticScience : SingletonMono<StaticScience>, IUnDestroyable
    {
        /// <summary>
        /// Filled in the inspector and read once, in Awake, to build scienceMap. Adding or removing
        /// elements later has no effect, since every lookup goes through the map.
        /// </summary>
        public ScienceItemInfo[] items;
        /// <summary>
        /// Set after the first InitBaseInfo so that a second call is refused rather than merging
        /// the entries twice.
        /// </summary>
        private bool bInit = false;

        public void Awake()
        {
            // Order matters: the map must exist before levels are read, because
            // ReadPlayerLocalScienceInfo only visits types already in scienceMap.
            InitBaseInfo(items);
            ReadPlayerLocalScienceInfo();
        }

        private string strScienceHead = "SCICENCE_";   
       /*
        a=49.116,b=0.88397
OKP:a= 2.59359,b=197.406 其他
a=1.65131,b=198.349 三色
*/
        private float stars_a = 49.116f;
        private float stars_b = 0.88397f;
        private float other_a = 2.59359f;
        private float other_b = 197.406f;
        private float fA = 1.65131f;
        private float fB = 198.349f;
        /// <summary>
        /// One entry per EScienceType. The values are the same ScienceItemInfo objects as in items,
        /// so level and cost writes land on those objects.
        /// </summary>
        private Dictionary<EScienceType, ScienceItemInfo> scienceMap = new Dictionary<EScienceType, ScienceItemInfo>();    

        private void InitBaseInfo(ScienceItemInfo[] types)
        {
            if (bInit)
            {
                Debug.LogError("重复初始化。。。");
                return;
            }

            foreach (var type in types)
            {
                // A duplicate type is logged and skipped; the first entry of a type is kept.
                if (scienceMap.ContainsKey(type.sciencetype))
                {
                    Debug.Log("重复的类型。。。");
                    continue;
                }
                scienceMap.Add(type.sciencetype, type);
            }
            bInit = true;
        }

        private void ReadPlayerLocalScienceInfo()
        {
            // The ScienceInit marker is written only once, and on that first run every known type
            // is stored as level 0. A type added later has no stored key, and GetInt below falls
            // back to 0 for it as well.
            if (!ObscuredPrefs.HasKey("ScienceInit"))
            {
                ObscuredPrefs.SetInt("ScienceInit", 1);
                foreach (var iter in scienceMap.Keys)
                {                    
                    // The key is the prefix followed by the enum name, because C# string
                    // concatenation formats an enum value by its name, for example the prefix
                    // followed by Science_Red.
                    ObscuredPrefs.SetInt(strScienceHead + scienceMap[iter].sciencetype, 0);
                }
            }
            foreach (var iter in scienceMap.Keys)
            {                
                int level = ObscuredPrefs.GetInt(strScienceHead + scienceMap[iter].sciencetype, 0);
                scienceMap[iter].scienceCurLevel = level;
            }
            // Costs depend on the levels just loaded, so they are computed only after every level
            // is set.
            CalulateNextLvNeedGold();
        }

        private void CalulateNextLvNeedGold()
        {
            foreach (var iter in scienceMap.Keys)
            {
                int iNeedGold = 0;
                // Only these five types are priced; any other type gets a next-level cost of 0.
                switch (scienceMap[iter].sciencetype)
                {
                    case EScienceType.Science_Red:
                    case EScienceType.Science_Blue:
                    case EScienceType.Science_Green:
                    case EScienceType.Science_ThreeOpend:
                    case EScienceType.Science_50PerGot:
                        // The price is for the level after the current one: current level 0 asks
                        // for CalulateNeedGold3(1), and current level 4 asks for
                        // CalulateNeedGold3(5).
                        iNeedGold = CalulateNeedGold3((int)scienceMap[iter].scienceCurLevel + 1);
                        break;
                    default:
                        break;
                }
                scienceMap[iter].scienceNextLvNeedGold = iNeedGold;
            }
        }

        private int CalulateNeedGold(int iLevel)
        {
            int iNeedGold = 0;
            if (iLevel <= 1)
            {
                iNeedGold = 50;
            }
            else
            {
                iNeedGold += CalulateNeedGold(iLevel - 1);
                iNeedGold += CalulateNeedGoldHelper(iLevel);
            }
            return iNeedGold;
        }

        private int CalulateNeedGoldHelper(int iLevel)
        {
            int iNeedGold = 0;
            if (iLevel < 5)
            {
                iNeedGold = 5;
            }
            else if (iLevel >= 5 && iLevel < 10)
            {
                iNeedGold = 10;
            }
            else if (iLevel >= 10 && iLevel < 15)
            {
                iNeedGold = 15;
            }
            else if (iLevel >= 15 && iLevel < 20)
            {
                iNeedGold = 25;
            }
            else if (iLevel >= 20 && iLevel < 25)
            {
                iNeedGold = 35;
            }
            else if (iLevel >= 25 && iLevel < 30)
            {
                iNeedGold = 40;
            }
            else if (iLevel >= 30 && iLevel < 35)
            {
                iNeedGold = 60;
            }
            else if (iLevel >= 35 && iLevel < 40)
            {
                iNeedGold = 80;
            }
            else if (iLevel >= 40 && iLevel < 45)
            {
                iNeedGold = 90;
            }
            else if (iLevel >= 45 && iLevel <= 50)
            {
                iNeedGold = 100;
            }
            return iNeedGold;
        }

       

        private int CalulateNeedGold2(int iLevel)
        {
            int iNeedGold = 0;
            if (iLevel <= 1)
            {
                iNeedGold = 200;
            }
            else
            {
                iNeedGold += iLevel * 5;
                iNeedGold += CalulateNeedGold2(iLevel - 1);
            }
            return iNeedGold;
        }

        private int CalulateNeedGold3(int iLevel)
        {
            // Quadratic in the level using fA and fB, truncated toward zero by the cast. Level 1
            // gives 1.65131 + 198.349 = 200.00031, so 200. Level 2 gives 6.60524 + 198.349 =
            // 204.95424, so 204. Level 10 gives 165.131 + 198.349 = 363.48, so 363.
            float fNeedGold = fA * (iLevel*iLevel) + fB;
            return (int)fNeedGold;
        }

        public ScienceItemInfo GetScienceInfoByType(EScienceType type)
        {
            // Linear scan over the map; returns null when the type has no entry.
            foreach (var iter in scienceMap.Keys)
            {
                if (scienceMap[iter].sciencetype == type)
                {
                    return scienceMap[iter];
                }
            }
            return null;
        }

        public List<ScienceItemInfo> GetScienceInfo()
        {
            // A new list is built on each call, so callers may reorder or shrink it freely. Its
            // elements are the live entries of scienceMap, not copies, because ScienceItemInfo is
            // a class.
            List<ScienceItemInfo> listScience = new List<ScienceItemInfo>();
            foreach (var iter in scienceMap.Keys)
            {
                listScience.Add(scienceMap[iter]);
            }
            return listScience;
        }

        public void UpgradeScience(EScienceType type,bool bNeedGold)
        {
            foreach (var iter in scienceMap.Keys)
            {
                if (scienceMap[iter].sciencetype == type)
                {
                    // The cost is read before the level changes, so the gold taken is the price of
                    // the level being bought. With bNeedGold false, the level rises for free.
                    if (bNeedGold)
                    {
                        CxSingleton<PlayerInfo>.Instance.AddPlayerGoldNumber(-1 * ((int)scienceMap[iter].scienceNextLvNeedGold));
                    }
                    
                    scienceMap[iter].scienceCurLevel++;
                    // Clamps the level so it never stays above scienceMaxLevel, even when this is
                    // called at the cap.
                    if ((int)scienceMap[iter].scienceCurLevel > scienceMap[iter].scienceMaxLevel)
                    {
                        scienceMap[iter].scienceCurLevel = scienceMap[iter].scienceMaxLevel;
                    }
                }
            }
            // Costs are recomputed before saving. SaveScienceInfo writes the level of every entry,
            // not only the upgraded one.
            CalulateNextLvNeedGold();
            SaveScienceInfo(type);
        }

        private void SaveScienceInfo(EScienceType type)
        {
            foreach (var iter in scienceMap.Keys)
            {
                ObscuredPrefs.SetInt(strScienceHead + scienceMap[iter].sciencetype, (int)scienceMap[iter].scienceCurLevel);
            }
        }

        /// <summary>
        /// Returns 0 when the type has no entry. Science_ThreeOpend above level 0 gets a base of
        /// 500 plus level times leveladdvalue: level 2 with leveladdvalue 50 gives 600. At level 0
        /// it falls to the plain branch and gives 0. Other types give level times leveladdvalue,
        /// for example 3 x 20 = 60, but a level stored above scienceMaxLevel gives 500 plus max
        /// times leveladdvalue.
        /// </summary>
        public int GetScienceFactorByType(EScienceType type)
        {
            int iFactor = 0;
            foreach (var iter in scienceMap.Keys)
            {
                if(scienceMap[iter].sciencetype == type)
                {
                    if(type == EScienceType.Science_ThreeOpend && (int)scienceMap[iter].scienceCurLevel > 0)
                    {
                        if ((int)scienceMap[iter].scienceCurLevel > scienceMap[iter].scienceMaxLevel)
                        {
                            iFactor = 500 + (scienceMap[iter].scienceMaxLevel * scienceMap[iter].leveladdvalue);
                        }
                        else
                        {
                            iFactor = 500 + ((int)scienceMap[iter].scienceCurLevel * scienceMap[iter].leveladdvalue);
                        }
                    }
                    else
                    {
                        if ((int)scienceMap[iter].scienceCurLevel > scienceMap[iter].scienceMaxLevel)
                        {
                            iFactor = 500 + (scienceMap[iter].scienceMaxLevel * scienceMap[iter].leveladdvalue);
                        }
                        else
                        {
                            iFactor = (int)scienceMap[iter].scienceCurLevel * scienceMap[iter].leveladdvalue;
                        }
                    }                    
                }
            }
            return iFactor;
        }

        /// <summary>
        /// True when at least one entry other than Science_ThreeOpend and Science_50PerGot is below
        /// its max level and its next-level cost is no more than the player's gold; the loop stops
        /// at the first such entry. An empty map gives false, as does one where all such entries
        /// are maxed or too costly.
        /// </summary>
        public bool IfEnoughGoldUpgrade()
        {
            bool bEnoughGold = false;
            foreach (var iter in scienceMap.Keys)
            {
                if(scienceMap[iter].sciencetype != EScienceType.Science_ThreeOpend
                    && scienceMap[iter].sciencetype != EScienceType.Science_50PerGot)
                {
                    if ((int)scienceMap[iter].scienceCurLevel >= scienceMap[iter].scienceMaxLevel)
                    {
                        bEnoughGold = false;
                    }
                    else
                    {
                        if (CxSingleton<PlayerInfo>.Instance.GetPlayerGoldNumber() >= (int)scienceMap[iter].scienceNextLvNeedGold)
                        {
                            bEnoughGold = true;
                            break;
                        }
                        bEnoughGold = false;
                    }
                }
                
            }
            return bEnoughGold;
        }
    }

    /// <summary>
    /// One upgrade entry as set in the inspector. scienceCurLevel and scienceNextLvNeedGold are
    /// filled at run time by StaticScience.
    /// </summary>
    [System.Serializable]
    public class ScienceItemInfo
    {
        public EScienceType sciencetype;
        public int scienceMaxLevel;
        /// <summary>
        /// Amount added per level when GetScienceFactorByType computes a factor.
        /// </summary>
        public int leveladdvalue;
        public string scienceName = string.Empty;
        public string context = string.Empty;
        public string scienceTubiao = string.Empty;
        /// <summary>
        /// An ObscuredInt from the anti-cheat library, cast to int wherever it is compared, priced
        /// or stored.
        /// </summary>
        public ObscuredInt scienceCurLevel = 0;
        public ObscuredInt scienceNextLvNeedGold = 0;
    }
}
