/*
 * Holds one level's settings as a Unity asset: its pass mode, time limit, chances for special and
 * colored cells to appear, star score thresholds, rewards and the target for each mode.
 * WhatStarGotByScore turns a score into 0 to 3 stars. Each IfPassLevel method checks only the goal
 * of its own mode and returns false when levletype names another mode, so a caller can test all
 * three and only the matching one can succeed.
 */
using UnityEngine;
using Jaltalia.Common;
using MelsaNo;

namespace BCConfig
{
    [SerializeField]
    public class LevelBaseConfig : ScriptableObject
    {
        public int iLevelId;

        /// <summary>
        /// Decides which of the IfPassLevel methods can return true for this level.
        /// </summary>
        public EBattleScenePassType levletype = EBattleScenePassType.BSPT_Classics;

        public string strPassContent = "获得得分1000";

        public int iTotalTime = 60;


        public bool bDisappearCell = false;
        public float fDisaCellBrthPer;
		public int iDisaCellBrth;

		public bool bUpgradeCell = false;
		public float fUpgdCellBrthPer;
		public int iUpgdCellBrth;

        public bool bRainbow = false;
        public float fRainbowBrthPer;
        public int iRainbowBrth;

		/// <summary>
		/// The default chances add up to exactly 1.0 (0.333 + 0.333 + 0.334).
		/// </summary>
		public float fRedCellBirthPer = 0.333f;
		public float fGreenCellBirthPer = 0.333f;
		public float fBlueCellBirthPer = 0.334f;

        //1-3个星的评价标准
        public int iLevelOneStar = 1000;
        /// <summary>
        /// Thresholds are tested from three stars downward, so when a higher threshold is not
        /// larger than a lower one, the higher star count wins.
        /// </summary>
        public int iLevelTwoStar = 5000;
        public int iLevelThreeStar = 10000;

        //奖励心的个数
        public int iAwardStarOne_Gold;
        public int iAwardStarTwo_Gold;
        public int iAwardStarThree_Gold;

        public int iAwardStarOne_Health = 0;
        public int iAwardStarTwo_Health = 1;
        public int iAwardStarThree_Health = 1;
 
        //经典模式的通关分数
        public int iClassics_passscore = 1000;

        //消灭指定星星个数的模式
        public int iDestroyStar_redstar;
        public int iDestroyStar_greenstar;
        public int iDestroyStar_bluestar;

        //在指定时间内完成连击
        public int iCombo_score;

        public int iCombo_guaidian_one = 10;
        public int iCombo_guaidian_two = 25;
        public int iCombo_guaidian_three = 50;

        public int iCombo_guaidian_jieduan_1 = 1;
        public int iCombo_guaidian_jieduan_2 = 10;
        public int iCombo_guaidian_jieduan_3 = 20;
        public int iCombo_guaidian_jieduan_4 = 50;

        //返回星星个数
        public int WhatStarGotByScore(int iScore)
        {
            // Example with the default thresholds: 6000 fails 10000, passes 5000 and gives 2
            // stars; 999 passes none and stays 0.
            int iStar = 0;
            if (iScore >= iLevelThreeStar)
            {
                iStar = 3;
            }
            else if (iScore >= iLevelTwoStar)
            {
                iStar = 2;
            }
            else if (iScore >= iLevelOneStar)
            {
                iStar = 1;
            }

            return iStar;
        }

        //返回是否通关
        public bool IfPassLevelScore(int iScore)
        {
            // A Classics level passes on iClassics_passscore alone; any other mode returns false
            // here whatever the score.
            if (levletype == EBattleScenePassType.BSPT_Classics)
            {
                return iScore >= iClassics_passscore;
            }

            return false;
        }

        //返回是否通关
        public bool IfPassLevelStars(int iRed, int iGreen, int iBlue)
        {
            if (levletype == EBattleScenePassType.BSPT_Destroystars)
            {
                // All three color counts must reach their targets, so the order of the nested
                // checks does not change the result; a target of 0 is met by any count of 0 or
                // more.
                if (iRed >= iDestroyStar_redstar) 
                {
                    if (iBlue >= iDestroyStar_bluestar)
                    {
                        if (iGreen >= iDestroyStar_greenstar)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }

            return false;
        }

        public bool IfPassLevelCombo(int iScore)
        {
            // Combo levels compare the score with iCombo_score, not with iClassics_passscore.
            if (levletype == EBattleScenePassType.BSPT_Combo)
            {
                if (iScore >= iCombo_score)
                {
                    return true;
                }
            }
            return false;
        }

    }
}
