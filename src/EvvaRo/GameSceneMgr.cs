/*
 * Turns a scene type into a scene name and either loads that scene at once or stages it behind the
 * loading scene. The one-argument LoadScreen first runs OnScreenSwitch, which notifies the window
 * manager and unloads unused assets, and then calls Application.LoadLevel. The two-argument
 * overload stores the target in nextWandScene and loads the loading scene, unless the change type
 * is EScnChgType_SYNC. LoadSceneANSC_SecondStep later reads that stored target back as a scene
 * name, so it only gives a meaningful result after the target has been stored.
 */
using UnityEngine;
using MelsaNo;

namespace EvvaRo
{
    /// <summary>
    /// 场景管理器
    /// </summary>
    public class GameSceneMgr : CxSingleton<GameSceneMgr>, IUnDestroyable
    {
        /// <summary>
        /// Target of a two-step load. It is written by SetNextWandSceneType or by the non-SYNC
        /// LoadScreen overload, and read by LoadSceneANSC_SecondStep. Reading it does not reset it,
        /// and until it is first written it holds the enum's default value.
        /// </summary>
        private ESceneType nextWandScene;
        /// <summary>
        /// 设置下一个模式场景
        /// </summary>
        /// <param name="type"></param>
        public void SetNextWandSceneType(ESceneType type)
        {
            nextWandScene = type;
        }
        /// <param name="sceneType">加载场景的类型</param>
        public void LoadScreen(ESceneType sceneType)
        {
            // OnScreenSwitch runs before the switch, so windows are notified and assets unloaded
            // even when sceneType hits the default case and no scene is loaded.
            OnScreenSwitch();
            switch (sceneType)
            {
                case ESceneType.ESceneType_Title:
                    Application.LoadLevel("title");
                    break;
                case ESceneType.ESceneType_Level:
                    Application.LoadLevel("levelshow");
                    break;
                case ESceneType.ESceneType_Fight:
                    Application.LoadLevel("fight");
                    break;
                case ESceneType.ESceneType_Loading:
                    Application.LoadLevel("loading");
                    break;
                case ESceneType.ESceneType_CheckIn:
                    Application.LoadLevel("checkin");
                    break;
                case ESceneType.ESceneType_Story:
                    Application.LoadLevel("story");
                    break;
                default:
                    Debug.Log("切换场景失败 场景类型为:" + sceneType.ToString());
                    break;

            }
        }
        /// <summary>
        /// Every chgType other than EScnChgType_SYNC takes the loading-scene path.
        /// </summary>
        public void LoadScreen(ESceneType sceneType, ESceneChgType chgType)
        {
            if (chgType == ESceneChgType.EScnChgType_SYNC)
            {
                LoadScreen(sceneType);
            }
            else
            {
                // The target must be stored before the loading scene loads, because
                // LoadSceneANSC_SecondStep reads it from there.
                this.nextWandScene = sceneType;
                LoadScreen(ESceneType.ESceneType_Loading);
            }
        }
        /// <summary>
        /// 异步加载下一个场景
        /// </summary>
        public string LoadSceneANSC_SecondStep()
        {
            // Stays empty when nextWandScene is not one of the five mapped types.
            // ESceneType_Loading is not mapped here, so a stored Loading target yields an empty
            // string, and callers must handle it.
            string strSceneName = string.Empty;
            switch (this.nextWandScene)
            {
                case ESceneType.ESceneType_Title:
                    strSceneName = "title";
                    break;
                case ESceneType.ESceneType_Level:
                    strSceneName = "levelshow";
                    break;
                case ESceneType.ESceneType_Fight:
                    strSceneName = "fight";
                    break;
                case ESceneType.ESceneType_CheckIn:
                    strSceneName = "checkin";
                    break;
                case ESceneType.ESceneType_Story:
                    strSceneName = "story";
                    break;
                default:
                    Debug.Log("切换场景失败 场景类型为:" + this.nextWandScene.ToString());
                    break;
            }
            return strSceneName;
        }
        

        /// <summary>
        /// On the non-SYNC path this runs once, for the loading scene, and not again when the
        /// stored target is resolved by name.
        /// </summary>
        private void OnScreenSwitch()
        {
            CxSingleton<WindowManager>.Instance.onSceneSwitch(null);
            Resources.UnloadUnusedAssets();
        }
    }
}
