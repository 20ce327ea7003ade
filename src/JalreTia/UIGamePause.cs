/*
 * Pause menu shown during a battle. Awake hides the restart button and moves quit and continue in
 * ranked battles. The two resume buttons close the window and return to playing, unless the battle
 * has already ended. Quit and restart both end the battle, clear its result and load the level
 * scene, and report the level to analytics as failed with a reason. The sound toggle flips the
 * global mute and redraws the icon.
 */
using EvvaRo;
using UnityEngine;
using Jaltalia.SDK;

namespace JalreTia
{
    public class UIGamePause : MonoBehaviour
    {
        public UISprite spriteButtonTip;
        public UIButton button;

        public GameObject objRestart;
        public GameObject objQuit;
        public GameObject objContinute;

        // Use this for initialization
        void Awake()
        {
            // The layout changes only when all three objects are assigned and the battle is
            // ranked. Doing it in Awake places the buttons before Start and the first frame.
            if (objRestart != null && objQuit != null && objContinute != null && CxSingleton<BattleMgr>.Instance.bRankBattle)
            {
                NGUITools.SetActive(objRestart, false);

                objQuit.transform.localPosition = new Vector3(-70f, 0f, 0f);
                objContinute.transform.localPosition = new Vector3(50f, 0f, 0f);
            }
        }

        // Use this for initialization
        void Start()
        {
            RefreshButton(SingletonMono<StaticSoundMgr>.Instance.bNoSound);
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void BtnClickCloseMyself()
        {
            CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.Main_GamePause);
            // Without this check, closing the pause menu after the battle ended would put the game
            // back into the playing state.
            if (CxSingleton<BattleMgr>.Instance.GetGameState() != MelsaNo.EGameState.EGameState_end)
            {
                CxSingleton<BattleMgr>.Instance.SetGameState(MelsaNo.EGameState.EGameState_playing);
            }
        }

        public void BtnClickBackToLevelShow()
        {
            CxSingleton<BattleMgr>.Instance.SetGameState(MelsaNo.EGameState.EGameState_end);
            CxSingleton<BattleMgr>.Instance.ClearBattleResult();
            // Cleared on both quit and restart, so neither route reopens the ranking view.
            CxSingleton<BattleMgr>.Instance.bReOpenRankView = false;
            CxSingleton<GameSceneMgr>.Instance.LoadScreen(MelsaNo.ESceneType.ESceneType_Level);
            //埋点记录：关卡（暂停选退出）
            TDGAMission.OnFailed("level:" +(CxSingleton<BattleMgr>.Instance.iCurChaLevel + 1).ToString(), "返回主界面");
        }

        public void BtnClickRestart()
        {
            CxSingleton<BattleMgr>.Instance.SetGameState(MelsaNo.EGameState.EGameState_end);
            CxSingleton<BattleMgr>.Instance.ClearBattleResult();
            // This flag is the only BattleMgr difference from quitting; the scene loaded is the
            // same.
            CxSingleton<BattleMgr>.Instance.bReOpenCurLevel_gamepause = true;
            CxSingleton<BattleMgr>.Instance.bReOpenRankView = false;
            CxSingleton<GameSceneMgr>.Instance.LoadScreen(MelsaNo.ESceneType.ESceneType_Level);
            //埋点记录：关卡（暂停选重新挑战）
            TDGAMission.OnFailed("level:" +(CxSingleton<BattleMgr>.Instance.iCurChaLevel + 1).ToString(), "重新挑战关卡");
        }

        public void BtnClickGoOn()
        {
            CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.Main_GamePause);
            if (CxSingleton<BattleMgr>.Instance.GetGameState() != MelsaNo.EGameState.EGameState_end)
            {
                CxSingleton<BattleMgr>.Instance.SetGameState(MelsaNo.EGameState.EGameState_playing);
            }
        }

        public void BtnClickSoundCheck()
        {
            // Passes the opposite of the current mute flag, then reads bNoSound back, so the icon
            // shows whatever state StaticSoundMgr actually ended in.
            SingletonMono<StaticSoundMgr>.Instance.ReSetAllBackSound(!SingletonMono<StaticSoundMgr>.Instance.bNoSound);
            RefreshButton(SingletonMono<StaticSoundMgr>.Instance.bNoSound);
        }

        /// <summary>
        /// true means muted and shows the off icon. The button's normalSprite is set too, so the
        /// icon is not replaced when the button returns to its normal state.
        /// </summary>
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
    }
}
