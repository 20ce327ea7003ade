/*
 * Runs the HUD for the destroy-stars mode. Start reads the current level's config through
 * BattleMgr.iCurChaLevel and, for a Destroystars level only, copies the per-color targets into
 * remaining counters and their labels. AddDestroyStar is called once per destroyed cell: it lowers
 * that color's remaining count, never below zero, and raises its destroyed total. The getters
 * return the destroyed totals, and ShackTarget gives a color's icon a short scale pulse.
 */
using UnityEngine;
using Jaltalia.Common;
using BCConfig;
using MelsaNo;
using EvvaRo;
using JalreTia;

namespace JalreTia
{
    public class UIScroeMacStars : MonoBehaviour
    {
        public UILabel lableRedNumber = null;
        public UILabel lableGreenNumber = null;
        public UILabel lableBlueNumber = null;

        /// <summary>
        /// Counts still needed per color; they start at the config targets, only go down, stop at 0
        /// and are what the labels show.
        /// </summary>
        private int iDestroyStar_redstar = 0;
        private int iDestroyStar_greenstar = 0;
        private int iDestroyStar_bluestar = 0;

        //已经消灭的星星
        private int iCurRed = 0;
        /// <summary>
        /// Destroyed totals keep counting past the target and are what the getters return.
        /// </summary>
        private int iCurGreen = 0;
        private int iCurBlue = 0;

        public GameObject objRed = null;
        public GameObject objGreen = null;
        public GameObject objBlue = null;

        void Start()
        {
            InitLevelBaseInfo();
        }

        // Update is called once per frame
        void Update()
        {
 
        }

        /// <summary>
        /// The scale is reset to 1 before ScaleFrom, so each pulse animates from 1.2 back to 1 even
        /// if an earlier pulse was cut short; the color objects are used without a null check.
        /// </summary>
        public void ShackTarget(ECellColor colorSender)
        {
            switch (colorSender)
            {
                case ECellColor.ECell_Color_Null:
                    break;
                case ECellColor.ECell_Color_Red:
                    {
                        objRed.transform.localScale = new Vector3(1,1,1);
                        iTween.ScaleFrom(objRed,new Vector3(1.2f,1.2f,1),0.3f);
                    }
                    break;
                case ECellColor.ECell_Color_Green:
                    {
                        objGreen.transform.localScale = new Vector3(1, 1, 1); 
                        iTween.ScaleFrom(objGreen,new Vector3(1.2f,1.2f,1),0.3f);

                    }
                    break;
                case ECellColor.ECell_Color_Blue:
                    { 
                        objBlue.transform.localScale = new Vector3(1, 1, 1); 
                        iTween.ScaleFrom(objBlue,new Vector3(1.2f,1.2f,1),0.3f);
                    }
                    break;
            }
        }

        private void InitLevelBaseInfo()
        {
            int iCurLevel = BattleMgr.Instance.iCurChaLevel;
            LevelBaseConfig config = LevelConfigMgr.Instance.GetLevelConfigByLevelIndex(iCurLevel);
            // For a missing config or another level type the counters stay 0 and the labels keep
            // their scene text.
            if ((config != null) && (config.levletype == EBattleScenePassType.BSPT_Destroystars))
            {
                iDestroyStar_redstar = config.iDestroyStar_redstar;
                iDestroyStar_greenstar = config.iDestroyStar_greenstar;
                iDestroyStar_bluestar = config.iDestroyStar_bluestar;

                if (lableRedNumber != null)
                {
                    lableRedNumber.text = iDestroyStar_redstar.ToString();
                }

                if (lableGreenNumber != null)
                {
                    lableGreenNumber.text = iDestroyStar_greenstar.ToString();
                }

                if (lableBlueNumber != null)
                {
                    lableBlueNumber.text = iDestroyStar_bluestar.ToString();
                }
            }
        }

        public void AddDestroyStar(ECellColor cellColor)
        {
            switch (cellColor)
            {
                case ECellColor.ECell_Color_Null:
                    break;
                case ECellColor.ECell_Color_Red:
                    {
                        // Example: with a red target of 3, four red cells leave the label at 0
                        // while iCurRed reaches 4.
                        iDestroyStar_redstar -= 1;
                        if (iDestroyStar_redstar < 0)
                        {
                            iDestroyStar_redstar = 0;
                        }

                        iCurRed++;
                        if (lableRedNumber != null)
                        {
                            lableRedNumber.text = iDestroyStar_redstar.ToString();
                        }

                    }
                    break;
                case ECellColor.ECell_Color_Green:
                    {
                        iDestroyStar_greenstar -= 1;
                        if (iDestroyStar_greenstar < 0)
                        {
                            iDestroyStar_greenstar = 0;
                        }

                        iCurGreen++;
                        if (lableGreenNumber != null)
                        {
                            lableGreenNumber.text = iDestroyStar_greenstar.ToString();
                        }

                    }
                    break;
                case ECellColor.ECell_Color_Blue:
                    {
                        iDestroyStar_bluestar -= 1;
                        if (iDestroyStar_bluestar < 0)
                        {
                            iDestroyStar_bluestar = 0;
                        }

                        iCurBlue++;
                        if (lableBlueNumber != null)
                        {
                            lableBlueNumber.text = iDestroyStar_bluestar.ToString();
                        }
                    }
                    break;
            }
        }

        public int GetDestroyStarRed()
        {
            return iCurRed;
        }

        public int GetDestroyStarGreen()
        {
            return iCurGreen;
        }

        public int GetDestroyStarBlue()
        {
            return iCurBlue;
        }
    }
}
