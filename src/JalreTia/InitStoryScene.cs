/*
 * Marks the story as seen by storing havedoneshowcg as 1 and sets the level scene as next. It then
 * loads that scene asynchronously after fTimeToNextScene, or one second after a skip.
 */
using UnityEngine;
using System.Collections;
using MelsaNo;
using EvvaRo;

namespace JalreTia
{
    public class InitStoryScene : MonoBehaviour
    {
        AsyncOperation async = null;
        public float fTimeToNextScene = 25f;
        void Start()
        {
            //访问过播放动画的标志
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("havedoneshowcg", 1);
            //下一个场景是Level
            CxSingleton<GameSceneMgr>.Instance.SetNextWandSceneType(ESceneType.ESceneType_Level);
            // A skip cancels this timer and sets a shorter one, so only one load starts.
            Invoke("StartLoading", fTimeToNextScene);
        }

        void Update()
        {

        }

        //按下跳过
        public void SkipStory()
        {
            // A skip after the load has begun starts no second one.
            if (async != null)
            {
                return;
            }
            CancelInvoke("StartLoading");
            Invoke("StartLoading", 1f);
        }

        void StartLoading()
        {
            StartCoroutine(loadScene());
        }

        IEnumerator loadScene()
        {
            async = Application.LoadLevelAsync(EvvaRo.CxSingleton<GameSceneMgr>.Instance.LoadSceneANSC_SecondStep());
            yield return async;
        }
    }
}
