/*
 * A persistent scene object that passes its UI prefab table to WindowManager on Awake and starts
 * the anti-cheat speed-hack and injection detectors on Start. Either detection shows a toast and
 * quits the application 1.5 seconds later. OnDestroy ends the TalkingData analytics session.
 */
using UnityEngine;
using CodeStage.AntiCheat.Detectors;

namespace EvvaRo
{
    [Prefab("Prefab/StaticWorldObject")]
    public class StaticWorldObject : SingletonMono<StaticWorldObject>,IUnDestroyable
    {
        public UIPrefebType[] items;

        private void Awake()
        {
            CxSingleton<WindowManager>.Instance.initWithUIPrefebTypes(items);
        }

        private void Start()
        {
            SpeedHackDetector.StartDetection(OnSpeedHackDetected);
            InjectionDetector.StartDetection(OnInjectionDetected);
        }

        private void OnDestroy()
        {
            TalkingDataGA.OnEnd();
        }

        void OnInjectionDetected()
        {
            CxSingleton<WindowManager>.Instance.ShowToast("检测到异常，游戏即将退出");
            // Invoke finds the method by its name string, so renaming QuitGame breaks both
            // detection callbacks.
            Invoke("QuitGame", 1.5f);
        }

        public override void OnSingletonDestroy()
        {
            base.OnSingletonDestroy();
        }
        void OnSpeedHackDetected()
        {
            CxSingleton<WindowManager>.Instance.ShowToast("检测到异常，游戏即将退出");
            Invoke("QuitGame", 1.5f);
        }

        void QuitGame()
        {
            UnityEngine.Application.Quit();
        }

        private void Update()
        {
          
        }

    }
}
