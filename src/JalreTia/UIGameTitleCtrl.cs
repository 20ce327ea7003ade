/*
 * Controls the game title screen. On Start it shows a random tip and, after half a second, plays
 * the title tween. The SDK login callback and the start button both lead to GoToLevelScene. That
 * method closes the title window and opens the main top window. If the network is connected and
 * check-in is allowed, it may also open the check-in window. Otherwise it runs the guide hook and
 * may request rank changes. It then always recalculates health and sets bDoneShowGameTitle.
 */
using UnityEngine;
using EvvaRo;
using MelsaNo;

namespace JalreTia
{
    public class UIGameTitleCtrl : MonoBehaviour
    {
        public UIPlayTween playtween;
        public UISprite spritemask;
        /// <summary>
        /// Serializable, so the label and tip texts are set in the Unity inspector.
        /// </summary>
        [System.Serializable]
        public class Tips
        {
            public UILabel tipLabel;
            [TextArea]
            public string[] contents;
            public void Init()
            {
                // The int overload of Random.Range excludes its upper bound, so any index from 0
                // to Length-1 can be chosen. contents must hold at least one entry, because an
                // empty array gives index 0, which does not exist.
                tipLabel.text = contents[UnityEngine.Random.Range(0, contents.Length)];
            }
        }
        public Tips tips;

        // Use this for initialization
        void Start()
        {
            // The tip is set at once, while the title tween starts only after a 0.5 second delay.
            Invoke("StartPlay", 0.5f);
            tips.Init();
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void Change2White()
        {
            if (spritemask != null)
            {
                // Fades the mask's alpha to 0 over 1 second.
                TweenAlpha.Begin(spritemask.gameObject, 1.0f, 0);
            }
        }

        void StartPlay()
        {
            if (playtween != null)
            {
                playtween.Play(true);
            }
        }

        private void ChangeScene()
        {
            // Loads the check-in scene only when the network is connected and check-in is allowed;
            // otherwise it loads the level scene.
            if (SingletonMono<BCNet.BCGameHttp>.Instance.bNetCont && SingletonMono<BCNet.BCGameHttp>.Instance.bCanCheckIn)
            {
                EvvaRo.CxSingleton<EvvaRo.GameSceneMgr>.Instance.LoadScreen(ESceneType.ESceneType_CheckIn, ESceneChgType.EScnChgType_SYNC);
            }
            else
            {
                EvvaRo.CxSingleton<EvvaRo.GameSceneMgr>.Instance.LoadScreen(ESceneType.ESceneType_Level, ESceneChgType.EScnChgType_SYNC);
            }
        }

        //SDK 回调
        public void SDKLoginCallBack(string strBack)
        {
            // Only the exact string "1" counts as a successful login; any other value shows the
            // failure toast and stays on the title screen.
            if (strBack == "1")
            {
                CxSingleton<WindowManager>.Instance.ShowToast("登录成功");
                SDKCallBackGotoLevelScene();
            }
            else
            {
                CxSingleton<WindowManager>.Instance.ShowToast("登录失败");
            }

        }

        //前进
        public void BtnClickGoToLevelScene()
        {
            GoToLevelScene();
        }

        //切换到主界面
        public void SDKCallBackGotoLevelScene()
        {
            GoToLevelScene();
        }

        public void GoToLevelScene()
        {

            // Both flags must be true to take the check-in branch.
            if (SingletonMono<BCNet.BCGameHttp>.Instance.bNetCont && SingletonMono<BCNet.BCGameHttp>.Instance.bCanCheckIn)
            {
                CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.GameTitle);
                //显示主界面
                Window mNewWindow = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.LevelShow_top);
                // The style is set before Open, so the window opens with no animation.
                mNewWindow.style = WindowActionStyle.None;
                mNewWindow.Open();
                // Without bNewDeal the check-in window is not opened; the health calculation and
                // the bDoneShowGameTitle flag at the end still run.
                if (SingletonMono<BCNet.BCGameHttp>.Instance.bNewDeal)
                {
                    Window m_checkInWnd = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.CheckIn);
                    m_checkInWnd.style = WindowActionStyle.None;
                    m_checkInWnd.Open();
                    CxSingleton<PlayerInfo>.Instance.RefreshTodayRankBattleTimes();
                }
            }
            else
            {
                // Without a network connection or check-in permission, the guide is told the level
                // view has loaded.
                CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.GameTitle);
                //显示主界面
                Window mNewWindow = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.LevelShow_top);
                mNewWindow.style = WindowActionStyle.None;
                mNewWindow.Open();
                SingletonMono<PlayerGuide>.Instance.OnUIViewLoadEnd(WindowType.LevelShow);
                // When the ranktotal guide step has reached GDTS_Close, a rank change request is
                // sent and bHavaShowRankDown is set.
                if (SingletonMono<PlayerGuide>.Instance.GetStepState("ranktotal") == GuideData_TriigerState.GDTS_Close)
                {
                    SingletonMono<BCNet.BCGameHttp>.Instance.RequestUserRankChange_new();
                    CxSingleton<PlayerInfo>.Instance.bHavaShowRankDown = true;
                }
            }
            // This runs on both branches.
            CxSingleton<PlayerInfo>.Instance.CalulateHealthByLoginIn();
            CxSingleton<PlayerInfo>.Instance.bDoneShowGameTitle = true;
        }

    }
}
