/*
 * Holds the state of the battle in progress: the current level and its config, score parts,
 * destroyed ball counts, combo score, shop props marked as used and the game state. Assigning
 * iCurChaLevel reloads infocell and levelconfig, and bRankBattle saves or restores the level index
 * around a rank battle. SaveCurrentBattleResult turns the collected counts into a total score,
 * pass result, star rating, gold, record flag and awards, and reports the outcome. It reads
 * levelconfig and infocell, so a level must have been assigned first. SetGameState controls
 * Time.timeScale and the effect camera, and the two Clear methods zero the per-battle values
 * before another run.
 */
using UnityEngine;
using System.Collections.Generic;
using MelsaNo;
using EvvaRo;
using BCConfig;

namespace JalreTia {
    // 战局管理器
    public class BattleMgr : CxSingleton<BattleMgr>
    {
        /// <summary>
        /// Gold per star: iGotGold is this value times the integer value of the adjusted star enum,
        /// so a star value of 3 would give 300.
        /// </summary>
        private const int STARTOSCORE = 100;                  // 三星一个对应多少金币

        /// <summary>
        /// Reloaded by InitCurlevelInfo whenever iCurChaLevel changes to a different value. Its
        /// iMaxScore and levelstar are updated by SaveCurrentBattleResult.
        /// </summary>
        public LevelInfocell infocell;                          // 记录了和当前这个关卡相关的信息
        public LevelBaseConfig levelconfig;                     // 当前关卡的配置文件信息

        /// <summary>
        /// Last state passed to SetGameState, returned by GetGameState.
        /// </summary>
        private EGameState gameState;

        private bool _bRankBattle = false;
        /// <summary>
        /// Level index remembered when bRankBattle is set to true and written back to iCurChaLevel
        /// when it is set to false.
        /// </summary>
        public int iOldChaLevel = 0;

        /// <summary>
        /// Starts at -1, so the first assignment of any other index passes the equality check and
        /// loads level info.
        /// </summary>
        private int _iCurChaLevel = -1;
        private int _iMaxLianji = 0;                           // 最大的连击数
        private int _iNormalScroe = 0;                         // 总分值
        private int _iComboScoreEx = 0;                        // 连击奖励分
        private int _iPlayTotalTime = 0;                       // 游戏时间
        private int _iScoreAddition = 0;                       // 科技加成分数
        public float fSciencePer = 0.0f;                       // 科技分数加成比率
        private int _iGotGold = 0;                             // 获得的金币值
        public int iTotalScore = 0;                            // 最终总分值
        public bool bBrokenRecord = false;                     // 是否打破记录
        public bool bPassLevel = false;                        // 是否过关
        public ELevelEvaluate levelstar = ELevelEvaluate.EEvaluate_star_0;
        public int iDestroyStar_Red = 0;                       // 在这局游戏中打掉的红色球总数
        public int iDestroyStar_Blue = 0;                      // 在这局游戏中打掉的蓝色球总数
        public int iDestroyStar_Green = 0;                     // 在这局游戏中打掉的绿色球总数
        public int iComboTotalScore = 0;                       // 连击模式下的获得的分数

        public int iAwardGold = 0;                             // 获得的奖励金币值
        public int iAwardHealth = 0;                           // 获得的奖励生命值
        
        public bool bReOpenCurLevel_gamepause = false;          // 重新打开当前关  游戏暂停时的使用
        public bool bReOpenCurLevel = false;                    // 重新打开当前关
        public bool bBrokeCurLevel = false;                     // 是否是打破记录
        public bool bReOpenRankView = false;                    // 重新打开ranking
        public bool bOpenRankShare = false;


        /// <summary>
        /// Maps each prop to a used flag. A prop that is absent reads as unused, and so does one
        /// present with false.
        /// </summary>
        private Dictionary<EGamePropType, bool> propTypeMap = new Dictionary<EGamePropType, bool>();

        /// <summary>
        /// Example: at level 4, setting true saves 4. Playing level 20 then sets iCurChaLevel to
        /// 20, and setting false writes 4 back, which reloads level 4's info. Setting false without
        /// an earlier true restores whatever iOldChaLevel holds, initially 0.
        /// </summary>
        public bool bRankBattle
        {
            get
            {
                return _bRankBattle;
            }
            set
            {
                if (value == true)
                {
                    this.iOldChaLevel = this.iCurChaLevel;
                    _bRankBattle = value;
                }
                else
                {
                    this.iCurChaLevel = this.iOldChaLevel;
                    _bRankBattle = value;
                }
              
            }
        }

        public int iCurChaLevel 
        {
            get
            {
                return _iCurChaLevel;
            }
            set
            {
                // Assigning the index already held does not reload infocell or levelconfig.
                if (_iCurChaLevel == value)
                {
                    return;
                }
                _iCurChaLevel = value;

                this.InitCurlevelInfo();
            }
        }

        public int iMaxLianji 
        {
            get 
            {
                return _iMaxLianji;
            }

            set 
            {
                _iMaxLianji = value;
            }
        }

        public int iNormalScore 
        {
            get 
            {
                return _iNormalScroe;
            }
            set 
            {
                _iNormalScroe = value;
            }
        }

        public int iComboScoreEx 
        {
            get 
            {
                return _iComboScoreEx;
            }
            set 
            {
                _iComboScoreEx = value;
            }
        }

        public int iPlayTotalTime 
        {
            get 
            {
                return _iPlayTotalTime;
            }
            set 
            {
                _iPlayTotalTime = value;
            }
        }

        public int iScoreAddition 
        {
            get 
            {
                return _iScoreAddition;
            }
            set 
            {
                _iScoreAddition = value;
            }
        }

        public int iGotGold 
        {
            get 
            {
                return _iGotGold;
            }
            set 
            {
                _iGotGold = value;
            }
        }

        private void InitCurlevelInfo()
        {
            // Neither result is null-checked here, and both are dereferenced without checks in
            // SaveCurrentBattleResult and in the pass and star queries.
            this.infocell = PlayerLevelInfo.Instance.GetLevelInfoByIndex(this.iCurChaLevel);
            this.levelconfig = LevelConfigMgr.Instance.GetLevelConfigByLevelIndex(this.iCurChaLevel);
        }

        // 保存当前战局的结果
        public void SaveCurrentBattleResult() 
        {
            // 计算战局结果
            int iScience = StaticScience.Instance.GetScienceFactorByType(EScienceType.Science_50PerGot);
            // The science factor is read as a percentage. Example: factor 50 gives 0.5, so normal
            // score 1000 gives addition 500 and total 1500. The int cast truncates, so 333 × 0.5 =
            // 166.5 becomes 166.
            this.fSciencePer = iScience / 100.0f;
            this.iScoreAddition = (int)(this.iNormalScore * this.fSciencePer);
            this.iTotalScore = this.iNormalScore + this.iScoreAddition;

            // 如果是排行关模式
            if (this.levelconfig.levletype == EBattleScenePassType.BSPT_Rank) {
                // Rank levels always pass. Classics levels check the total score, destroy-stars
                // levels check the red, green and blue counts (passed in that order) and any other
                // type checks iComboTotalScore.
                this.bPassLevel = true;
            }
            else if (this.levelconfig.levletype == EBattleScenePassType.BSPT_Classics) {
                this.bPassLevel = this.levelconfig.IfPassLevelScore(this.iTotalScore);
            }
            else if (this.levelconfig.levletype == EBattleScenePassType.BSPT_Destroystars) {
                this.bPassLevel = this.levelconfig.IfPassLevelStars(this.iDestroyStar_Red, this.iDestroyStar_Green, this.iDestroyStar_Blue);
            }
            else {
                this.bPassLevel = this.levelconfig.IfPassLevelCombo(this.iComboTotalScore);
            }
            // Stars come from the total score including the science bonus, and AdjustLevelStarGot
            // then lifts star_0 to star_1. So even a failed battle rates at least one star and
            // earns gold through STARTOSCORE.
            this.levelstar = (ELevelEvaluate)this.levelconfig.WhatStarGotByScore(this.iTotalScore);
            this.levelstar = this.AdjustLevelStarGot(this.levelstar);
            this.iGotGold = BattleMgr.STARTOSCORE * (int)this.levelstar;
            // The comparison is strict, so equalling the stored best is not a record. The new best
            // goes into infocell whether or not the level is passed, but SaveLvPassInfo is called
            // only on a pass.
            this.bBrokenRecord = this.iTotalScore > this.infocell.iMaxScore;
            if (this.bBrokenRecord) 
            {
                this.infocell.iMaxScore = this.iTotalScore;
            }

            // Must be read before the pass branch below overwrites infocell.levelstar. A stored
            // star_0 counts as never passed.
            bool bFirstPass = false;
            if (this.infocell.levelstar == ELevelEvaluate.EEvaluate_star_0) 
            {
                bFirstPass = true;
            }
            if (bPassLevel) 
            {
                // On a pass the stored rating is replaced by this battle's rating, whether it is
                // higher or lower than before.
                this.infocell.levelstar = this.levelstar;
                PlayerLevelInfo.Instance.SaveLvPassInfo(this.infocell);
            }

            // Both awards use the adjusted star, so at least the one-star amounts. Health is kept
            // only on a first pass.
            this.iAwardGold = this.CalculateAwardGold(this.levelstar);
            this.iAwardHealth = this.CalculateAwardHealth(this.levelstar);
            if (!bFirstPass) 
            {
                this.iAwardHealth = 0;
            }

            // 如果是继续天梯挑战 则显示上次战绩
            if (BattleMgr.Instance.bRankBattle) 
            {
                // Rank path: the total score is sent with RequestTrackResult and the after-battle
                // award display is turned off. SetCurLevelAward is not called, so the awards
                // computed above are not passed to BattleAwardMgr.
                SingletonMono<BCNet.BCGameHttp>.Instance.RequestTrackResult(this.iTotalScore);
                BattleAwardMgr.Instance.bShowAfterBattle = false;

                PlayerInfo.Instance.iLastRankScore = this.iTotalScore;
                PlayerInfo.Instance.bLastBroken = this.bBrokenRecord;
            }
            else 
            {
                BattleAwardMgr.Instance.bShowAfterBattle = true;
                // Failure outside rank mode: gold is cut to a third by integer division (100
                // becomes 33), health is zeroed, the award is not flagged as a first pass and the
                // consecutive-failure counter is incremented.
                if (!bPassLevel)
                {
                    this.iAwardGold = this.iAwardGold / 3;
                    this.iAwardHealth = 0;
                    bFirstPass = false;
                    ++PlayerInfo.Instance.iFailedContinute;
                }
                BattleAwardMgr.Instance.SetCurLevelAward(this.iCurChaLevel, this.iAwardGold, this.iAwardHealth, bFirstPass);
            }
            if (bPassLevel)
            {
                // Level names are 1-based: index 0 reports "level:1". Rank battles always report
                // completion, because bPassLevel was forced true.
                Jaltalia.SDK.BridavexAndroidUtils.getInstance().finishLevel("level:" + (BattleMgr.Instance.iCurChaLevel + 1).ToString());
                TDGAMission.OnCompleted("level:" + (BattleMgr.Instance.iCurChaLevel + 1).ToString());
            }
            else 
            {
                Jaltalia.SDK.BridavexAndroidUtils.getInstance().failLevel("level:" + (BattleMgr.Instance.iCurChaLevel + 1).ToString(), "过关条件不足");
                TDGAMission.OnFailed("level:" + (BattleMgr.Instance.iCurChaLevel + 1).ToString(), "过关条件不足");
            }
        }

        // 计算当前关卡的奖励金币值
        private int CalculateAwardGold(ELevelEvaluate evaluate) 
        {
            // Rewards add up by star: star_2 gets the one- and two-star amounts. Example: 10, 20
            // and 30 give 60 for star_3. star_0 and any other value give 0.
            int iValue = 0;

            switch (evaluate) 
            {
                case ELevelEvaluate.EEvaluate_star_0:
                    break;
                case ELevelEvaluate.EEvaluate_star_1:
                    iValue += this.levelconfig.iAwardStarOne_Gold;
                    break;
                case ELevelEvaluate.EEvaluate_star_2:
                    iValue += this.levelconfig.iAwardStarOne_Gold;
                    iValue += this.levelconfig.iAwardStarTwo_Gold;
                    break;
                case ELevelEvaluate.EEvaluate_star_3:
                    iValue += this.levelconfig.iAwardStarOne_Gold;
                    iValue += this.levelconfig.iAwardStarTwo_Gold;
                    iValue += this.levelconfig.iAwardStarThree_Gold;
                    break;
                default:
                    break;
            }

            return iValue;
        }

        // 计算当前关卡的奖励生命值
        private int CalculateAwardHealth(ELevelEvaluate evaluate) 
        {
            // Same cumulative scheme as CalculateAwardGold, using the health fields.
            int iValue = 0;

            switch (evaluate) 
            {
                case ELevelEvaluate.EEvaluate_star_0:
                    break;
                case ELevelEvaluate.EEvaluate_star_1:
                    iValue += this.levelconfig.iAwardStarOne_Health;
                    break;
                case ELevelEvaluate.EEvaluate_star_2:
                    iValue += this.levelconfig.iAwardStarOne_Health;
                    iValue += this.levelconfig.iAwardStarTwo_Health;
                    break;
                case ELevelEvaluate.EEvaluate_star_3:
                    iValue += this.levelconfig.iAwardStarOne_Health;
                    iValue += this.levelconfig.iAwardStarTwo_Health;
                    iValue += this.levelconfig.iAwardStarThree_Health;
                    break;
                default:
                    break;
            }

            return iValue;
        }

        // 修正战局中获得的评价星
        private ELevelEvaluate AdjustLevelStarGot(ELevelEvaluate levelstar) 
        {
            // Only star_0 is changed. Every other value, including values outside the named stars,
            // passes through.
            if (levelstar == ELevelEvaluate.EEvaluate_star_0)
            {
                return ELevelEvaluate.EEvaluate_star_1;
            }
            return levelstar;
        }

        // 使用商店道具
        public void UseGameProp(EGamePropType proptype, bool bUsed) 
        {
            // Adds the prop or overwrites its flag. Passing false keeps the key but marks it
            // unused.
            if (this.propTypeMap.ContainsKey(proptype)) 
            {
                this.propTypeMap[proptype] = bUsed;
            }
            else 
            {
                this.propTypeMap.Add(proptype, bUsed);
            }
        }
        // 清空道具列表
        public void CleanAllPropUsed() 
        {
            // Drops every entry, so afterwards every prop reads as unused.
            this.propTypeMap.Clear();
        }
        // 检查是否使用了该道具
        public bool IfUsedPropByType(EGamePropType type) 
        {
            bool bUsed = false;
            if (this.propTypeMap.ContainsKey(type)) 
            {
                bUsed = this.propTypeMap[type];
            }
            return bUsed;
        }
        // 减少玩家的道具
        public void DecreasePlayerProp() 
        {
            // Takes one of each prop marked used from the player. The map is not cleared, so a
            // second call before CleanAllPropUsed takes them again.
            foreach (EGamePropType proptype in this.propTypeMap.Keys) 
            {
                if (this.propTypeMap[proptype])
                {
                    PlayerInfo.Instance.AddPropNumberByType(proptype, -1);
                }
            }
        }
        //看有没有用道具
        public bool IfPlayerUseSomeProp() 
        {
            // Stops at the first prop marked used. An empty map gives false.
            bool bUse = false;
            foreach (EGamePropType proptype in this.propTypeMap.Keys)
            {
                if (this.propTypeMap[proptype]) 
                {
                    bUse = true;
                    break;
                }
            }
            return bUse;
        }
        /// <summary>
        /// Returns a new list in the dictionary's enumeration order, holding only props whose flag
        /// is true.
        /// </summary>
        public List<EGamePropType> GetAllUseProps() 
        {
            List<EGamePropType> list = new List<EGamePropType>();

            foreach (EGamePropType proptype in this.propTypeMap.Keys)
            {
                if (this.propTypeMap[proptype])
                {
                    list.Add(proptype);
                }
            }

            return list;
        }
        // 设定游戏状态   游戏的各个状态都分别设定时间比例    有一个主游戏时间比例
        public void SetGameState(EGameState state)
        {
            // Pause sets timeScale to 0, which freezes scaled time, and disables the effect
            // camera. Playing re-enables the camera and sets 1. Start and end set 1 without
            // touching the camera. Any other state, such as guiding, is only recorded and leaves
            // timeScale unchanged.
            Debug.Log("SetGameState: " + state.ToString());
            this.gameState = state;
            switch (state)
            {
                case EGameState.EGameState_start:
                    Time.timeScale = 1.0f;
                    break;
                case EGameState.EGameState_playing:
                    // The camera is looked up by tag each time, and a missing object or component
                    // is skipped.
                    GameObject cameraObj = GameObject.FindGameObjectWithTag("EffectCamera");
                    if (cameraObj != null)
                    {
                        Camera cm = cameraObj.GetComponent<Camera>();
                        if (cm != null)
                        {
                            cm.enabled = true;
                        }
                    }                     
                    Time.timeScale = 1.0f;
                    break;
                case EGameState.EGameState_pause:                 
                    GameObject cmObj = GameObject.FindGameObjectWithTag("EffectCamera");
                    if (cmObj != null)
                    {
                        Camera cm = cmObj.GetComponent<Camera>();
                        if (cm != null)
                        {
                            cm.enabled = false;
                        }                   
                    }
             
                    Time.timeScale = 0.0f;
                    break;
                case EGameState.EGameState_end:
                    Time.timeScale = 1.0f;
                    break;
                default:
                    break;
            }
        }

        // 获取游戏状态
        public EGameState GetGameState() 
        {
            // Reports the stored state only; it does not read Time.timeScale.
            return this.gameState;
        }
        // 取得星级评分
        public ELevelEvaluate GetCurStars()
        {
            // Uses iNormalScore without the science bonus and without AdjustLevelStarGot, so
            // during play it can report star_0 and can differ from the levelstar computed on save.
            return (ELevelEvaluate)this.levelconfig.WhatStarGotByScore(this.iNormalScore);
        }

        // 检查分数计数的闯关模式下是否可以过关
        public bool CheckIfPassLevel_Classics(int iScore)
        {
            // For rank levels this always returns false, although SaveCurrentBattleResult treats
            // rank levels as passed. Other level types are not checked against the classics type
            // before the score check runs.
            bool bPassLevel = false;
            if (this.levelconfig.levletype == EBattleScenePassType.BSPT_Rank)
            {
                bPassLevel = false;
            }
            else
            {
                bPassLevel = this.levelconfig.IfPassLevelScore(iScore);
            }

            return bPassLevel;
        }

        // 检查消灭所有星星的闯关模式下是否可以过关
        public bool CheckIfPassLevel_Destroystars(int iRed, int iGreen, int iBlue)
        {
            // Rank levels give false. Every other type goes to IfPassLevelStars, with the colours
            // in red, green, blue order.
            bool bPassLevel = false;
            if (this.levelconfig.levletype == EBattleScenePassType.BSPT_Rank)
            {
                bPassLevel = false;
            }
            else
            {
                bPassLevel = this.levelconfig.IfPassLevelStars(iRed, iGreen, iBlue);
            }
            return bPassLevel;
        }

        // 检查在连击模式下是否可以过关
        public bool CheckIfPassLevel_Combo(int iComboScore)
        {
            // Rank levels give false. Every other type goes to IfPassLevelCombo with the given
            // combo score.
            bool bPassLevel = false;
            if (this.levelconfig.levletype == EBattleScenePassType.BSPT_Rank)
            {
                bPassLevel = false;
            }
            else
            {
                bPassLevel = this.levelconfig.IfPassLevelCombo(iComboScore);
            }
            return bPassLevel;
        }

        // 清除战局结果设定清零
        public void ClearBattleResult()
        {
            // Leaves bPassLevel, bBrokeCurLevel, the prop map, the level and the game state
            // untouched.
            this.iMaxLianji = 0;                           
            this.iNormalScore = 0;                         
            this.iComboScoreEx = 0;                        
            this.iPlayTotalTime = 0;                       
            this.iScoreAddition = 0;                       
            this.fSciencePer = 0.0f;                       
            this.iGotGold = 0;                             
            this.iTotalScore = 0;                          
            this.bBrokenRecord = false;
            this.levelstar = ELevelEvaluate.EEvaluate_star_0;
            this.iDestroyStar_Red = 0;                       // 在这局游戏中打掉的红色球总数
            this.iDestroyStar_Blue = 0;                      // 在这局游戏中打掉的蓝色球总数
            this.iDestroyStar_Green = 0;                     // 在这局游戏中打掉的绿色球总数    
            this.iComboTotalScore = 0;                       // 连击模式下的获得的分数

            this.iAwardGold = 0;
            this.iAwardHealth = 0;
        }
        /// <summary>
        /// Same resets as ClearBattleResult, plus bPassLevel and bBrokeCurLevel. It still leaves
        /// the prop map, the level and the game state as they are.
        /// </summary>
        public void ClearBattleResultByStart()
        {
            this.iMaxLianji = 0;
            this.iNormalScore = 0;
            this.iComboScoreEx = 0;
            this.iPlayTotalTime = 0;
            this.iScoreAddition = 0;
            this.fSciencePer = 0.0f;
            this.iGotGold = 0;
            this.iTotalScore = 0;
            this.bBrokenRecord = false;
            bPassLevel = false;
            this.levelstar = ELevelEvaluate.EEvaluate_star_0;
            this.iDestroyStar_Red = 0;                       // 在这局游戏中打掉的红色球总数
            this.iDestroyStar_Blue = 0;                      // 在这局游戏中打掉的蓝色球总数
            this.iDestroyStar_Green = 0;                     // 在这局游戏中打掉的绿色球总数    
            this.iComboTotalScore = 0;                       // 连击模式下的获得的分数
            this.iAwardGold = 0;
            this.iAwardHealth = 0;
            this.bBrokeCurLevel = false;
        }
    }
}
