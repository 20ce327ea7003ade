/*
 * Drives one cell on the level map. RefreshInfo stores a LevelInfocell and shows the cell as
 * locked when it has no stars, or as cleared otherwise: a one-based number, star sprites, and an
 * award box on some locked levels. SetCurrentChallenge then marks the cell as the current level
 * from the stored infocell, so RefreshInfo must run first. ChallengeLevel records an open level in
 * BattleMgr, moves the guide on and opens the prepare window. Star animations schedule a reward
 * sound after each tween's delay.
 */
using UnityEngine;
using Jaltalia.Common;
using BCConfig;
using MelsaNo;
using JalreTia;
using EvvaRo;

namespace JalreTia
{
    public class LevelCellControl : MonoBehaviour
    {
        public UILabel lable_level = null;
        public UILabel lable_level_big = null;

        public UISprite sprite_star_1 = null;
        public UISprite sprite_star_2 = null;
        public UISprite sprite_star_3 = null;

        public UISprite sprite_background = null;
        [HideInInspector]
        public UISprite sprite_background_cur = null;

        public GameObject objSelecteding = null;

        public GameObject objAwardBox = null;

        public BoxCollider collider = null;

        /// <summary>
        /// Set by RefreshInfo; SetCurrentChallenge and ChallengeLevel read it without a null check.
        /// </summary>
        public LevelInfocell infocell;

        /// <summary>
        /// Sprite names for sprite_background: RefreshInfo gives lock to cells with no stars and
        /// clearance to the others.
        /// </summary>
        public const string strBack_open = "Scene_Now";
        public const string strBack_lock = "Scene_Lock";
        public const string strBack_haveOpend = "Scene_clearance";


    	// Use this for initialization
    	void Start () 
    	{

    	}
	
    	// Update is called once per frame
    	void Update () 
    	{
	
    	}

        void TestFunc()
        {
            // Fills level index 10 with 2 stars, so the label reads "11".
            LevelInfocell testInfo = new LevelInfocell();
            testInfo.iLevel = 10;
            testInfo.iMaxScore = 666;
            testInfo.levelstar = ELevelEvaluate.EEvaluate_star_2;

            RefreshInfo(testInfo);
        }

        public void SetCurrentChallenge()
        {
            // Resets the parent's scale to 1, the same as RefreshInfo does for open cells.
            this.gameObject.transform.parent.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        
            if (lable_level_big != null && lable_level != null)
            {
                NGUITools.SetActive(lable_level.gameObject, false);
                NGUITools.SetActive(lable_level_big.gameObject, true);

                // The big label shows the one-based number (index 0 shows "1"), and the small
                // label is blanked and hidden.
                lable_level_big.text = (infocell.iLevel + 1).ToString();
                lable_level.text = string.Empty;
            }
        

            if (sprite_background != null && sprite_background_cur != null)
            {
                NGUITools.SetActive(sprite_background.gameObject, false);
                NGUITools.SetActive(sprite_background_cur.gameObject, true);
            }
        
            if (objSelecteding != null)
            {
                NGUITools.SetActive(objSelecteding, true ); 
            }

            if (collider != null)
            {
                collider.enabled = true;
            }

            // bShowStar is false here, so stars not yet earned are hidden rather than shown as
            // empty.
            RefreshStars(infocell.levelstar,false,false);
        }

        public void RefreshInfo(LevelInfocell infoSender)
        {
            if (infoSender != null)
            {
                // A null infoSender leaves the cell and infocell as they were.
                infocell = infoSender;

                if (objSelecteding != null)
                {
                    NGUITools.SetActive(objSelecteding, false);
                }

                //是否是通过的
                //没开启的
                if (infoSender.levelstar == ELevelEvaluate.EEvaluate_star_0)
                {
                    if (lable_level != null)
                    {
                        lable_level.text = string.Empty;
                    }

                    if (sprite_background != null)
                    {
                        sprite_background.spriteName = strBack_lock;
                    }
                    if (collider != null)
                    {
                        collider.enabled = false;
                    }

                    RefreshStars(infoSender.levelstar,false,false);

                    // Only locked cells can show the award box; open cells always hide it.
                    RefreshAwardBox(infoSender.iLevel, true);
                }
                else //关卡开启了的
                {
                    this.gameObject.transform.parent.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                    if (lable_level != null)
                    {
                        lable_level.text = (infocell.iLevel + 1).ToString();
                    }

                    if (sprite_background != null)
                    {
                        sprite_background.spriteName = strBack_haveOpend;
                    }

                    // Stars animate only on the cell of the level just challenged and only when
                    // bBrokeCurLevel is set; every other open cell shows static stars.
                    if (CxSingleton<BattleMgr>.Instance.iCurChaLevel == infoSender.iLevel)
                    {
                        if (CxSingleton<BattleMgr>.Instance.bBrokeCurLevel)
                        {
                            RefreshStars(infoSender.levelstar,true,true);
                        }
                        else
                        {
                            RefreshStars(infoSender.levelstar,false,true);
                        }
                    }
                    else
                    {
                        // bShowStar true shows each star not yet earned with the "off" sprite
                        // instead of hiding it.
                        RefreshStars(infoSender.levelstar,false,true);
                    }

                    RefreshAwardBox(infoSender.iLevel, false);
                }

            }
        }

        /// <summary>
        /// The box is shown for one-based level numbers from 8 to 70 that are multiples of 5, which
        /// gives 10, 15, … 70. Example: index 9 becomes 10, which is at least 8, at most 70, and 10
        /// % 5 == 0, so it is shown; index 6 becomes 7 and is hidden; index 70 becomes 71 and is
        /// hidden.
        /// </summary>
        void RefreshAwardBox(int iLevel,bool bShow)
        {
            if (objAwardBox != null)
            {
                bool bShowAward = false;

                if (bShow)
                {
                    iLevel++;

                    if (iLevel >= 8)
                    {
                        if (iLevel <= 70) 
                        {
                            int iDis = (iLevel % 5);
                            if (iDis == 0)
                            {
                                bShowAward = true; 
                            }
                        }
                    }
                
                }

                if (bShowAward)
                {
                    NGUITools.SetActive(objAwardBox, true);
                }
                else
                {
                    NGUITools.SetActive(objAwardBox, false);
                }
            }
        }

        void RefreshStars(ELevelEvaluate evaluate, bool bAnimation, bool bShowStar)
        {
            // Does nothing unless all three star sprites are assigned.
            if (sprite_star_1 != null && sprite_star_2 != null && sprite_star_3 != null)
            {
                switch (evaluate)
                {
                    // With zero stars all three are hidden whatever bShowStar says.
                    case ELevelEvaluate.EEvaluate_star_0:
                        {
                            SetStarBlack(sprite_star_1, false);
                            SetStarBlack(sprite_star_2, false);
                            SetStarBlack(sprite_star_3, false);

                        }
                        break;
                    case ELevelEvaluate.EEvaluate_star_1:
                        {
                            // Earned stars are activated, and each one plays its scale tween when
                            // bAnimation is set.
                            NGUITools.SetActive(sprite_star_1.gameObject, true);
                            SetStarBlack(sprite_star_2,bShowStar);
                            SetStarBlack(sprite_star_3,bShowStar);

                            if (bAnimation)
                            {
                                PlayStarAnimation(sprite_star_1);
                            }
                        }
                        break;
                    case ELevelEvaluate.EEvaluate_star_2:
                        {
                            NGUITools.SetActive(sprite_star_1.gameObject, true);
                            NGUITools.SetActive(sprite_star_2.gameObject, true);
                            SetStarBlack(sprite_star_3, bShowStar);

                            if (bAnimation)
                            {
                                PlayStarAnimation(sprite_star_1);
                                PlayStarAnimation(sprite_star_2);
                            }
                        }
                        break;
                    case ELevelEvaluate.EEvaluate_star_3:
                        {
                            NGUITools.SetActive(sprite_star_1.gameObject, true);
                            NGUITools.SetActive(sprite_star_2.gameObject, true);
                            NGUITools.SetActive(sprite_star_3.gameObject, true);

                            if (bAnimation)
                            {
                                PlayStarAnimation(sprite_star_1);
                                PlayStarAnimation(sprite_star_2);
                                PlayStarAnimation(sprite_star_3);
                            }
                        }
                        break;
                }
            }
        }

        void SetStarOff(UISprite spritestar)
        {
            if (spritestar != null)
            {
                spritestar.spriteName = "UI_Icon_StarOff";
            }
        }

        /// <summary>
        /// false deactivates the star; true leaves its active state as it is and swaps in the "off"
        /// sprite.
        /// </summary>
        void SetStarBlack(UISprite spritestar ,bool bShowStar)
        {
            if (spritestar != null)
            {
                if (!bShowStar)
                {
                    NGUITools.SetActive(spritestar.gameObject, false);
                }
                else
                {
                    SetStarOff(spritestar);
                }
            }
        }

        void PlayStarAnimation(UISprite spriteStar)
        {
            if (spriteStar != null)
            {
                TweenScale scale = spriteStar.GetComponent<TweenScale>();

                if (scale != null)
                {
                    scale.PlayForward();

                    // The sound is scheduled at the tween's delay, once per animated star, so
                    // three stars queue three sounds; stars with no TweenScale get no animation
                    // and no sound.
                    Invoke("PlayGotStarSound", scale.delay);
                }
            }
        }

        void PlayGotStarSound()
        {
            SingletonMono<StaticSoundMgr>.Instance.PlaySoundEffect(ESoundType.ESound_staraward);
        }

        public void ChallengeLevel()
        {
            // The level index is compared with iMaxLvOpen, so indices above it are ignored.
            if (infocell.iLevel <= CxSingleton<PlayerLevelInfo>.Instance.iMaxLvOpen)
            {
                //当前挑战的关卡
                BattleMgr.Instance.iCurChaLevel = infocell.iLevel;
                // iCurChaLevel is also what RefreshInfo compares against to pick the cell that
                // animates its stars.
                BattleMgr.Instance.iOldChaLevel = infocell.iLevel;
                BattleMgr.Instance.bRankBattle = false;

                //GoTo NextStep
                SingletonMono<PlayerGuide>.Instance.OnClickFuncBtn(MelsaNo.GuidBtnType.BtnChallengeLevel);

                // The extra argument tells the prepare window it was opened from the level map.
                Window wdLevelPrepare = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.LevelPrepare, (int) UILevelPrepare.UIFromWhere.UILevelMap);
                wdLevelPrepare.style = WindowActionStyle.None;
                wdLevelPrepare.Open();
            }
        }
    }
}
