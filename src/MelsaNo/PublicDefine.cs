/*
 * Collects client-side enums for scenes, HTTP actions, particles, sounds, props, payments, guide
 * buttons and similar game categories. Each is a set of named integer constants with no methods,
 * and most count upward from explicit anchors at 0 or 1. Appending at the end of an implicitly
 * numbered run keeps existing values stable. Inserting in the middle shifts every later member,
 * which breaks any code that stores or exchanges these numbers.
 */
namespace MelsaNo
{
	public enum ENumberType
	{
		Number_Zero = 0,
		Number_Wan,
		Number_Qian,
		Number_Bai,
		Number_Shi,
		Number_Ge,
	}
	/// <summary>
	/// 场景切场的时候本身是同步的还是异步的
	/// </summary>
	public enum ESceneChgType
	{
		/// <summary>
		/// Only 1 and 2 are named, so a default-initialised field matches neither.
		/// </summary>
		EScnChgType_SYNC	= 1,
		EScnChgTypt_ASYNC	= 2,
	}
	public enum ESceneType
	{
		/// <summary>
		/// Title is pinned at 1 and the rest follow, so Level is 2, Fight 3, Loading 4, CheckIn 5
		/// and Story 6.
		/// </summary>
		ESceneType_Null = 0,
		ESceneType_Title = 1,
		ESceneType_Level,
		ESceneType_Fight,
		ESceneType_Loading,
		ESceneType_CheckIn,
		ESceneType_Story,
	}
	public enum EHttp_Action
	{
		EHttpAction_null			= 0,

		// 账号相关
		EHttpAction_loginin = 100, // 登陆
		/// <summary>
		/// signin takes 101 implicitly, so pinning subdiamond at 102 creates no duplicate value.
		/// </summary>
		EHttpAction_signin,//注册
		EHttpAction_subdiamond = 102, //充值

		// 玩家数据相关
		EHttpAction_changename = 103,
		/// <summary>
		/// buyitem through requestservernow continue from 103 and end at 109.
		/// </summary>
		EHttpAction_buyitem,
		EHttpAction_getagoodname,
		EHttpAction_changeheadtype,
		EHttpAction_checkin,
		EHttpAction_refreshUserData,
		EHttpAction_requestservernow,//请求当前服务器时间

		// 排行和关卡相关
		EHttpAction_querylocalrank = 150,  //本服局部排行
		/// <summary>
		/// From the anchor at 150 this run reaches DailyRwd at 159. It would have to grow past 212
		/// before colliding with querycheckin at 213.
		/// </summary>
		EHttpAction_battlestart,  //进入关卡
		EHttpAction_trackresult,  //关卡结算
		EHttpAction_requestPlayerInfo,  //玩家信息

		EHttpAction_querygloblerank,  //查询全局排行
		EHttpAction_weekawards, // 周奖励 
		EHttpAction_rankawardlefttime, // 排行榜倒计时
		EHttpAction_calulateaward, // 查询个人奖励
		EHttpAction_userRankChange, // 玩家排行变化，段位变化，排名变化，段位等级的变化
        EHttpAction_DailyRwd,  

		EHttpAction_querycheckin				= 213,  //签到信息
		
		EHttpAction_querybattlelefttime    = 216,							//根据地址id返回本场比赛时间
	}

	public enum EParticleType
	{
		/// <summary>
		/// All values are explicit and contiguous from 0 to 29, so a new member needs a free number
		/// from 30 up.
		/// </summary>
		EParticle_null = 0,
		EParticle_hecheng = 1,
		EParticle_hecheng_ex = 2,
		EParticle_hecheng_red = 3,
		EParticle_hecheng_blue = 4,
		EParticle_hecheng_green = 5,
		EParticle_nihong_green = 6,
		EParticle_nihong_red = 7,
		EParticle_nihong_blue = 8,
		EParticle_hecheng_ex10	 = 9,
		EParticle_hecheng_ex20	 = 10,
		EParticle_hecheng_ex30	 = 11,
		EParticle_hecheng_ex40	 = 12,
		EParticle_combo_sankai	 = 13,
		EParticle_star_fire		 = 14,
		EParticle_star_ice		 = 15,
		EParticle_2_to_star		 = 16,
		EParticle_star_bomb		 = 17,
		EParticle_mouseclick	 = 18,
		EParticle_cell_upgrade	 = 19,
		EParticle_cell_rainbow	 = 20,
		EParticle_hecheng_raibow	 = 21,
		EParticle_headicon_show = 22,
		EParticle_stars_get = 23,
		EParticle_failure_show = 24,
		EParticle_science_levelup	 = 25,
		EParticle_timeup	 = 26,
		EParticle_RewardGet = 27,
		EParticle_StarDisplay = 28,
		EParticle_NCF_birth = 29,
	}
	public enum ELevelEvaluate
	{
		/// <summary>
		/// Each member's value equals the digit in its name, 0 to 3.
		/// </summary>
		EEvaluate_star_0 = 0,
		EEvaluate_star_1,
		EEvaluate_star_2,
		EEvaluate_star_3,
	}
	public enum PassLevelAwardType
	{
		/// <summary>
		/// PassLevelAward_addtime is 5 while EGamePropType.Prop_addtime is 1, and perfectend,
		/// warmplace and badman are offset by four the same way. Casting one enum to the other
		/// therefore does not map same-named members.
		/// </summary>
		PassLevelAward_null = 0,
		PassLevelAward_gold,
		PassLevelAward_health,
		PassLevelAward_science_FMYZ,
		PassLevelAward_science_YPJH,
		PassLevelAward_addtime,
		PassLevelAward_perfectend,
		PassLevelAward_warmplace,
		PassLevelAward_badman,
	}
	public enum ERankTotalType
	{
		Rank_Globle		= 0,
		Rank_Local,
	}
	public enum EGameState
	{
		EGameState_null = 0,
		EGameState_start = 1,
		EGameState_playing = 2,
		EGameState_end = 3,
		EGameState_pause = 4,
		EGameState_guiding = 5,
	}
	public enum ESoundType
	{
		/// <summary>
		/// Implicit numbering from 0 gives cell_fuse_1 through cell_fuse_13 the values 10 to 22,
		/// and the last member, badmanEnabled, is 54.
		/// </summary>
		ESound_cellclick_null = 0,
		ESound_cellclick_on,
		ESound_cellclick_off,
		ESound_cellsfx_invalid_move,
		ESound_celleffect_blue,
		ESound_celleffect_green,
		ESound_celleffect_red,
		ESound_cellbgm,
		ESound_cellheartbeat_1,
		ESound_celltimes_up,
		ESound_cell_fuse_1,
		ESound_cell_fuse_2,
		ESound_cell_fuse_3,
		ESound_cell_fuse_4,
		ESound_cell_fuse_5,
		ESound_cell_fuse_6,
		ESound_cell_fuse_7,
		ESound_cell_fuse_8,
		ESound_cell_fuse_9,
		ESound_cell_fuse_10,
		ESound_cell_fuse_11,
		ESound_cell_fuse_12,
		ESound_cell_fuse_13,
		ESound_Star_Levelup,
		ESound_Star_Bomb,
		ESound_cellbgm_fight,
		ESound_battle_start,
		ESound_battle_succeed,
		ESound_battle_failed,
		ESound_battle_timeup,
		ESound_headicon_show,
		ESound_staraward,
		ESound_uistarward1,
		ESound_uistarward2,
		ESound_uistarward3,
		ESound_uiframdown,
		ESound_targetslidein,
		ESound_targetslideout,
		ESound_openchest,
		ESound_getchest,
		ESound_buydiamond,
		ESound_reachtarget,
		ESound_getcoin,
		ESound_stardisplay,
		ESound_coinsfly,
		ESound_starsappear,
		ESound_Emission,
		ESound_Emission2,
		ESound_dark,
		ESound_fly,
		ESound_typing,
		ESound_wind,
		ESound_timeadded,
		ESound_timeadded2,
		ESound_badmanEnabled,
	}
	
	public enum GuidBtnType
	{
		/// <summary>
		/// BtnNull is 0, and the eleven guide buttons take 1 through 11.
		/// </summary>
		BtnNull = 0,    // 无引导动效按钮
		BtnScienceMain,   // 科研引导动画
		BtnScienceUpgrade,    // 科研升级动画
		BtnUseProp,   // 道具使用引导动画
		BtnWantToFight, // 开始关卡引导动画
		BtnStartPlay, // 开始游戏引导动画
		BtnRankTotal, // 排行按钮引导动画
		BtnRankOpenPrepare, // 排行开始计算引导动画
		BtnRankLocalAward, // 排行榜本服奖励引导
		BtnCaidan,    // 菜单引导动画（关卡章节菜单）
		BtnCaidan_science, // 菜单引导动画（科研菜单）
		BtnChallengeLevel, // 挑战关卡引导按钮
	}

	public enum EPaymentType
	{
		/// <summary>
		/// Starts at 1, so 0 is not a named payment type.
		/// </summary>
		Payment_Gold = 1,
		Payment_RMB,
		Payment_Diamond,
	}
	public enum EHeadType
	{
		EHeadType_null = 0,
		EHeadType_tuzi = 1,
		EHeadType_lu   = 2,
		EHeadType_ciwei = 3,
	}
	public enum EScienceType
	{
		Science_Null = 0,
		Science_Red = 1,
		Science_Blue,
		Science_Green,
		Science_ThreeOpend,
		Science_50PerGot,
	}
	public enum EGamePropType
	{
		/// <summary>
		/// Diamond entries occupy 6–10 and gold entries 11–15, so the suffix is the value minus 5
		/// or minus 10. For example, Prop_gold_3 is 13.
		/// </summary>
		Prop_null = 0,
		Prop_addtime = 1,
		Prop_perfectend = 2,
		Prop_warmplace = 3,
		Prop_badman = 4,
		Prop_tili = 5,
		Prop_diamond_1 = 6,
		Prop_diamond_2 = 7,
		Prop_diamond_3 = 8,
		Prop_diamond_4 = 9,
		Prop_diamond_5 = 10,
		Prop_gold_1 = 11,
		Prop_gold_2 = 12,
		Prop_gold_3 = 13,
		Prop_gold_4 = 14,
		Prop_gold_5 = 15,
		Prop_battle_full = 16,
		Prop_libao_chaozhi = 17,
		Prop_libao_tuhao	= 18,
		Prop_libao_xinshou	=19,
	}
	public enum EFightAnimalAnimationType
	{
		/// <summary>
		/// Explicit values 0 to 3, with null as 0.
		/// </summary>
		EFAAT_null					= 0,
		EFAAT_idle					 =1,
		EFAAT_dance					=2,
		EFAAT_win						=3,
	}
}
