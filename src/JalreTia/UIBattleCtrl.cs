/*
 * Drives the in-battle HUD: it counts down play time, tracks the fusion combo chain, animates the
 * shown score towards the real score, refreshes stars and the pass check, and runs the three
 * animal effect controllers. Awake reads the level's play type, and Start finds the main page and
 * fight scene and builds the animal controllers. StartGame must then load the countdown before
 * BattleMgr enters the playing state. Each frame, Update runs the timer, combo and animal logic
 * only while playing, but runs the score count-up and star checks in every state. Other game code
 * feeds it through AddScore, FuseUpGrade, BrokeLianji, DestroyStar and ShowUseProp. When time runs
 * out, GameEnd chains Invoke calls into the end-of-battle effects, and SaveBattleResult copies the
 * totals into BattleMgr.
 */
using UnityEngine;
using EvvaRo;
using BCConfig;
using MelsaNo;
using CodeStage.AntiCheat.ObscuredTypes;

namespace JalreTia
{
	/// <summary>
	/// Awake reads buttonStop without a null check, so the inspector must assign it. The main page,
	/// fight scene and audio controller are found by tag or name at runtime if they are not set.
	/// </summary>
	public class UIBattleCtrl : MonoBehaviour
	{
        /// <summary>
        /// Used in two places: as the remaining-time threshold that starts the urgency heartbeat,
        /// and as the seconds that AddTotalTime adds to fTotalTime.
        /// </summary>
        public const float fTotalTimeLeft = 10f;
        #region 对外部UI的引用

        //战斗场景
        [HideInInspector]
        public FightScene fightScene;

        //关卡主界面
        [HideInInspector]
        public MainPageControl mainpage;

        //声音资源控制器
        [HideInInspector]
        public BattleAudioControl audiocontrol;

        //目标显示
        public UIShowTarget showtarget;

        //加分飞蝴蝶
        public UIBattleSorPtlFly scorePtlFly;

        //加星飞行蝴蝶
        public UIBattleStarboxPtlFly starboxPtlFly;

        //加连击飞行蝴蝶
        public UIBattleComboPtlFly comboPtlFly;

        //时间进度
        public UISlider sliderTime;

        //剩余时间
        public UILabel lable_lefttime;

        //总分数
        public UILabel lable_score;

        //连击
        public UILabel lable_liji;

        //连击爆花
        public GameObject obj_combo_particle;

        #endregion

        #region 小动物们的引用
        //小动物的动画
        public GameObject obj_ciwei_dance;
        //小动物的动画
        public GameObject obj_lu_dance;
        public GameObject obj_rabbit_dance;

        //小动物们的待机动画
        public GameObject obj_ciwei_idle;
        public GameObject obj_lu_idle;
        public GameObject obj_rabbit_idle;

        //小动物愉快的动画
        public GameObject obj_ciwei_win;
        public GameObject obj_lu_win;
        public GameObject obj_rabbit_win;

        //小动物的泥巴效果
        [HideInInspector]
        public GameObject obj_nihong_blue;
        [HideInInspector]
        public GameObject obj_nihong_red;
        [HideInInspector]
        public GameObject obj_nihong_green;
        //目标火特效显示位置1 
        [HideInInspector]
        public Transform tran_full_fire_1;

        //目标火特效显示位置2
        [HideInInspector]
        public Transform tran_full_fire_2;

        //目标冰特效显示位置
        [HideInInspector]
        public Transform tran_full_ice_1;

        //小动物效果类--狸猫
        [HideInInspector]
        public AnimalCtrlBlue animalCtl_blue;

        //小动物效果类--鹿
        [HideInInspector]
        public AnimalCtrlGreen animalCtl_green;

        //小动物效果类--兔子
        [HideInInspector]
        public AnimalCtrlRed animalCtl_red;

        #endregion

        #region 战斗分数相关

        //是否  所有动物已揭开效忠属性
        bool bAllEffect = false;

        //是否进入最后倒计时阶段
        private bool bUrgencyTime = false;

		//连击时长
		private const float fLianJiShiChang = 1f;
		
        //当前剩余时间
        private float fCurLeftTime;

        //当前总时间（含系统时间）
        [HideInInspector]
        public float fRealTime = 0f;

		//当前分数
		private int iCurScore;
        /// <summary>
        /// The real score. iCurScore only chases this value a step at a time in UpdateScore, so the
        /// label lags behind scoring. It is also mirrored into BattleMgr.iNormalScore on every add.
        /// </summary>
        [HideInInspector]
        public ObscuredInt iFutureScore = 0;
        //当前连击
        [HideInInspector]
        public ObscuredInt iCurrentLianji = 0;
		//最大连击
		private int iMaxLianji;
		//连击进行中
		private bool bLianJiIng;
		//连击倒计时
		private float fLianjiDur;
		
		//关底#玩法UI节点#
		public UIScroeMacStars wanfastars;
		public UIScroeMacCombo wanfacombo;
		public UIScroeMacClassics wanfascore;
		public UIScroeMacRank wanfarank;
		
		//关底#星星节点#
		public GameObject objStar_one;
		public GameObject objStar_two;
		public GameObject objStar_three;
		
		//暂停按钮
		public UIButton buttonStop;
		
		//连击进度
		public UISlider sliderLianji;
        //胜利界面
        public GameObject objWinUI;
        //胜利特效
        public GameObject objWinParticle;

        //使用道具动画
        public UISprite spriteUseProp_akq;
        public UISprite spriteUseProp_ncgs;
        public UISprite spriteUseProp_wmlm;
        public GameObject objStartPos;
        public TweenScale showpropScale;
        public TweenTransform showpropTran;
        //战斗时间增加动画
        public GameObject objAddTime;

        #endregion

        /// <summary>
        /// Frame counters that throttle UpdateScore (one step every 11 frames while behind) and
        /// UpdateStars (one check every 31 frames).
        /// </summary>
        private int iCount_Scroe;
        private int iCount_Stars;

        //是否通过关卡
        private bool bPassLevel = false;

        //玩法枚举
        [HideInInspector]
        public EBattleScenePassType battleType = EBattleScenePassType.BSPT_Classics;

        /// <summary>
        /// The last star level applied to the star objects. RefreshStars compares against it so
        /// that star sounds play only when the level changes.
        /// </summary>
        [HideInInspector]
        public ELevelEvaluate oldStarType = ELevelEvaluate.EEvaluate_star_0;

        //战斗后发送给服务器
        int iComboScoreEx = 0;

        //时间流逝倍率
        private float fTimeDelay = 1f;
        //分数倍率
        private float fScoreFactor = 1f;
        /// <summary>
        /// Set by UpdateAnimalEffect_Green to 0.01 while the green effect is on and to 1 otherwise.
        /// </summary>
        private float fTimeToBirth = 1f;
        //战斗总时间
        public float fTotalTime = 60f;

		/// <summary>
		/// Resets the combo and the target score, keeps the pause button disabled until StartGame,
		/// and reads the play type before any Update runs.
		/// </summary>
		void Awake ()
        {
            iCurrentLianji = 0;
            iFutureScore = 0;
			buttonStop.enabled = false;
            //获取绑定数据
            InitWanfa();
		}
		
		/// <summary>
		/// Lookups run here rather than in Awake, presumably so that the tagged main page and
		/// camera objects exist. InitAnimals must come last because it needs the effect objects and
		/// mainpage gathered above.
		/// </summary>
		void Start ()
        {
			if(mainpage == null)
            {
                GameObject objMainPage = GameObject.FindGameObjectWithTag("MainPage");

                if (objMainPage != null)
                {
                    mainpage = objMainPage.GetComponent<MainPageControl>();

                    // The effect anchors are copied only when the main page is found here. If
                    // mainpage was assigned in the inspector they keep their inspector values, and
                    // an animal whose nihong object stays null is skipped by InitAnimals.
                    if(mainpage!=null)
                    {
                        
                        //动物泥巴关联
                        obj_nihong_red = mainpage.GetAnimalRedEffectPos().gameObject;
                        obj_nihong_green = mainpage.GetAnimalGreenEffectPos().gameObject;
                        obj_nihong_blue = mainpage.GetAnimalBlueEffectPos().gameObject;
                        //目标火特效显示位置1 
                        tran_full_fire_1 = mainpage.GetEffectPosFullFire1();
                        //目标火特效显示位置2
                        tran_full_fire_2 = mainpage.GetEffectPosFullFire2();
                        //目标冰特效显示位置
                        tran_full_ice_1 =mainpage.GetEffectPosFullIce();
                    }
                }
            }

            if(fightScene==null)
            {
                GameObject objMainCamera = GameObject.FindGameObjectWithTag("MainCamera");

                if(objMainCamera!=null)
                {
                    fightScene = objMainCamera.GetComponent<FightScene>();
                }
            }


            this.InitAnimals();	
		}

        /// <summary>
        /// Builds one controller per animal from its idle, dance and win objects plus its effect
        /// anchor. An animal is created only when all four are present, so any controller can stay
        /// null and every caller checks for that.
        /// </summary>
        void InitAnimals()
        {

            if (obj_ciwei_dance != null && obj_ciwei_idle != null && obj_ciwei_win != null && obj_nihong_blue != null)
            {
                //动物基础组件关联--狸猫
                AnimalCtrlHelper constHelper = new AnimalCtrlHelper();
                constHelper.obj_animal_idle = obj_ciwei_idle;
                constHelper.obj_animal_danceing = obj_ciwei_dance;
                constHelper.obj_animal_win = obj_ciwei_win;
                constHelper.obj_nihong_pos = obj_nihong_blue;
                constHelper.type = ECellColor.ECell_Color_Blue;

                animalCtl_blue = new AnimalCtrlBlue(constHelper);
                animalCtl_blue.control = mainpage;

                // The blue animal gets the single ice anchor, red gets both fire anchors below,
                // and green gets none.
                animalCtl_blue.tran_fullscneff_pos_1 = tran_full_ice_1;
            }


            //动物基础组件关联--鹿
            if (obj_lu_dance != null && obj_lu_idle != null && obj_lu_win != null && obj_nihong_red != null)
            {
                AnimalCtrlHelper constHelper = new AnimalCtrlHelper();
                constHelper.obj_animal_idle = obj_lu_idle;
                constHelper.obj_animal_danceing = obj_lu_dance;
                constHelper.obj_animal_win = obj_lu_win;
                constHelper.obj_nihong_pos = obj_nihong_red;
                constHelper.type = ECellColor.ECell_Color_Red;

                animalCtl_red = new AnimalCtrlRed(constHelper);
                animalCtl_red.control = mainpage;
                animalCtl_red.tran_fullscneff_pos_1 = tran_full_fire_1;
                animalCtl_red.tran_fullscneff_pos_2 = tran_full_fire_2;
            }

            //动物基础组件关联--小兔
            if (obj_rabbit_dance != null && obj_rabbit_idle != null && obj_rabbit_win != null && obj_nihong_green != null)
            {
                AnimalCtrlHelper constHelper = new AnimalCtrlHelper();
                constHelper.obj_animal_idle = obj_rabbit_idle;
                constHelper.obj_animal_danceing = obj_rabbit_dance;
                constHelper.obj_animal_win = obj_rabbit_win;
                constHelper.obj_nihong_pos = obj_nihong_green;
                constHelper.type = ECellColor.ECell_Color_Green;

                animalCtl_green = new AnimalCtrlGreen(constHelper);
                animalCtl_green.control = mainpage;
            }

        }
		
		/// <summary>
		/// The timer, combo decay and animal effects advance only in the playing state. Score and
		/// star updates run in every state, so the score label keeps counting up after the game
		/// ends.
		/// </summary>
		void Update ()
        {
            switch (CxSingleton<BattleMgr>.Instance.GetGameState())
            {
                case EGameState.EGameState_playing:
                    {
                        // UpdateLeftTime also accepts the guiding state, but from here it is only
                        // reached while playing.
                        UpdateLeftTime();
                        UpdateLianji();
                        UpdateAnimalEffect();
                    }
                    break;
            }


            UpdateScore();
            UpdateStars();
        }




        //更新每个小动物效果状态
        void UpdateAnimalEffect()
        {
            // The audio controller is looked up by object name on each call until it is found.
            // GameEnd uses it to stop looping sounds.
            if (audiocontrol == null)
            {
                GameObject objSound = GameObject.Find("AudioSource");
                if (objSound != null)
                {
                    audiocontrol = objSound.GetComponent<BattleAudioControl>();
                }
            }


            //更新狸猫效果
            UpdateAnimalEffect_Blue();

            //更新小紅效果
            UpdateAnimalEffect_Red();

            //更新小绿效果
            UpdateAnimalEffect_Green();

            //更新美好时刻效果
            UpdateAnimalAllEffect();
        }

        /// <summary>
        /// Pushes the combined state to the main page every frame. bAllEffect is true only while
        /// all three animals have their effect on, and AddScore reads it to add the extra bonus.
        /// With any controller missing, bAllEffect keeps its last value.
        /// </summary>
        void UpdateAnimalAllEffect()
        {
            if (animalCtl_blue == null || animalCtl_green == null || animalCtl_red == null)
                return;

            if (animalCtl_blue.bEffect && animalCtl_green.bEffect && animalCtl_red.bEffect)
            {
                bAllEffect = true;
                mainpage.SetAllOpenAction(bAllEffect);
            }
            else
            {
                bAllEffect = false;
                mainpage.SetAllOpenAction(bAllEffect);
            }
        }


        //更新狸猫效果
        void UpdateAnimalEffect_Blue()
        {
            if (animalCtl_blue == null)
                return;

            animalCtl_blue.Update();

            if (animalCtl_blue.bEffect)
            {
                // Halves how fast the countdown drains. For example, one real second removes only
                // 0.5 s from fCurLeftTime while blue is active.
                fTimeDelay = 0.5f;
            }
            else
            {
                fTimeDelay = 1f;
            }
        }
        //更新小紅效果
        void UpdateAnimalEffect_Red()
        {

            if (animalCtl_red == null)
                return;

            animalCtl_red.Update();

            if (animalCtl_red.bEffect)
            {
                // Multiplier applied in AddScore and AddScoreDirect. For example, 40 points become
                // (int)(40 * 3) = 120 while red is active.
                fScoreFactor = 3f;
            }
            else
            {
                fScoreFactor = 1f;
            }
        }
        //更新小绿效果
        void UpdateAnimalEffect_Green()
        {
            if (animalCtl_green == null)
                return;

            animalCtl_green.Update();

            if (animalCtl_green.bEffect)
            {
                fTimeToBirth = 0.01f;
            }
            else
            {
                fTimeToBirth = 1f;
            }
        }

		/// <summary>
		/// Nothing happens without a fight scene. fCurLeftTime is scaled by fTimeDelay, while
		/// fRealTime takes raw frame time and becomes the saved total play time.
		/// </summary>
		void UpdateLeftTime ()
		{
            if (fightScene != null)
            {
                if (
                    CxSingleton<BattleMgr>.Instance.GetGameState() == MelsaNo.EGameState.EGameState_playing ||
                    CxSingleton<BattleMgr>.Instance.GetGameState() == MelsaNo.EGameState.EGameState_guiding
                    )
                {

                    fCurLeftTime -= Time.deltaTime * fTimeDelay;
                    fRealTime += Time.deltaTime;

                    //倒计时音效
                    if (bUrgencyTime == false)
                    {
                        // Runs once per battle, guarded by bUrgencyTime. The heartbeat repeats
                        // every second from now until GameEnd cancels it, and the board cells are
                        // shaken at the same moment.
                        if (fCurLeftTime <= fTotalTimeLeft)
                        {
                            InvokeRepeating("PlayUrgencyVideo", 0, 1f);
                            mainpage.ShockAllCell();
                            bUrgencyTime = true;
                        }
                    }

                    //更新剩余时间lable显示
                    if (lable_lefttime != null)
                    {
                        //判断如果倒计时小于0
                        if (fCurLeftTime <= 0)
                        {
                            // The clamp happens only when the time label exists. The end check
                            // below still fires for any value at or below zero.
                            fCurLeftTime = 0;
                        }
                        lable_lefttime.text = fCurLeftTime.ToString("F2");

                        //更新时间进度条显示
                        if (sliderTime != null)
                        {
                            // The fill is remaining time over total time. For example, 30 s left
                            // of 60 gives 0.5. AddTotalTime raises the divisor without changing
                            // fCurLeftTime.
                            sliderTime.value = fCurLeftTime / this.fTotalTime;
                        }

                    }
                    //判断是否游戏结束
                    if (fCurLeftTime <= 0)
                    {
                        // GameEnd switches the state to end, so Update stops calling this method
                        // and the game is ended only once.
                        this.GameEnd();
                    }
                }
			}
		}

        /// <summary>
        /// Each fusion gives a 1 s window (fLianJiShiChang). When the window runs out, a long chain
        /// drops to a lower tier instead of vanishing: 91 or more falls to 61, and 41 to 90 falls
        /// to 13, each with a fresh window. Anything lower ends the chain at 0.
        /// </summary>
        void UpdateLianji ()
		{
			if (bLianJiIng)
			{
				fLianjiDur -= Time.deltaTime;
				if (fLianjiDur <= 0)
				{
                    if ((int)iCurrentLianji >= 91)
                    {
                        bLianJiIng = true;
                        iCurrentLianji = 61;
                        fLianjiDur = fLianJiShiChang;

                        lable_liji.text = iCurrentLianji.ToString();
                    }
                    else if ((int)iCurrentLianji >= 41)
                    {
                        bLianJiIng = true;
                        iCurrentLianji = 13;
                        fLianjiDur = fLianJiShiChang;

                        lable_liji.text = iCurrentLianji.ToString();
                    }
                    else
                    {
                        bLianJiIng = false;
                        iCurrentLianji = 0;
                        fLianjiDur = 0;
                    }
				}
			}
			else
			{
                // While no chain is running, the combo label is blanked every frame.
                lable_liji.text=string.Empty;
			}

            if (sliderLianji != null)
            {
                // Shows the combo out of 100. For example, a chain of 61 gives a value of 0.61.
                sliderLianji.value = iCurrentLianji/100.0f;
            }
		}

		/// <summary>
		/// Moves the shown score one step towards iFutureScore every 11 frames. The step is the
		/// largest power of ten, up to 10000, that fits in the gap. For example, a gap of 2345
		/// takes 1000, 1000, three steps of 100, four of 10 and five of 1, which is 14 steps.
		/// </summary>
		void UpdateScore ()
        {
            if (iCount_Scroe < 10)
            {
                iCount_Scroe++;
            }
            else
            {
                if (iCurScore < iFutureScore)
                {
                    ENumberType iDifNumber=BetweenTwoNumber(iCurScore, iFutureScore);
                    switch (iDifNumber)
                    {
                        case ENumberType.Number_Zero:
                            break;
                        case ENumberType.Number_Wan:
                            iCurScore += 10000;
                            break;
                        case ENumberType.Number_Qian:
                            iCurScore += 1000;
                            break;
                        case ENumberType.Number_Bai:
                            iCurScore += 100;
                            break;
                        case ENumberType.Number_Shi:
                            iCurScore += 10;
                            break;
                        case ENumberType.Number_Ge:
                            iCurScore += 1;
                            break;
                        default:
                            break;
                    }

                    // GetScoreHead supplies leading zeros up to seven digits. They sit inside an
                    // NGUI colour tag that [-] closes, so only the real digits use the label's own
                    // colour.
                    lable_score.text = "[6b6a6a]" + GetScoreHead(iCurScore) + "[-]" + iCurScore;

                    iCount_Scroe = 0;
                }
            }
		}

        /// <summary>
        /// Every 31 frames, updates the star display from BattleMgr's current rating and re-runs
        /// the pass check.
        /// </summary>
        void UpdateStars()
        {
            if (iCount_Stars < 30)
            {
                iCount_Stars++;
            }
            else
            {
                //判断战斗星级
                RefreshStars(CxSingleton<BattleMgr>.Instance.GetCurStars());

                //本关通过     判断是否达到胜利条件
                RefreshPassLevel();

                iCount_Stars = 0;
            }
        }

        /// <summary>
        /// Rank levels are never checked. Once bPassLevel turns true it is never reset here, so the
        /// target sound and win UI fire only once. Play types not listed leave it false.
        /// </summary>
        void RefreshPassLevel()
        {
            if (battleType != EBattleScenePassType.BSPT_Rank)
            {
                if (!bPassLevel)
                {
                    switch (battleType)
                    {
                        case EBattleScenePassType.BSPT_Classics:
                            {
                                bPassLevel = CxSingleton<BattleMgr>.Instance.CheckIfPassLevel_Classics(iFutureScore);
                            }
                            break;
                        case EBattleScenePassType.BSPT_Destroystars:
                            {
                                bPassLevel = CxSingleton<BattleMgr>.Instance.CheckIfPassLevel_Destroystars(wanfastars.GetDestroyStarRed(), wanfastars.GetDestroyStarGreen(), wanfastars.GetDestroyStarBlue());
                            }
                            break;
                        case EBattleScenePassType.BSPT_Combo:
                            {
                                bPassLevel = CxSingleton<BattleMgr>.Instance.CheckIfPassLevel_Combo(wanfacombo.GetComboScore());
                            }
                            break;
                        default:
                            break;
                    }

                    if (bPassLevel)
                    {
                        SingletonMono<StaticSoundMgr>.Instance.PlaySoundEffect(ESoundType.ESound_reachtarget);
                        NGUITools.SetActive(objWinUI, true);
                        NGUITools.SetActive(objWinParticle, true);
                    }
                }
            }
        }

        /// <summary>
        /// oldStarType is updated before the null check on the star objects. If they are missing,
        /// the change is still recorded and is not retried.
        /// </summary>
        void RefreshStars(ELevelEvaluate startype)
        {
            if (oldStarType == startype)
                return;
            else
                oldStarType = startype;

            if (objStar_one == null || objStar_two == null || objStar_three == null)
                return;

            switch (startype)
            {
                case ELevelEvaluate.EEvaluate_star_0:
                    {
                        NGUITools.SetActive(objStar_one, false);
                        NGUITools.SetActive(objStar_two, false);
                        NGUITools.SetActive(objStar_three, false);
                    }
                    break;
                case ELevelEvaluate.EEvaluate_star_1:
                    {
                        NGUITools.SetActive(objStar_one, true);
                        NGUITools.SetActive(objStar_two, false);
                        NGUITools.SetActive(objStar_three, false);

                        //播放亮星音效
                        SingletonMono<StaticSoundMgr>.Instance.PlaySoundEffect(ESoundType.ESound_uistarward1);
                    }
                    break;
                case ELevelEvaluate.EEvaluate_star_2:
                    {

                        NGUITools.SetActive(objStar_one, true);
                        NGUITools.SetActive(objStar_two, true);
                        NGUITools.SetActive(objStar_three, false);

                        //播放亮星音效
                        SingletonMono<StaticSoundMgr>.Instance.PlaySoundEffect(ESoundType.ESound_uistarward2);
                    }
                    break;
                case ELevelEvaluate.EEvaluate_star_3:
                    {
                        NGUITools.SetActive(objStar_one, true);
                        NGUITools.SetActive(objStar_two, true);
                        NGUITools.SetActive(objStar_three, true);

                        //播放亮星音效
                        SingletonMono<StaticSoundMgr>.Instance.PlaySoundEffect(ESoundType.ESound_uistarward3);
                    }
                    break;
                default:
                    break;
            }



        }

        //辨别两个数字 位数上的差别
        ENumberType BetweenTwoNumber(int iSmall,int iBig)
        {
            // Picks the largest power of ten, capped at 10000, that is not more than iBig -
            // iSmall. A gap of 0 or less gives Number_Zero. For example, a gap of 57 gives
            // Number_Shi.
            ENumberType iReturn = ENumberType.Number_Ge;

            if (iBig - iSmall >= 10000)
            {
                iReturn = ENumberType.Number_Wan;
            }
            else if(iBig-iSmall>=1000)
            {
                iReturn = ENumberType.Number_Qian;
            }
            else if (iBig - iSmall >= 100)
            {
                iReturn = ENumberType.Number_Bai;
            }
            else if (iBig - iSmall >= 10)
            {
                iReturn = ENumberType.Number_Shi;
            }
            else if (iBig - iSmall >= 1)
            {
                iReturn = ENumberType.Number_Ge;
            }
            else
            {
                iReturn = ENumberType.Number_Zero;
            }

            return iReturn;
        }

        //针对不同分数  显示加分文本的阴影
        string GetScoreHead(int iScore)
        {
            // Builds 7 minus the digit count as zeros. For example, 345 has 3 digits and gets
            // "0000", while a score of seven or more digits gets an empty string.
            string strReturn = string.Empty;
            int iScoreWeishu = GetWeiShu(iScore);

            iScoreWeishu = 7 - iScoreWeishu;

            if (iScoreWeishu > 0)
            {
                for (int i = 0; i < iScoreWeishu; i++)
                {
                    strReturn += "0";
                }
            }

            return strReturn;
        }

        //判断一个数的位数
        int GetWeiShu(int iScore)
        {
            // Counts decimal digits by repeated division. Zero counts as 1 digit, and because
            // integer division truncates towards zero, -45 counts as 2.
            int iReturn = 1;
            while (iScore / 10 != 0)
            {
                iScore /= 10;
                iReturn++;
            }

            return iReturn;
        }


        //播放连击音效
        void PlayLianjiSound(int iLianji)
        {
            // The combo sounds are assumed to run in order from ESound_cell_fuse_1, which is used for
            // a combo of 2. A combo of 13 (the cap used by FuseUpGrade) maps to ESound_cell_fuse_1 +
            // 11.
            ESoundType soundtype = ESoundType.ESound_cell_fuse_1 + iLianji-2;

            SingletonMono<StaticSoundMgr>.Instance.PlaySoundEffect(soundtype);
        }

        //播放时间倒计时音效
        void PlayUrgencyVideo()
        {
            // InvokeRepeating and CancelInvoke refer to this method by its name string, so
            // renaming it would silently stop both the heartbeat and its cancellation.
            SingletonMono<StaticSoundMgr>.Instance.PlaySoundEffect(ESoundType.ESound_cellheartbeat_1);
        }

        //卡机结束
        void GameEnd()
        {

            // Setting the end state first stops the per-frame timer and combo logic before the end
            // animations start.
            CxSingleton<BattleMgr>.Instance.SetGameState(MelsaNo.EGameState.EGameState_end);

            if (animalCtl_blue != null && animalCtl_green != null && animalCtl_red != null)
            {
                animalCtl_red.StopEffectDirect();
                animalCtl_green.StopEffectDirect();
                animalCtl_blue.StopEffectDirect();

                //动物们单独进入胜利动作
                animalCtl_blue.SwithAnimation(EFightAnimalAnimationType.EFAAT_win);
                animalCtl_red.SwithAnimation(EFightAnimalAnimationType.EFAAT_win);
                animalCtl_green.SwithAnimation(EFightAnimalAnimationType.EFAAT_win);
            }

            // Stops the heartbeat started in UpdateLeftTime. Nothing happens if it never started.
            CancelInvoke("PlayUrgencyVideo");

            //打开通用转换界面

            Window w = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.BattleTimeUp);
            w.style = WindowActionStyle.None;
            w.Open();

            // Begins a timed chain: after 1 s GameEndPerfect closes the time-up window, then
            // either the perfect action plays at once, or 1 s later the star bomb action plays.
            Invoke("GameEndPerfect", 1f);

            //关闭滴滴音效
            if (audiocontrol != null)
            {
                audiocontrol.StopAudios();
            }
        }

        void GameEndPerfect()
        {
            CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.BattleTimeUp);

            // The branch depends on whether the perfect-end prop was recorded as used in this
            // battle. SaveBattleResult clears those records, so this check must happen before it.
            if (CxSingleton<BattleMgr>.Instance.IfUsedPropByType(EGamePropType.Prop_perfectend))
            {
                //画面上播放 完美的画面演示
                mainpage.DoPerfectAction();
            }
            else
            {
                Invoke("DelayToShowBombAction", 1f);
            }
        }

        void DelayToShowBombAction()
        {
            //正常播放 炸弹 爆炸 效果
            mainpage.DoStarBombAction();
        }

        //根据不同的关卡    初始化玩法
        void InitWanfa()
        {
            // The level index comes from BattleMgr.iCurChaLevel. If no config is found, battleType
            // keeps its Classics default.
            LevelBaseConfig levelConfig = CxSingleton<LevelConfigMgr>.Instance.GetLevelConfigByLevelIndex(CxSingleton<BattleMgr>.Instance.iCurChaLevel);

            if (levelConfig != null)
            {
                battleType = levelConfig.levletype;
            }
        }

        //后台正在推送  改为待机动画
        public void PlayIdleAnimation()
        {
            // All three animals change only when every controller exists. A partial set changes
            // none of them.
            if (animalCtl_blue != null && animalCtl_green != null && animalCtl_red != null)
            {
                animalCtl_blue.SwithAnimation(EFightAnimalAnimationType.EFAAT_idle);
                animalCtl_green.SwithAnimation(EFightAnimalAnimationType.EFAAT_idle);
                animalCtl_red.SwithAnimation(EFightAnimalAnimationType.EFAAT_idle);
            }
        }

        //开始游戏
        public void StartGame()
        {
            // Must run before BattleMgr enters the playing state. Otherwise fCurLeftTime is still
            // 0 and the first playing frame ends the game.
            fCurLeftTime = fTotalTime;

            //启用暂停按钮
            if (buttonStop != null)
            {
                buttonStop.enabled = true;
            }
        }

        //增加分数
        public void AddScore(int iScore)
        {
            if (lable_score != null)
            {
                // The multiplied score is added only when a score label is assigned. The
                // all-effect bonus below is added unscaled whenever all three animals are active,
                // label or not.
                iFutureScore += (int)(iScore * fScoreFactor);
            }

            if (bAllEffect)
            {
                iFutureScore += SingletonMono<StaticScience>.Instance.GetScienceFactorByType(EScienceType.Science_ThreeOpend);
            }
            if (this.wanfascore != null)
                wanfascore.CurScore(this.iFutureScore);

            // Keeps BattleMgr's normal score in step on every add, since the pass checks and the
            // saved result read it from there.
            EvvaRo.CxSingleton<BattleMgr>.Instance.iNormalScore = iFutureScore;
        }

        /// <summary>
        /// Like AddScore but without the all-effect bonus. The same multiplied amount also builds
        /// iComboScoreEx, which SaveBattleResult sends on.
        /// </summary>
        public void AddScoreDirect(int iScore)
        {
            if (lable_score != null)
                iFutureScore += (int)(iScore * fScoreFactor);

            iComboScoreEx += (int)(iScore * fScoreFactor);

            if (this.wanfascore != null)
                wanfascore.CurScore(this.iFutureScore);

            EvvaRo.CxSingleton<BattleMgr>.Instance.iNormalScore = iFutureScore;

        }

        //融合后 连击成功   播放连击效果
        public void FuseUpGrade(bool bPlay,int iIndex)
        {
            // The first fusion starts a chain at 1. Each later fusion within the window refreshes
            // it to 1 s and adds one, and iMaxLianji keeps the best chain for the saved result.
            if (!bLianJiIng)
			{
				bLianJiIng = true;
				iCurrentLianji = 1;
				fLianjiDur = fLianJiShiChang;

                lable_liji.text = iCurrentLianji.ToString();

				if (iCurrentLianji > iMaxLianji)
				{
					iMaxLianji = iCurrentLianji;
				}
			}
			else
			{
				fLianjiDur = fLianJiShiChang;
				iCurrentLianji += 1;
				if (iCurrentLianji > iMaxLianji)
				{
					iMaxLianji = iCurrentLianji;
				}
			    lable_liji.text = iCurrentLianji.ToString();

                //播放连击动态动画
                if (iCurrentLianji >= 3)
                {
                    iTween.ScaleFrom(lable_liji.gameObject, new Vector3(1.4f, 1.4f, 1), 0.3f);

                    SingletonMono<StaticParticleMgr>.Instance.PlayParticleAsChild(EParticleType.EParticle_combo_sankai, obj_combo_particle.transform, 5);
                }
            }

            if (bPlay)
            {

                // Sounds are capped at a chain of 13, so any longer chain repeats the top fuse
                // sound.
                if (iCurrentLianji > 13)
                {
                    PlayLianjiSound(13);
                }
                else
                {
                    PlayLianjiSound(iCurrentLianji);
                }

                // Only chains longer than 10 shake the camera, and only when bPlay asks for
                // effects.
                if (iCurrentLianji > 10)
                {
                    ShackCamera();
                }
            }

            // The bonus tier comes from getComboBonus and goes through AddScoreDirect, so it is
            // also multiplied by fScoreFactor. For example, a chain of 7 gives 20, or 60 with red
            // active.
            AddScoreDirect((int)getComboBonus(iCurrentLianji));

            //如果是Combo 玩法
            if (battleType == EBattleScenePassType.BSPT_Combo)
            {
			    // In combo play the chain length itself is added to the combo tally, which
			    // CheckIfPassLevel_Combo and SaveBattleResult read.
			    wanfacombo.AddScore((int)iCurrentLianji);
            }

            //融合后飞行奖励特效
            if (battleType == EBattleScenePassType.BSPT_Combo && comboPtlFly != null && comboPtlFly.enabled)
            {
                comboPtlFly.CreateFlyParticle(iIndex,this,iCurrentLianji);
            }
        }

        //屏幕摇动
        void ShackCamera()
        {
            // Requires a ShakeCameranew component on the camera tagged MainCamera.
            Camera.main.GetComponent<ShakeCameranew>().shakeCamera();
        }

        /// <summary>
        /// A tiered table: 1 to 4 gives 0, 5 to 8 gives 20, 9 to 12 gives 50, 13 to 16 gives 100,
        /// 17 to 30 gives 300, 31 to 40 gives 500, 41 to 60 gives 1000, 61 to 90 gives 2000, and 91
        /// or more gives 4000. Zero or negative counts fall through to 0.
        /// </summary>
        public float getComboBonus(int count)
        {
            if (count < 1 || count > 4)
            {
                if (count >= 5 && count <= 8)
                {
                    return 20;
                }
                else if (count >= 9 && count <= 12)
                {
                    return 50;
                }
                else if (count >= 13 && count <= 16)
                {
                    return 100;
                }
                else if (count >= 17 && count <= 30)
                {
                    return 300;
                }
                else if (count >= 31 && count <= 40)
                {
                    return 500;
                }
                else if (count >= 41 && count <= 60)
                {
                    return 1000;
                }
                else if (count >= 61 && count <= 90)
                {
                    return 2000;
                }
                else if (count >= 91)
                {
                    return 4000;
                }
            }
            return 0;
        }

        //增加游戏总时间
        public void AddBattleTime(float fTime)
        {
            // Changes only fTotalTime, the slider divisor, and writes that total to the time
            // label. The countdown value fCurLeftTime is not touched here.
            fTotalTime += fTime;
            lable_lefttime.text = fTotalTime.ToString("F2");
        }

        //卡机退出--传递数据给服务器
        public void SaveBattleResult()
        {

            // The totals are copied into BattleMgr first, because SaveCurrentBattleResult below
            // reads them from there. The play time is truncated to whole seconds.
            CxSingleton<BattleMgr>.Instance.iNormalScore = this.iFutureScore;
            CxSingleton<BattleMgr>.Instance.iComboScoreEx = this.iComboScoreEx;
            CxSingleton<BattleMgr>.Instance.iMaxLianji = this.iMaxLianji;
            CxSingleton<BattleMgr>.Instance.iPlayTotalTime = (int)this.fRealTime;

            if (battleType == EBattleScenePassType.BSPT_Destroystars)
            {
                CxSingleton<BattleMgr>.Instance.iDestroyStar_Red = this.wanfastars.GetDestroyStarRed();
                CxSingleton<BattleMgr>.Instance.iDestroyStar_Green = this.wanfastars.GetDestroyStarGreen();
                CxSingleton<BattleMgr>.Instance.iDestroyStar_Blue = this.wanfastars.GetDestroyStarBlue();
            }

            if (battleType == EBattleScenePassType.BSPT_Combo)
            {
                CxSingleton<BattleMgr>.Instance.iComboTotalScore = wanfacombo.GetComboScore();
            }

            // Prop records are cleared only after the result is saved, so the save can still see
            // which props were used.
            CxSingleton<BattleMgr>.Instance.SaveCurrentBattleResult();

            //清除所有道具使用记录
            CxSingleton<BattleMgr>.Instance.CleanAllPropUsed();
        }

        /// <summary>
        /// Only destroy-stars levels count removed stars. In other modes the call is ignored.
        /// </summary>
        public void DestroyStar(ECellColor color)
        {
            if (battleType == EBattleScenePassType.BSPT_Destroystars)
            {
                wanfastars.AddDestroyStar(color);
            }
        }

        //点击界面   暂停按钮 打开提醒界面
        public void BtnClickOpenPauseView()
        {
            // Pausing is allowed only from the playing state, so taps during guiding, end or an
            // existing pause do nothing.
            if (CxSingleton<BattleMgr>.Instance.GetGameState() == MelsaNo.EGameState.EGameState_playing)
            {
                CxSingleton<BattleMgr>.Instance.SetGameState(MelsaNo.EGameState.EGameState_pause);

                Window w = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.Main_GamePause, Window.Modal);
                w.style = WindowActionStyle.None;
                w.Open();
            }
        }

        //玩家遇到障碍物 中断连击
        public void BrokeLianji()
        {
            // Uses the same fallback tiers as the window running out in UpdateLianji. Below 41 it
            // stops the chain but leaves iCurrentLianji as it is, so sliderLianji keeps the old
            // value until the next fusion restarts the chain at 1.
            if ((int)iCurrentLianji >= 91)
            {
                bLianJiIng = true;
                iCurrentLianji = 61;
                fLianjiDur = fLianJiShiChang;

                lable_liji.text = iCurrentLianji.ToString();
            }
            else if ((int)iCurrentLianji >= 41)
            {
                bLianJiIng = true;
                iCurrentLianji = 13;
                fLianjiDur = fLianJiShiChang;

                lable_liji.text = iCurrentLianji.ToString();
            }
            else
            {
                bLianJiIng = false;
                fLianjiDur = 0;
            }


         }

        //显示战斗目标
        public void ShowTarget()
        {
            // Shows the goal that matches the play type read in InitWanfa.
            showtarget.StartShow(battleType);
        }

        //摇动主角分数
        public void ShakeScoreLable()
        {
            if (lable_score != null)
            {
                // Resetting to unit scale before ScaleFrom makes each shake settle back at 1, even
                // if an earlier shake is still running.
                lable_score.gameObject.transform.localScale = new Vector3(1, 1, 1);
                iTween.ScaleFrom(lable_score.gameObject, new Vector3(1.3f, 1.3f, 1), 0.3f);
            }
        }

        //加分布局--摇动关卡星星目标
        public void ShackTargetStarCube(ECellColor color)
        {
            if (wanfastars != null)
                wanfastars.ShackTarget(color);
        }

        /// <summary>
        /// For the add-time prop, the icon appears at once, flies to the time label after 1 s, and
        /// at 1.5 s the icon is reset and 10 s are added to fTotalTime. The other props only show
        /// their icon for 1 s, and the bad-man prop shows nothing.
        /// </summary>
        public void ShowUseProp(EGamePropType type)
        {
            switch (type)
            {
                case EGamePropType.Prop_addtime:
                    {
                        spriteUseProp_akq.spriteName = "UI_icon_an";
                        //播放动画
                        NGUITools.SetActive(spriteUseProp_akq.gameObject, true);
                        Invoke("AddTimePropFly", 1f);
                        Invoke("PropResetPos", 1.5f);
                        Invoke("AddTotalTime", 1.5f);
                    }
                    break;
                case EGamePropType.Prop_perfectend:
                    {
                        NGUITools.SetActive(spriteUseProp_wmlm.gameObject, true);
                        Invoke("PropResetPos", 1);
                    }
                    break;
                case EGamePropType.Prop_warmplace:
                    {
                        NGUITools.SetActive(spriteUseProp_ncgs.gameObject, true);
                        Invoke("PropResetPos", 1);
                    }
                    break;
                case EGamePropType.Prop_badman:
                    break;
                default:
                    break;
            }
        }

        //道具飞行特效  运用动画中
        void AddTimePropFly()
        {
            // Each call adds new tween components. The icon moves from objStartPos to the time
            // label while shrinking from full size to zero, both over 0.5 s.
            TweenTransform tweenscript = spriteUseProp_akq.gameObject.AddComponent<TweenTransform>();

            if (tweenscript != null)
            {
                tweenscript.from = objStartPos.transform;
                tweenscript.to = lable_lefttime.transform;
                tweenscript.duration = 0.5f;
            }

            TweenScale scaleTween = spriteUseProp_akq.gameObject.AddComponent<TweenScale>();

            if (scaleTween != null)
            {
                scaleTween.from = new Vector3(1, 1, 1);
                scaleTween.to = new Vector3(0, 0, 0);
                scaleTween.duration = 0.5f;
            }


            tweenscript.PlayForward();
            scaleTween.PlayForward();

            SingletonMono<StaticSoundMgr>.Instance.PlaySoundEffect(ESoundType.ESound_targetslideout);
        }

        //重置道具的位置
        void PropResetPos()
        {
            // Hides all three prop icons, whichever prop was used, and moves only the add-time
            // icon back to objStartPos for its next flight.
            if (spriteUseProp_akq.gameObject != null && spriteUseProp_ncgs.gameObject != null && spriteUseProp_wmlm.gameObject != null)
            {
                spriteUseProp_akq.gameObject.transform.localPosition = objStartPos.transform.localPosition;

                NGUITools.SetActive(spriteUseProp_akq.gameObject, false);
                NGUITools.SetActive(spriteUseProp_ncgs.gameObject, false);
                NGUITools.SetActive(spriteUseProp_wmlm.gameObject, false);
            }
        }

        void AddTotalTime()
        {
            // Adds the same 10 s used as the urgency threshold to fTotalTime, then shows the new
            // total on the time label and plays the time-added animation and sound.
            fTotalTime += fTotalTimeLeft;
            lable_lefttime.text = fTotalTime.ToString("F2");

            //运行动画
            if (objAddTime != null)
            {
                NGUITools.SetActive(objAddTime, true);
                SingletonMono<StaticSoundMgr>.Instance.PlaySoundEffect(ESoundType.ESound_timeadded);
            }
        }
	}
}
