using System.Linq;
using UnityEngine;
using Xunit;
using EvvaRo;
using JalreTia;
using MelsaNo;
using Example;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Game.Tests
{
    public class MapTests
    {
        static void StartOnTheMap(string server)
        {
            GameRun.StartOnTheMap(server);
            GameRun.Wait(1.5f);
        }

        static bool Open<T>() where T : Object { return GameRun.Find<T>() != null; }

        /// <summary>J3: the map opens with the title; its start closes it, opens the top bar, catches stamina up and opens the check-in the server allows; the background ends the analytics session and the return starts it.</summary>
        [Fact]
        public void TitleStartEntersTheMapAndOpensTheCheckIn()
        {
            using (GameRun.Server server = new GameRun.Server())
            {
                StartOnTheMap(server.url);
                Assert.Equal("levelshow", Application.loadedLevelName);
                Assert.True(Open<UIGameTitleCtrl>() && Open<LevelShowControl>() && Open<UIControl.UIPopFrame2>());
                Assert.False(Open<UITopFrame>());
                Assert.True(GameRun.WaitFor(() => SingletonMono<BCNet.BCGameHttp>.Instance.bCanCheckIn && SingletonMono<BCNet.BCGameHttp>.Instance.bNewDeal));
                GameRun.Do("click GameTitle(Clone)/BtnStart", "wait 0.5");
                Assert.False(Open<UIGameTitleCtrl>());
                Assert.True(Open<UITopFrame>() && Open<UICheckIn>());
                Assert.True(CxSingleton<PlayerInfo>.Instance.bDoneShowGameTitle);

                Assert.Equal(new[] { "TalkingDataGA.OnEnd", "TalkingDataGA.OnStart YOUR_TALKINGDATA_APP_ID AiYouXi" },
                    GameRun.Logged("focus off", "focus on").Where(s => s.StartsWith("TalkingDataGA.On")));
                Assert.Empty(GameRun.Errors());
            }
        }

        /// <summary>J3: start pressed while a request is on its way (the app just back from the background): the map opens, stamina is caught up and the title is marked shown.</summary>
        [Fact]
        public void TitleStartWhileARequestIsOnItsWay()
        {
            using (GameRun.Server server = new GameRun.Server())
            {
                StartOnTheMap(server.url);
                Assert.True(GameRun.WaitFor(() => SingletonMono<BCNet.BCGameHttp>.Instance.bCanCheckIn && SingletonMono<BCNet.BCGameHttp>.Instance.bNewDeal));
                Engine.SetFocus(false);
                Engine.SetFocus(true);
                GameRun.Do("click GameTitle(Clone)/BtnStart", "wait 0.5");
                Assert.True(Open<UITopFrame>() && !Open<UIGameTitleCtrl>());
                Assert.True(CxSingleton<PlayerInfo>.Instance.bDoneShowGameTitle);
                Assert.Empty(GameRun.Errors());
            }
        }

        /// <summary>J4: saved stars and locks on the level cells, the current level marked, the top bar's values, the menu's science button.</summary>
        [Fact]
        public void MapShowsSavedStarsLocksAndTheTopBar()
        {
            GameRun.Restart();
            CxSingleton<PlayerLevelInfo>.Instance.InitLevelInfo();
            LevelInfocell first = CxSingleton<PlayerLevelInfo>.Instance.GetLevelInfoByIndex(0);
            first.levelstar = ELevelEvaluate.EEvaluate_star_2;
            CxSingleton<PlayerLevelInfo>.Instance.SaveLvPassInfo(first);
            CxSingleton<PlayerInfo>.Instance.AddPlayerGoldNumber(350);
            ObscuredPrefs.SetInt("havedoneshowcg", 1);
            Scenes.Start("http://127.0.0.1:9/");
            GameRun.Wait(1.5f);
            GameRun.Do("click GameTitle(Clone)/BtnStart", "wait 0.5");

            const string cell = "LevelShow(Clone)/Map/Chapter1/Level_";
            Assert.Equal("Scene_clearance", Player.Find(cell + "1/LevelCell(Clone)/Background").GetComponent<UISprite>().spriteName);
            Assert.Equal("UI_Icon_StarOn", Player.Find(cell + "1/LevelCell(Clone)/Star2").GetComponent<UISprite>().spriteName);
            Assert.Equal("UI_Icon_StarOff", Player.Find(cell + "1/LevelCell(Clone)/Star3").GetComponent<UISprite>().spriteName);
            Assert.Equal("2", Player.Find(cell + "2/LevelCell(Clone)/LabelBig").GetComponent<UILabel>().text);
            Assert.NotNull(Player.Find(cell + "2/LevelCell(Clone)/Selecting"));
            Assert.Equal("Scene_Lock", Player.Find(cell + "3/LevelCell(Clone)/Background").GetComponent<UISprite>().spriteName);
            Assert.False(Player.Find(cell + "3/LevelCell(Clone)").GetComponent<BoxCollider>().enabled);
            Assert.Equal("350", Player.Find("LevelShow_top(Clone)/LabelGold").GetComponent<UILabel>().text);

            GameRun.Do("click LevelShow_bottom(Clone)/Father/BtnMenu", "wait 0.5", "click LevelShow_bottom(Clone)/Father/Items/BtnSetting", "wait 0.5");
            Assert.True(Open<UIGameSetting>());
            Assert.Empty(GameRun.Errors());
        }

        /// <summary>J4: a region's unlock plays once, when its level opens; the map loaded again does not play it again.</summary>
        [Fact]
        public void RegionUnlockPlaysOnce()
        {
            GameRun.Restart();
            CxSingleton<PlayerLevelInfo>.Instance.InitLevelInfo();
            GameRun.PassUpTo(20);
            ObscuredPrefs.SetInt("havedoneshowcg", 1);
            Scenes.Start("http://127.0.0.1:9/");
            GameRun.Wait(1.5f);
            Assert.True(CxSingleton<WindowManager>.Instance.IsWindowOpend(WindowType.UIEarthOpenMask));
            GameRun.Wait(4f);
            Assert.False(CxSingleton<WindowManager>.Instance.IsWindowOpend(WindowType.UIEarthOpenMask));
            CxSingleton<GameSceneMgr>.Instance.LoadScreen(ESceneType.ESceneType_Level);
            GameRun.Wait(0.5f);
            Assert.False(CxSingleton<WindowManager>.Instance.IsWindowOpend(WindowType.UIEarthOpenMask));
            Assert.Empty(GameRun.Errors());
        }
    }
}
