/*
 * Builds the level-select scene in Start from flags that singletons carry between scenes. It opens
 * the base window, the top window once the game title has been shown, the bottom window, and the
 * award windows after a battle. Then it either shows the title or requests a rank change once. At
 * most one modal window is reopened, through a coroutine that waits 0.1 s, and the flag that chose
 * it is cleared. Level info and local payment data are set up last.
 */
using UnityEngine;
using System.Collections;
using EvvaRo;
using JalreTia;
using Jaltalia.Common;
using BCNet;

public class InitLevelShowScene : MonoBehaviour 
{
    
	// Use this for initialization
	void Awake () 
	{
 
    } 
	void Start ()
    {
        //showtitle
        if (!CxSingleton<PlayerInfo>.Instance.bDoneShowGameTitle)
        {
            // Sign-in is requested only while the title has not yet been shown; the same flag
            // later decides whether the title window opens.
            SingletonMono<BCGameHttp>.Instance.RequestSingIn();
        }

        //background and mask
        Window wdLevelShow = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.LevelShow);
        wdLevelShow.style = WindowActionStyle.None;
        wdLevelShow.Open();

        //用户等级!玩家段位
        if (CxSingleton<PlayerInfo>.Instance.bDoneShowGameTitle)
        {
            // The player level and rank bar opens only after the title has been shown.
            Window wdtop = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.LevelShow_top);
            wdtop.style = WindowActionStyle.None;
            wdtop.Open();
        }

        //车轮，按钮
        Window wdbottom = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.LevelShow_bottom);
        wdbottom.style = WindowActionStyle.None;
        wdbottom.Open();

        //刚从战斗返回
        if (CxSingleton<BattleAwardMgr>.Instance.bShowAfterBattle)
        {
            //打开奖励界面
            Window wdpassaward = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.UIPassLevelAward);
            wdpassaward.style = WindowActionStyle.None;
            wdpassaward.Open();

            //打开段位冲击奖励界面
            Window wdEarthOpen = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.UIEarthOpenMask);
            wdEarthOpen.style = WindowActionStyle.None;
            wdEarthOpen.Open();

            //打开RankShow的标志位置0
            CxSingleton<BattleMgr>.Instance.bReOpenRankView = false;
        }


        // The after-battle branch has already cleared bReOpenRankView, so after an award screen
        // the rank-view coroutine below cannot start.
        if (!CxSingleton<PlayerInfo>.Instance.bDoneShowGameTitle)
        {
            //show the LOGO
            Window wdTitle = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.GameTitle);
            wdTitle.style = WindowActionStyle.None;
            wdTitle.Open();
        }
        else if (!CxSingleton<PlayerInfo>.Instance.bHavaShowRankDown)
        {
            //是否完成过排名的上升？
            if (SingletonMono<PlayerGuide>.Instance.GetStepState("ranktotal") == GuideData_TriigerState.GDTS_Close) 
            {
                // The rank change is requested only when the guide step "ranktotal" is closed, but
                // bHavaShowRankDown is set either way, so this check runs at most once while that
                // flag stays set.
                SingletonMono<BCGameHttp>.Instance.RequestUserRankChange_new();
            }

            CxSingleton<PlayerInfo>.Instance.bHavaShowRankDown = true;
        }

        //重新打开当前关卡的页面（接着进入游戏）有主角退场
        if (CxSingleton<BattleMgr>.Instance.bReOpenCurLevel_gamepause)
        {
            // The reopen flags are checked in order: only the first one set starts a coroutine and
            // is cleared, and any later flag stays set for a later Start.
            StartCoroutine("ChallengeLevel");
            CxSingleton<BattleMgr>.Instance.bReOpenCurLevel_gamepause = false;
        }
        else if (CxSingleton<BattleMgr>.Instance.bOpenRankShare)
        {
            StartCoroutine("ChallengeRankShare");
            CxSingleton<BattleMgr>.Instance.bOpenRankShare = false;
        }
        else if (CxSingleton<BattleMgr>.Instance.bReOpenRankView)
        {
            StartCoroutine("ChallengeRankView");
            CxSingleton<BattleMgr>.Instance.bReOpenRankView = false;
        }

        //初始化关卡信息
        CxSingleton<PlayerLevelInfo>.Instance.InitLevelInfo();

        //初始化第三方支付
        SingletonMono<BridavexLocalPayCtrl>.Instance.InitData();
	}
	
	void OnGUI () 
	{
	
	}

    void Update()
    {
 
    }

    IEnumerator ChallengeLevel()
    {
        // The wait pushes the modal window past this frame, so it opens after every window that
        // Start opened.
        yield return new WaitForSeconds(0.1f);

        Window wdPrepare = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.LevelPrepare, Window.Modal);
        wdPrepare.style = WindowActionStyle.None;
        wdPrepare.Open();
    }

    IEnumerator ChallengeRankView()
    {
        yield return new WaitForSeconds(0.1f);

        Window wdRanklist = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.Ranklist, Window.Modal);
        wdRanklist.style = WindowActionStyle.None;
        wdRanklist.Open();
    }

    IEnumerator ChallengeRankShare()
    {
        yield return new WaitForSeconds(0.1f);

        Window wdRankShare = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.UIRankShare, Window.Modal);
        wdRankShare.style = WindowActionStyle.None;
        wdRankShare.Open();
    }
}
