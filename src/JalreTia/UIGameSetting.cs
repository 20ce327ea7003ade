/*
 * Settings window during a battle. Start sets the sound icon and highlights the player's head
 * avatar. The close and continue buttons return to playing without checking whether the battle
 * ended. The head buttons apply the choice locally when there is no network connection, and
 * otherwise only send a server request with code 1, 2 or 3. CleanLocalData and WatchStory change
 * ObscuredPrefs, show two toasts and quit the application 1.5 seconds later through Invoke.
 */
using EvvaRo;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Jaltalia.SDK;

namespace JalreTia
{
    public class UIGameSetting : MonoBehaviour
    {
        public UISprite spriteButtonTip;
        public UIButton button;

        public UISprite spriteHead_tuzi;
        public UISprite spriteHead_lu;
        public UISprite spriteHead_ciwei;

        public UISprite spriteHead_tuzi_shadow;
        public UISprite spriteHead_lu_shadow;
        public UISprite spriteHead_ciwei_shadow;

        public TweenScale scale_tuzi;
        public TweenScale scale_lu;
        public TweenScale scale_ciwei;

        // Use this for initialization
        void Start()
        {
            RefreshButton(SingletonMono<StaticSoundMgr>.Instance.bNoSound);

            RefreshPlayerHeadImg();
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void BtnClickCloseMyself()
        {
            CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.Main_GameSetting);
            // Unlike the pause menu, this sets playing even when the battle has already ended.
            CxSingleton<BattleMgr>.Instance.SetGameState(MelsaNo.EGameState.EGameState_playing);
        }

        /// <summary>
        /// This ends the battle and loads the level scene without ClearBattleResult. Restart below
        /// does call ClearBattleResult and also sets bReOpenCurLevel_gamepause.
        /// </summary>
        public void BtnClickBackToLevelShow()
        {
            CxSingleton<BattleMgr>.Instance.SetGameState(MelsaNo.EGameState.EGameState_end);
            CxSingleton<GameSceneMgr>.Instance.LoadScreen(MelsaNo.ESceneType.ESceneType_Level);
        }

        public void BtnClickRestart()
        {
            CxSingleton<BattleMgr>.Instance.SetGameState(MelsaNo.EGameState.EGameState_end);
            CxSingleton<BattleMgr>.Instance.ClearBattleResult();
            CxSingleton<BattleMgr>.Instance.bReOpenCurLevel_gamepause = true;
            CxSingleton<GameSceneMgr>.Instance.LoadScreen(MelsaNo.ESceneType.ESceneType_Level);
        }

        public void BtnClickGoOn()
        {
            CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.Main_GameSetting);
            CxSingleton<BattleMgr>.Instance.SetGameState(MelsaNo.EGameState.EGameState_playing);
        }

        public void BtnClickSoundCheck()
        {
            SingletonMono<StaticSoundMgr>.Instance.ReSetAllBackSound(!SingletonMono<StaticSoundMgr>.Instance.bNoSound);
            RefreshButton(SingletonMono<StaticSoundMgr>.Instance.bNoSound);
        }

        private void RefreshButton(bool bSender)
        {
            if (spriteButtonTip != null && button != null)
            {
                if (bSender)
                {
                    spriteButtonTip.spriteName = "UI_Btn_MusicOff";
                    button.normalSprite = "UI_Btn_MusicOff";
                }
                else
                {
                    spriteButtonTip.spriteName = "UI_Btn_MusicOn";
                    button.normalSprite = "UI_Btn_MusicOn";
                }
            }
        }

        /// <summary>
        /// Every branch first puts all three avatars in their shadow state and rewinds their
        /// tweens. Then at most one avatar is activated and its scale tween played. The null type
        /// and unknown types leave all three shadowed.
        /// </summary>
        public void RefreshPlayerHeadImg()
        {
            MelsaNo.EHeadType curType = CxSingleton<PlayerInfo>.Instance.GetHeadType();
            switch (curType)
            {
                case MelsaNo.EHeadType.EHeadType_null:
                    SetAllShadow();
                    break;
                case MelsaNo.EHeadType.EHeadType_tuzi:
                    SetAllShadow();
                    NGUITools.SetActive(spriteHead_tuzi.gameObject, true);
                    NGUITools.SetActive(spriteHead_tuzi_shadow.gameObject, false);
                    scale_tuzi.PlayForward();
                    break;
                case MelsaNo.EHeadType.EHeadType_lu:
                    SetAllShadow();
                    NGUITools.SetActive(spriteHead_lu.gameObject, true);
                    NGUITools.SetActive(spriteHead_lu_shadow.gameObject, false);
                    scale_lu.PlayForward();
                    break;
                case MelsaNo.EHeadType.EHeadType_ciwei:
                    SetAllShadow();
                    NGUITools.SetActive(spriteHead_ciwei.gameObject, true);
                    NGUITools.SetActive(spriteHead_ciwei_shadow.gameObject, false);
                    scale_ciwei.PlayForward();
                    break;
                default:
                    SetAllShadow();
                    break;
            }
        }

        /// <summary>
        /// Has no null checks, so all six sprites and three tweens must be assigned.
        /// </summary>
        private void SetAllShadow()
        {
            NGUITools.SetActive(spriteHead_tuzi.gameObject, false);
            NGUITools.SetActive(spriteHead_tuzi_shadow.gameObject, true);
            scale_tuzi.ResetToBeginning();

            NGUITools.SetActive(spriteHead_lu.gameObject, false);
            NGUITools.SetActive(spriteHead_lu_shadow.gameObject, true);
            scale_lu.ResetToBeginning();

            NGUITools.SetActive(spriteHead_ciwei.gameObject, false);
            NGUITools.SetActive(spriteHead_ciwei_shadow.gameObject, true);
            scale_ciwei.ResetToBeginning();
        }

        public void BtnClickChangeHeadImg_tuzi()
        {
            // With no connection, the choice is saved in PlayerInfo and shown at once.
            if (!SingletonMono<BCNet.BCGameHttp>.Instance.bNetCont)
            {
                CxSingleton<PlayerInfo>.Instance.SetHeadType(MelsaNo.EHeadType.EHeadType_tuzi);
                RefreshPlayerHeadImg();
            }
            else
            {
                // Codes 1, 2 and 3 match the tuzi, lu and ciwei buttons. This path does not
                // refresh the avatars here.
                SingletonMono<BCNet.BCGameHttp>.Instance.RequestChangeheadtype(1);
            }
        }

        public void BtnClickChangeHeadImg_lu()
        {
            if (!SingletonMono<BCNet.BCGameHttp>.Instance.bNetCont)
            {
                CxSingleton<PlayerInfo>.Instance.SetHeadType(MelsaNo.EHeadType.EHeadType_lu);
                RefreshPlayerHeadImg();
            }
            else
            {
                SingletonMono<BCNet.BCGameHttp>.Instance.RequestChangeheadtype(2);
            }
        }

        public void BtnClickChangeHeadImg_ciwei()
        {
            if (!SingletonMono<BCNet.BCGameHttp>.Instance.bNetCont)
            {
                CxSingleton<PlayerInfo>.Instance.SetHeadType(MelsaNo.EHeadType.EHeadType_ciwei);
                RefreshPlayerHeadImg();
            }
            else
            {
                SingletonMono<BCNet.BCGameHttp>.Instance.RequestChangeheadtype(3);
            }
        }

        public void CleanLocalData()
        {
            // Removes every ObscuredPrefs key, not only the keys used in this class.
            ObscuredPrefs.DeleteAll();
            CxSingleton<WindowManager>.Instance.ShowToast("清理本地数据成功");
            CxSingleton<WindowManager>.Instance.ShowToast("即将退出游戏...");
            // Invoke finds QuitGame by its name as a string, so renaming that method stops the
            // delayed quit. The 1.5-second delay leaves the toasts on screen before the app exits.
            Invoke("QuitGame", 1.5f);
        }

        public void WatchStory()
        {
            // Changes only this one key; all other saved data stays.
            ObscuredPrefs.SetInt("havedoneshowcg", 0);
            CxSingleton<WindowManager>.Instance.ShowToast("下次启动游戏将重新打开剧情");
            CxSingleton<WindowManager>.Instance.ShowToast("即将退出游戏...");
            Invoke("QuitGame", 1.5f);
        }

        private void QuitGame()
        {
            Application.Quit();
        }



    }
}
