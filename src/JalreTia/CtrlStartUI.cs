/*
 * Runs the startup scene and picks the next one. Awake can wipe all saved obscured prefs, passes
 * the server switch to the HTTP singleton and starts TalkingData. Start reads the havedoneshowcg
 * flag to choose between the story scene and the level scene, initialises the world, network and
 * player guide, and begins an async scene load one second later. InitStoryScene sets that flag to
 * 1, so the story is chosen until it has been played once. ShowLogoMovie separately destroys its
 * logo object and plays a full-screen intro movie.
 */
using UnityEngine;
using System.Collections;
using EvvaRo;
using MelsaNo;

namespace JalreTia
{
    public class ShowLogoCtrl : MonoBehaviour
    {
        AsyncOperation async;
        private int progress = 0;
        private bool bStart = false;

        /// <summary>
        /// When set in the inspector, every saved obscured pref is erased at launch, which also
        /// resets the story flag.
        /// </summary>
        public bool bDeleteAllInfo = false;
        public bool bServerOut = false;

        void Awake()
        {
            if (bDeleteAllInfo)
            {
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.DeleteAll();
            }

            //发布测试服使用的bool值
            SingletonMono<BCNet.BCGameHttp>.Instance.bConnectOut = bServerOut;

            TALKINGDATAInit();
        }

        void TALKINGDATAInit()
        {
            TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", "ExampleChannel");
        }

        void Start()
        {
            bool bVideo = false;

            // A missing key is created as 0 and leads to the story. Only a stored 1 leads to the
            // level scene; any other stored value also leads to the story.
            if (!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("havedoneshowcg"))
            {
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("havedoneshowcg", 0);
                bVideo = false;
            }
            else
            {
                int igotvideo = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("havedoneshowcg", 0);
                if (igotvideo == 1)
                {
                    bVideo = true;
                }
                else
                {
                    bVideo = false;
                }
            }

            // Both branches wait one second before StartLoading; only the chosen scene type
            // differs.
            if (bVideo)
            {
                //进入游戏Game场景
                CxSingleton<GameSceneMgr>.Instance.SetNextWandSceneType(ESceneType.ESceneType_Level);
                Invoke("StartLoading", 1f);
            }
            else
            {
                //进入游戏Story
                CxSingleton<GameSceneMgr>.Instance.SetNextWandSceneType(ESceneType.ESceneType_Story);
                Invoke("StartLoading", 1f);
            }

            //获取静态游戏世界对象
            SingletonMono<StaticWorldObject>.Instance.Init();
            SingletonMono<BCNet.BCGameHttp>.Instance.InitNet();

            SingletonMono<PlayerGuide>.Instance.OnHeroLogin();
        }

        void Update()
        {
            if (bStart)
            {

            }
        }

        void StartLoading()
        {
            StartCoroutine(loadScene());
            bStart = true;
        }

        /// <summary>
        /// 加载到SecondScene场景
        /// </summary>
        /// <returns></returns>
        IEnumerator loadScene()
        {
            // The scene name comes from GameSceneMgr after Start has called SetNextWandSceneType.
            async = Application.LoadLevelAsync(EvvaRo.CxSingleton<GameSceneMgr>.Instance.LoadSceneANSC_SecondStep());
            yield return async;
        }
    }

    //打开视频控制类
    public class ShowLogoMovie : MonoBehaviour
    {
        public GameObject objDALMEDORLogo;

        void Start()
        {
            ShowDALMEDOR();
        }

        void Update()
        {

        }

        //显示标志视频
        void ShowDALMEDOR()
        {
            // The movie plays only when the logo object is assigned, and that object is destroyed
            // first.
            if (objDALMEDORLogo != null)
            {
                Destroy(objDALMEDORLogo);
                Handheld.PlayFullScreenMovie("IG640_1136.mp4", Color.black, FullScreenMovieControlMode.Hidden);
            }
        }

        void OnGUI()
        {
        }
    }
}
