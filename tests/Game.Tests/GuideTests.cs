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

        /// <summary>Both cells tapped, as MainPageControl.OnCellClick reports them.</summary>
        static void TapPair(int iFirst, int iSecond)
        {
            Guide.OnBattleCellClick(iFirst, true);
            Guide.OnBattleCellClick(iSecond, true);
            GameRun.Wait(0.1f);
        }

        /// <summary>J13: level 0's four steps open one after another, each finished only by its own action, and stay finished after a restart.</summary>
        [Fact]
        public void LevelZeroChainRunsOnceAndIsSaved()
        {
            GuideReady(false);
            GameObject board = new GameObject("MainPage");
            board.tag = "MainPage";
            board.AddComponent<MainPageControl>();
            // What MainPageControl.CreateCells does: the level's layout, then the start event.
            CxSingleton<BattleMgr>.Instance.iCurChaLevel = 0;
            SingletonMono<StaticLevelBirthInfo>.Instance.GetLevelBirthInfoByIndex(0);
            Guide.OnBattleStart(0);
            GameRun.Wait(0.1f);
            Assert.Equal(GuideData_TriigerState.GDTS_Opening, Guide.GetStepState("1and1"));
            Assert.Equal(EGameState.EGameState_guiding, CxSingleton<BattleMgr>.Instance.GetGameState());
            Assert.Contains("红色的1", Shown());
            Assert.Equal(0, Guide.iIndex_1);
            Assert.Equal(10, Guide.iIndex_2);

            TapPair(0, 5);
            Guide.OnBattleCellClick(0, false);
            Guide.OnClickButton();
            GameRun.Wait(0.1f);
            Assert.Equal(GuideData_TriigerState.GDTS_Opening, Guide.GetStepState("1and1"));

            TapPair(0, 10);
            Assert.Equal(GuideData_TriigerState.GDTS_Close, Guide.GetStepState("1and1"));
            Assert.Equal(GuideData_TriigerState.GDTS_Opening, Guide.GetStepState("2and2"));
            Assert.Contains("绿色的2", Shown());

            TapPair(7, 9);
            Assert.Equal(GuideData_TriigerState.GDTS_Opening, Guide.GetStepState("3and3"));
            Assert.Contains("蓝色星星", Shown());

            TapPair(6, 8);
            Assert.Equal(GuideData_TriigerState.GDTS_Opening, Guide.GetStepState("targetscore"));
            Assert.Contains("目标分数", Shown());
            TapPair(6, 8);
            Assert.Equal(GuideData_TriigerState.GDTS_Opening, Guide.GetStepState("targetscore"));
            ClickGuideButton();
            Assert.Equal(GuideData_TriigerState.GDTS_Close, Guide.GetStepState("targetscore"));
            Assert.Null(Shown());
            Assert.Null(Guide.CurrentStep);
            Assert.Equal(EGameState.EGameState_playing, CxSingleton<BattleMgr>.Instance.GetGameState());

            GuideReady(true);
            foreach (string step in new[] { "1and1", "2and2", "3and3", "targetscore" })
                Assert.Equal(GuideData_TriigerState.GDTS_Close, Guide.GetStepState(step));
            Guide.OnBattleStart(0);
            GameRun.Wait(0.1f);
            Assert.Null(Guide.CurrentStep);
            Assert.Null(Shown());
            Assert.Empty(GameRun.Errors());
        }

        static void ClickLevel(int iLevel)
        {
            GameObject cell = NGUITools.AddChild(new GameObject("Chapter"), (GameObject)Resources.Load("Prefab/UI/LevelCell"));
            cell.GetComponent<LevelCellControl>().RefreshInfo(CxSingleton<PlayerLevelInfo>.Instance.GetLevelInfoByIndex(iLevel));
            cell.SendMessage("OnClick");
            GameRun.Wait(0.3f);
        }

        /// <summary>States: a step waits until its own condition holds, opens (Opening), may be marked done and saved (Done),
        /// finishes (Close, saved, never offered events again); a step closed unfinished waits again and an open one is not saved.</summary>
        [Fact]
        public void StepStatesAndSavedProgress()
        {
            GuideReady(false);
            ClickLevel(0);
            Assert.Equal(GuideData_TriigerState.GDTS_Open, Guide.GetStepState("usepropAKQ"));
            Assert.Null(Guide.CurrentStep);
            CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.LevelPrepare);
            PlayerLevelInfo levels = CxSingleton<PlayerLevelInfo>.Instance;
            for (int i = 0; i < 6; i++)
            {
                LevelInfocell info = levels.GetLevelInfoByIndex(i);
                info.levelstar = ELevelEvaluate.EEvaluate_star_1;
                levels.SaveLvPassInfo(info);
            }

            int iHave = CxSingleton<PlayerInfo>.Instance.GetPropNoByType(EGamePropType.Prop_addtime);
            ClickLevel(6);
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

            GuideReady(true);
            Assert.Equal(GuideData_TriigerState.GDTS_Close, Guide.GetStepState("usepropAKQ"));
            Assert.Equal(GuideData_TriigerState.GDTS_Open, Guide.GetStepState("usepropAKQ2"));
            ClickLevel(6);
            Assert.Null(Guide.CurrentStep);
            Assert.Empty(GameRun.Errors());
        }
    }
}
