using UnityEngine;
using Xunit;
using EvvaRo;
using JalreTia;
using MelsaNo;

namespace Game.Tests
{
    public class GuideTests
    {
        static PlayerGuide Guide { get { return SingletonMono<PlayerGuide>.Instance; } }

        /// <summary>The window table and the guide data, as the start scene leaves them.</summary>
        static void GuideReady(bool keepSave)
        {
            GameRun.Restart(keepSave);
            SingletonMono<StaticWorldObject>.Instance.Init();
            CxSingleton<PlayerLevelInfo>.Instance.InitLevelInfo();
            Guide.OnHeroLogin();
            GameRun.Wait(0.1f);
        }

        static string Shown()
        {
            UIGuide ui = GameRun.Find<UIGuide>();
            return ui == null || !ui.objMain.activeInHierarchy ? null : ui.labelGuidText.text;
        }

        static void ClickGuideButton()
        {
            GameRun.Find<UIGuide>().buttonShow.gameObject.SendMessage("OnClick");
            GameRun.Wait(0.1f);
        }



        static bool Selected(int iIndex)
        {
            return GameObject.FindGameObjectWithTag("MainPage").GetComponent<MainPageControl>().GetCellControlByIndex(iIndex).GetComponent<CellControl>().IfCellSelected();
        }

        /// <summary>J13: level 0's four steps open one after another on the board, each finished only by its own action, and are saved.</summary>
        [Fact]
        public void LevelZeroChainRunsThroughTheBoardAndIsSaved()
        {
            GuideReady(false);
            Engine.onSceneLoaded = Example.Scenes.Load;
            GameRun.ClickLevel(0);
            GameObject.FindGameObjectWithTag("ObjStartBattle").SendMessage("OnClick");
            Assert.True(GameRun.WaitFor(() => Shown() != null));
            Assert.Equal(GuideData_TriigerState.GDTS_Opening, Guide.GetStepState("1and1"));
            Assert.Equal(EGameState.EGameState_guiding, CxSingleton<BattleMgr>.Instance.GetGameState());
            Assert.Contains("红色的1", Shown());

            // Cell 5 is a red 1 too, but not the guided one: the board ignores it.
            GameRun.TapSlot(0);
            GameRun.TapSlot(5);
            ClickGuideButton();
            Assert.False(Selected(5));
            Assert.Equal(GuideData_TriigerState.GDTS_Opening, Guide.GetStepState("1and1"));
            GameRun.TapSlot(10);
            GameRun.Wait(0.2f);
            Assert.Equal(GuideData_TriigerState.GDTS_Close, Guide.GetStepState("1and1"));
            Assert.Equal(GuideData_TriigerState.GDTS_Opening, Guide.GetStepState("2and2"));
            Assert.Contains("绿色的2", Shown());

            GameRun.TapSlot(7);
            GameRun.TapSlot(9);
            GameRun.Wait(0.2f);
            Assert.Equal(GuideData_TriigerState.GDTS_Opening, Guide.GetStepState("3and3"));
            Assert.Contains("蓝色星星", Shown());

            GameRun.TapSlot(6);
            GameRun.TapSlot(8);
            GameRun.Wait(0.2f);
            Assert.Equal(GuideData_TriigerState.GDTS_Opening, Guide.GetStepState("targetscore"));
            Assert.Contains("目标分数", Shown());
            GameRun.TapSlot(1);
            Assert.False(Selected(1));
            ClickGuideButton();
            Assert.Equal(GuideData_TriigerState.GDTS_Close, Guide.GetStepState("targetscore"));
            Assert.Null(Shown());
            Assert.Equal(EGameState.EGameState_playing, CxSingleton<BattleMgr>.Instance.GetGameState());
            Assert.Empty(GameRun.Errors());

            GuideReady(true);
            foreach (string step in new[] { "1and1", "2and2", "3and3", "targetscore" })
                Assert.Equal(GuideData_TriigerState.GDTS_Close, Guide.GetStepState(step));
        }

        /// <summary>States: a step waits until its own condition holds, opens (Opening), is marked done when shown (Done),
        /// finishes (Close, saved, never offered events again); a step closed unfinished waits again and an open one is not saved.</summary>
        [Fact]
        public void StepStatesAndSavedProgress()
        {
            GuideReady(false);
            GameRun.ClickLevel(0);
            Assert.Equal(GuideData_TriigerState.GDTS_Open, Guide.GetStepState("usepropAKQ"));
            Assert.Null(Guide.CurrentStep);
            CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.LevelPrepare);
            GameRun.PassUpTo(6);

            // A step closed while still queued waits again and leaves no current step behind.
            Guide.OnClickFuncBtn(GuidBtnType.BtnWantToFight, 6);
            Guide.CloseStep(Guide.CurrentStep);
            Assert.Equal(GuideData_TriigerState.GDTS_Open, Guide.GetStepState("usepropAKQ"));
            Assert.Null(Guide.CurrentStep);

            int iHave = CxSingleton<PlayerInfo>.Instance.GetPropNoByType(EGamePropType.Prop_addtime);
            GameRun.ClickLevel(6);
            Assert.Equal(iHave + 1, CxSingleton<PlayerInfo>.Instance.GetPropNoByType(EGamePropType.Prop_addtime));
            Assert.Equal(GuideData_TriigerState.GDTS_Done, Guide.GetStepState("usepropAKQ"));
            Assert.Contains("安可曲", Shown());
            Guide.OnClickFuncBtn(GuidBtnType.BtnRankTotal);
            Assert.Equal(GuideData_TriigerState.GDTS_Done, Guide.GetStepState("usepropAKQ"));

            // The prop cell the guide copied above its mask.
            UIGamePropItemCtrl copy = GameRun.Find<UIGuide>().GetComponentInChildren<UIGamePropItemCtrl>();
            copy.BtnClkUseProp();
            GameRun.Wait(0.1f);
            Assert.Equal(GuideData_TriigerState.GDTS_Close, Guide.GetStepState("usepropAKQ"));
            Assert.Equal(GuideData_TriigerState.GDTS_Opening, Guide.GetStepState("usepropAKQ2"));
            Assert.Contains("开始演出", Shown());
            Assert.True(CxSingleton<BattleMgr>.Instance.IfUsedPropByType(EGamePropType.Prop_addtime));

            Guide.CloseStep(Guide.CurrentStep);
            Assert.Equal(GuideData_TriigerState.GDTS_Open, Guide.GetStepState("usepropAKQ2"));
            Assert.Null(Guide.CurrentStep);
            Assert.Null(Shown());

            // The closed step's copy stays in the guide; the next prop step's copy still gets its item.
            CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.LevelPrepare);
            GameRun.PassUpTo(13);
            GameRun.ClickLevel(13);
            Assert.Contains("闹场粉", Shown());
            Assert.Equal(EGamePropType.Prop_badman, GameRun.Find<UIGuide>().GetComponentInChildren<UIGamePropItemCtrl>().GetGoodBaseInfo().type);

            GuideReady(true);
            Assert.Equal(GuideData_TriigerState.GDTS_Close, Guide.GetStepState("usepropAKQ"));
            Assert.Equal(GuideData_TriigerState.GDTS_Open, Guide.GetStepState("usepropAKQ2"));
            GameRun.ClickLevel(6);
            Assert.Null(Guide.CurrentStep);
            Assert.Empty(GameRun.Errors());
        }
    }
}
