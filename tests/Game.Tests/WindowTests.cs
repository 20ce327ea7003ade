/*
 * Checks that every window type in the world object's prefab table opens through WindowManager,
 * has a prefab file under Resources.strRoot, and carries its expected MonoBehaviour class on the
 * root object. The dictionary gives the expected class name for each type. The test restarts the
 * game, builds the scene state the windows read, and then opens, shows and closes each window in
 * turn. Failures are gathered into one list, so a single run reports every faulty window.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using EvvaRo;
using MelsaNo;

namespace Game.Tests
{
    public class WindowTests
    {
        /// <summary>
        /// A null value skips the class check for that type; two types may share one class, as
        /// UILibao does.
        /// </summary>
        static readonly Dictionary<WindowType, string> classes = new Dictionary<WindowType, string>
        {
            { WindowType.GameTitle, "UIGameTitleCtrl" }, { WindowType.LevelPrepare, "UILevelPrepare" },
            { WindowType.LevelShow, "LevelShowControl" }, { WindowType.BattleSettle, "UIBattleSettle" },
            { WindowType.BattleFightShow, "UIBattleCtrl" }, { WindowType.BattleShowTime, "UIShowTime" },
            { WindowType.LevelShow_top, "UITopFrame" }, { WindowType.LevelShow_bottom, "UIPopFrame2" },
            { WindowType.ScienceShow, "UIScience" }, { WindowType.BattleTimeUp, "UITimeUp" },
            { WindowType.Main_GameSetting, "UIGameSetting" }, { WindowType.BattleSettle_failed, "UIBattleSettleFailed" },
            { WindowType.BuyProp, "UIBuyProp" }, { WindowType.BuyPropResult, "UIBuyPropResult" },
            { WindowType.MallGotGold, "UICoin" }, { WindowType.MallGotDiamonld, "UIDiamonld" },
            { WindowType.Main_GamePause, "UIGamePause" }, { WindowType.BuyPropLife, "UIBuyLife" },
            { WindowType.Ranklist, "RankTotalCtrl" }, { WindowType.RankPlayerInfo, "RankPlayerInfo" },
            { WindowType.RankAwardLocalGroup, "UIRankAwardLocalGroup" }, { WindowType.RankAwardGlobleGroup, "UIRankAwardGlobleGroup" },
            { WindowType.SetName, "UIRankName" }, { WindowType.CheckIn, "UICheckIn" }, { WindowType.UIGudeMain, "UIGuide" },
            { WindowType.UIPassLevelAward, "UIPassLevelReward" }, { WindowType.UIToast, "Toast" },
            { WindowType.UIEarthOpenMask, null }, { WindowType.UIRankAward, "UIRankGetReward" },
            { WindowType.UIRankShare, "sharetoother" }, { WindowType.UILibao, "UILibao" },
            { WindowType.UIRankDown, "UIRankDown" }, { WindowType.UIRankAwardDay, "UIRankGetRewardDay" },
            { WindowType.UIRankRule, "UIRankRule" }, { WindowType.UILibaoNew, "UILibao" }, { WindowType.UIAboutGame, "UIAboutGame" },
        };

        /// <summary>Every window of the table opens through WindowManager from its prefab, its class on the root.</summary>
        [Fact]
        public void EveryWindowOfTheTableOpensWithItsClass()
        {
            GameRun.Restart();
            SingletonMono<StaticWorldObject>.Instance.Init();
            // What the map scene has before its windows open: the camera's audio, the level info, the stamina clock.
            GameObject cam = new GameObject("Main Camera", typeof(Camera), typeof(AudioSource));
            cam.tag = "MainCamera";
            CxSingleton<JalreTia.PlayerLevelInfo>.Instance.InitLevelInfo();
            CxSingleton<JalreTia.BattleMgr>.Instance.iCurChaLevel = 0;
            CxSingleton<JalreTia.PlayerInfo>.Instance.CalulateHealthByLoginIn();
            GameRun.Wait(0.1f);
            List<string> wrong = new List<string>();
            UIPrefebType[] table = SingletonMono<StaticWorldObject>.Instance.items;
            // Comparing the sorted sequences fails if either side has a type the other lacks, or
            // if the table lists a type twice.
            Assert.Equal(classes.Keys.OrderBy(k => k), table.Select(i => i.type).OrderBy(k => k));
            foreach (UIPrefebType item in table)
            {
                Window w = CxSingleton<WindowManager>.Instance.OpenNewWindow(item.type);
                // Window keeps its object in a private field, so reflection reads it; a null
                // window yields null, which the next check records as a missing prefab.
                GameObject go = w == null ? null : (GameObject)typeof(Window).GetField("_gameObject", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(w);
                // The continue skips Open and Close, since there is nothing to show or close.
                if (go == null || !System.IO.File.Exists(System.IO.Path.Combine(Resources.strRoot, item.path + ".prefab"))) { wrong.Add(item.type + ": no prefab"); continue; }
                // Only components on the root are searched, matched by simple type name without
                // namespace.
                if (classes[item.type] != null && !go.GetComponents<MonoBehaviour>().Any(c => c.GetType().Name == classes[item.type]))
                    wrong.Add(item.type + ": no " + classes[item.type]);
                w.Open();
                GameRun.Wait(0.1f);
                // Closing each window before the next opens keeps them from stacking.
                CxSingleton<WindowManager>.Instance.CloseWindow(item.type);
            }
            GameRun.Wait(0.1f);
            Assert.Empty(wrong);
            Assert.Empty(GameRun.Errors());
        }
    }
}
