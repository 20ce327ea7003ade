using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using EvvaRo;
using JalreTia;
using MelsaNo;

namespace Game.Tests
{
    public class ScratchGuideJ13
    {
        readonly ITestOutputHelper o;
        public ScratchGuideJ13(ITestOutputHelper o) { this.o = o; }
        static PlayerGuide G { get { return SingletonMono<PlayerGuide>.Instance; } }
        void Ready()
        {
            GameRun.Restart();
            SingletonMono<StaticWorldObject>.Instance.Init();
            CxSingleton<PlayerLevelInfo>.Instance.InitLevelInfo();
            CxSingleton<PlayerInfo>.Instance.GetPropLockInfoByType(EGamePropType.Prop_addtime);
            CxSingleton<PlayerInfo>.Instance.GetPropLockInfoByType(EGamePropType.Prop_perfectend);
            CxSingleton<PlayerInfo>.Instance.GetPropLockInfoByType(EGamePropType.Prop_warmplace);
            CxSingleton<PlayerInfo>.Instance.GetPropLockInfoByType(EGamePropType.Prop_badman);
            G.OnHeroLogin();
            GameRun.Wait(0.1f);
        }
        void Pass(int n)
        {
            var levels = CxSingleton<PlayerLevelInfo>.Instance;
            for (int i = 0; i < n; i++) { var info = levels.GetLevelInfoByIndex(i); info.levelstar = ELevelEvaluate.EEvaluate_star_1; levels.SaveLvPassInfo(info); }
        }
        void Show(string what)
        {
            UIGuide ui = GameRun.Find<UIGuide>();
            string s = ui == null || !ui.objMain.activeInHierarchy ? "(none)" : ui.labelGuidText.text + " | " + string.Join(",", ui.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
            o.WriteLine(what + ": cur=" + (G.CurrentStep == null ? "-" : G.CurrentStep.name + "/" + G.CurrentStep.state) + " :: " + s);
        }
        static void ClickLevel(int iLevel)
        {
            GameObject cell = NGUITools.AddChild(new GameObject("Chapter"), (GameObject)Resources.Load("Prefab/UI/LevelCell"));
            cell.GetComponent<LevelCellControl>().RefreshInfo(CxSingleton<PlayerLevelInfo>.Instance.GetLevelInfoByIndex(iLevel));
            cell.SendMessage("OnClick");
            GameRun.Wait(0.3f);
        }
        void Board(int level)
        {
            GameObject board = new GameObject("MainPage"); board.tag = "MainPage";
            MainPageControl mp = board.AddComponent<MainPageControl>();
            GameObject prf = new GameObject("Cell"); prf.SetActive(false);
            GameObject col = new GameObject("Color"); col.transform.parent = prf.transform; col.AddComponent<SpriteRenderer>();
            CellControl cc = prf.AddComponent<CellControl>(); cc.objCellColor = col;
            mp.objCellPrf = prf;
            mp.arrayPoss = Enumerable.Range(0, 16).Select(i => { var t = new GameObject("P" + i).transform; t.parent = board.transform; return t; }).ToArray();
            CxSingleton<BattleMgr>.Instance.iCurChaLevel = level;
            Window w = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.BattleFightShow);
            w.style = WindowActionStyle.None; w.Open();
            mp.StartCoroutine("CreateCells");
            GameRun.Wait(1.5f);
        }
        void Pair(int a, int b) { G.OnBattleCellClick(a, true); G.OnBattleCellClick(b, true); GameRun.Wait(0.1f); }
        void Btn() { GameRun.Find<UIGuide>().buttonShow.gameObject.SendMessage("OnClick"); GameRun.Wait(0.1f); }
        void ClickTag(string tag) { GameObject.FindGameObjectWithTag(tag).SendMessage("OnClick"); GameRun.Wait(0.1f); }

        [Fact] public void Level1() { Ready(); Board(1); Show("start"); Pair(0, 6); Show("g"); Pair(1, 7); Show("r"); Pair(2, 4); Show("b"); Btn(); Show("all"); o.WriteLine(string.Join("\n", GameRun.Errors())); }
        [Fact] public void Level12() { Ready(); Board(12); Show("start"); Btn(); Show("after"); o.WriteLine(string.Join("\n", GameRun.Errors())); }
        [Fact] public void Level19() { Ready(); Board(19); Show("start"); Pair(0, 6); Show("1"); Pair(3, 5); Show("2"); o.WriteLine(string.Join("\n", GameRun.Errors())); }
        [Fact] public void Level24() { Ready(); Board(24); Show("start"); Btn(); Show("after"); o.WriteLine(string.Join("\n", GameRun.Errors())); }
        [Fact] public void Props()
        {
            Ready();
            foreach (var (lv, p, n) in new[] { (6, EGamePropType.Prop_addtime, "usepropAKQ"), (7, EGamePropType.Prop_perfectend, "usepropWMLM"), (11, EGamePropType.Prop_warmplace, "usepropNCGS"), (13, EGamePropType.Prop_badman, "usepropNCF") })
            {
                Pass(lv); GameRun.Wait(0.1f);
                ClickLevel(lv); Show(n);
                GameRun.Find<UIGuide>().GetComponentInChildren<UIGamePropItemCtrl>().BtnClkUseProp(); GameRun.Wait(0.1f); Show(n + " used");
                o.WriteLine("used " + CxSingleton<BattleMgr>.Instance.IfUsedPropByType(p));
                G.OnClickFuncBtn(GuidBtnType.BtnStartPlay); GameRun.Wait(0.1f); Show(n + "2 start");
                CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.LevelPrepare); GameRun.Wait(0.1f);
            }
            o.WriteLine(string.Join("\n", GameRun.Errors()));
        }
        [Fact] public void RankAndScience()
        {
            Ready(); Pass(4); GameRun.Wait(0.1f);
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("setname", 1);
            Window w = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.LevelShow_bottom); w.style = WindowActionStyle.None; w.Open();
            GameRun.Wait(0.1f);
            G.OnUIViewLoadEnd(WindowType.LevelShow_bottom); GameRun.Wait(0.1f); Show("bottom1");
            ClickTag("ObjRankTotal"); Show("ranktotal clicked");
            Window r = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.Ranklist, 2); r.style = WindowActionStyle.None; r.Open();
            GameRun.Wait(0.7f); Show("ranklist");
            CxSingleton<PlayerInfo>.Instance.iBattleLeftTime = 5;
            ClickTag("ObjRankOpenPrepare"); GameRun.Wait(0.5f); Show("openprepare clicked");
            G.OnUIViewLoadEnd(WindowType.LevelPrepare); GameRun.Wait(0.1f); Show("prepare");
            G.OnClickFuncBtn(GuidBtnType.BtnStartPlay); GameRun.Wait(0.1f); Show("rankplay start");
            G.OnUIViewLoadEnd(WindowType.Ranklist); GameRun.Wait(0.1f); Show("ranklist again");
            ClickTag("ObjRankLocalAward"); GameRun.Wait(0.7f); Show("award clicked");
            Btn(); Show("award2 btn");
            CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.RankAwardLocalGroup);
            CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.Ranklist);
            GameRun.Wait(0.2f);
            G.OnUIViewLoadEnd(WindowType.LevelShow_bottom); GameRun.Wait(0.1f); Show("bottom2");
            ClickTag("ObjBtnScienceex1"); GameRun.Wait(0.5f); Show("menu clicked");
            ClickTag("ObjBtnScience"); GameRun.Wait(1f); Show("science clicked");
            CxSingleton<PlayerInfo>.Instance.AddPlayerGoldNumber(100000);
            var up = GameRun.Find<UIGuide>().GetComponentsInChildren<UIButton>().Where(b => b.name != "BtnOk").ToArray();
            o.WriteLine("guide buttons: " + string.Join(",", up.Select(b => b.name)));
            if (up.Length > 0) { up[0].gameObject.SendMessage("OnClick"); GameRun.Wait(0.2f); }
            Show("upgrade clicked");
            o.WriteLine(string.Join("\n", GameRun.Errors()));
        }
    }
}
