/*
 * Drives the battle through the game's own UI and singletons. Fight restarts play, marks the
 * earlier levels passed, loads the map and starts a level through LevelPrepare. The tests then tap
 * board slots and read back scores, cell looks, the clock and the open windows. The static helpers
 * look up the manager, board and battle UI again on every use, so they still work after a scene
 * load. Because all tests share global singleton state, each one begins with Fight or
 * GameRun.Restart. The asserts depend on the fixed opening boards of levels 1, 2, 3 and 20.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using EvvaRo;
using JalreTia;
using MelsaNo;
using Example;

namespace Game.Tests
{
    public class BattleTests
    {
        /// <summary>
        /// Resolved on each access rather than cached, so it always returns the current singleton
        /// instance.
        /// </summary>
        static BattleMgr Mgr { get { return CxSingleton<BattleMgr>.Instance; } }
        /// <summary>
        /// Found by tag on every call, so it only resolves while the fight scene with its tagged
        /// main page is loaded.
        /// </summary>
        static MainPageControl Board { get { return GameObject.FindGameObjectWithTag("MainPage").GetComponent<MainPageControl>(); } }
        static UIBattleCtrl Battle { get { return GameObject.FindGameObjectWithTag("UIBattleCtrl").GetComponent<UIBattleCtrl>(); } }

        static CellControl Cell(int i)
        {
            GameObject go = Board.GetCellControlByIndex(i);
            // A slot whose cell was merged away has no object until the cell is born again, so
            // callers must expect null here.
            return go == null ? null : go.GetComponent<CellControl>();
        }

        static string Look(int i)
        {
            // Drops the enum prefixes: ECell_Number_star minus its first 13 characters gives
            // "star", and the colour name is cut the same way after 12 characters, so a cell reads
            // like "Red one".
            return Cell(i).GetCellColor().ToString().Substring(12) + " " + Cell(i).GetCellNumber().ToString().Substring(13);
        }


        static void Click(string path)
        {
            // Asserting first turns a missing UI path into a clear test failure instead of a click
            // that silently does nothing.
            Assert.NotNull(Player.Find(path));
            GameRun.Do("click " + path);
        }

        static bool Open(WindowType type) { return CxSingleton<WindowManager>.Instance.IsWindowOpend(type); }

        /// <summary>
        /// A fresh player past the title (no guide running) with levels below iLevel passed: the map,
        /// the level's cell, LevelPrepare with the props taken, start; the example builds the fight
        /// scene. Returns when play has begun and the 16 cells are born.
        /// </summary>
        static void Fight(int iLevel, bool keepSave = false, params EGamePropType[] props)
        {
            // keepSave carries progress over, which lets a later Fight start on a save that an
            // earlier fight changed.
            GameRun.Restart(keepSave);
            SingletonMono<StaticWorldObject>.Instance.Init();
            // Skipping the title means the map opens directly, without the title screen's start
            // button.
            CxSingleton<PlayerInfo>.Instance.bDoneShowGameTitle = true;
            CxSingleton<PlayerInfo>.Instance.GetPlayerHealth();
            CxSingleton<PlayerLevelInfo>.Instance.InitLevelInfo();
            GameRun.PassUpTo(iLevel);
            // Scene setup for the map goes through Scenes.Load once the level scene has loaded.
            Engine.onSceneLoaded = Scenes.Load;
            Application.LoadLevel("levelshow");
            GameRun.Wait(0.3f);
            OpenPrepareAndStart(iLevel, props);
        }

        static void OpenPrepareAndStart(int iLevel, params EGamePropType[] props)
        {
            // Twenty levels per chapter: iLevel 19 maps to Chapter1/Level_20, and iLevel 20 maps
            // to Chapter2/Level_21.
            Click("LevelShow(Clone)/Map/Chapter" + (iLevel / 20 + 1) + "/Level_" + (iLevel + 1) + "/LevelCell(Clone)");
            // Props are taken between opening LevelPrepare and pressing start, so the started
            // battle uses them.
            foreach (EGamePropType p in props) Mgr.UseGameProp(p, true);
            Click("LevelPrepare(Clone)/Father/BtnStart");
            Assert.True(GameRun.WaitFor(() => Mgr.GetGameState() == EGameState.EGameState_playing));
            // The extra second lets the board finish spawning all 16 cells before any slot is
            // tapped.
            GameRun.Wait(1f);
        }

        /// <summary>Taps a pair that merges (same colour and number, or a rainbow); false when there is none.</summary>
        static bool TapPair()
        {
            // Each unordered pair of slots is tried once, with b always after a.
            for (int a = 0; a < 16; a++)
                for (int b = a + 1; b < 16; b++)
                {
                    CellControl x = Cell(a), y = Cell(b);
                    // Empty slots and cells that are not Normal are skipped, so a cell that is
                    // being born or removed is never tapped.
                    if (x == null || y == null || x.GetCellState() != ECellState.ECell_Normal || y.GetCellState() != ECellState.ECell_Normal) continue;
                    // Only the first cell of the pair is checked for the rainbow attribute; any
                    // partner in the Normal state is accepted with it.
                    if (x.GetCellAttribute() == ECellAttribute.ECell_Attr_Rainbow || (x.GetCellColor() == y.GetCellColor() && x.GetCellNumber() == y.GetCellNumber()))
                    {
                        GameRun.TapSlot(a);
                        GameRun.TapSlot(b);
                        return true;
                    }
                }
            return false;
        }

        /// <summary>Runs the clock out, tapping pairs or not, and waits for the result window.</summary>
        static void PlayToTheEnd(bool bTapPairs)
        {
            while (Mgr.GetGameState() == EGameState.EGameState_playing)
                if (!bTapPairs || !TapPair()) GameRun.Wait(0.1f);
            // The time-up window must already be open when the state leaves playing; the settle
            // windows come after it.
            Assert.True(Open(WindowType.BattleTimeUp));
            Assert.True(GameRun.WaitFor(() => Open(WindowType.BattleSettle) || Open(WindowType.BattleSettle_failed)));
            GameRun.Wait(0.1f);
        }

        /// <summary>J6: level 1's board: a tap selects and a second deselects; one+one, two+two and star+star
        /// merge for 50, 150 and 500 with a combo; a wrong pair shakes and breaks the combo; the blue stars'
        /// animal slows the clock; a merged cell is born again.</summary>
        [Fact]
        public void PairsMergeWithTheirScoresAndAWrongPairBreaksTheCombo()
        {
            Fight(0);
            Assert.Equal("Red one", Look(0));
            Assert.Equal("Red one", Look(5));
            // A fresh level starts with close to a full 60 s on its clock.
            Assert.True(float.Parse(Battle.lable_lefttime.text) > 58f);

            // Tapping the same slot twice toggles the selection off again without merging
            // anything.
            GameRun.TapSlot(0);
            Assert.True(Cell(0).IfCellSelected());
            GameRun.TapSlot(0);
            Assert.False(Cell(0).IfCellSelected());

            GameRun.TapSlot(0);
            GameRun.TapSlot(5);
            // The two red ones merge into slot 5 as a red two, while slot 0 is left empty until a
            // new cell is born there.
            Assert.Equal(50, Mgr.iNormalScore);
            Assert.Equal("Red two", Look(5));
            Assert.Null(Cell(0));
            GameRun.TapSlot(7);
            GameRun.TapSlot(9);
            // The second merge adds 150 (200 − 50) and produces a green star in slot 9.
            Assert.Equal(200, Mgr.iNormalScore);
            Assert.Equal("Green star", Look(9));
            GameRun.TapSlot(6);
            GameRun.TapSlot(8);
            // The star pair adds 500 (700 − 200) and clears both slots, since stars do not merge
            // into anything higher.
            Assert.Equal(700, Mgr.iNormalScore);
            Assert.Null(Cell(6));
            Assert.Null(Cell(8));
            // Three merges in a row give a combo count of 3, and the combo label shows it.
            Assert.Equal(3, (int)Battle.iCurrentLianji);
            Assert.Equal("3", Battle.lable_liji.text);

            GameRun.TapSlot(1);
            GameRun.TapSlot(2);
            // A mismatched pair leaves the score and both cells unchanged and deselects both; the
            // empty label shows the combo is broken.
            Assert.Equal(700, Mgr.iNormalScore);
            Assert.Equal("Green one", Look(1));
            Assert.Equal("Blue one", Look(2));
            Assert.False(Cell(1).IfCellSelected() || Cell(2).IfCellSelected());
            Assert.Equal("", Battle.lable_liji.text);

            Assert.True(Battle.animalCtl_blue.bEffect);
            float fLeft = float.Parse(Battle.lable_lefttime.text);
            GameRun.Wait(1f);
            // With the blue animal active the clock drops only 0.4 to 0.6 s per real second, so it
            // runs at about half speed.
            Assert.InRange(fLeft - float.Parse(Battle.lable_lefttime.text), 0.4f, 0.6f);
            GameRun.Wait(1f);
            // Two more seconds are enough for slot 0, emptied by the first merge, to hold a Normal
            // cell again.
            Assert.Equal(ECellState.ECell_Normal, Cell(0).GetCellState());
            Assert.Empty(GameRun.Errors());
        }

        /// <summary>J7: a passed level saves stars, best score and the next level, shows BattleSettle, and on the
        /// map UIPassLevelAward shows each award's tip while held, credits gold and stamina and opens the next level; a failed run shows
        /// BattleSettle_failed (science, retry) and brings a third of the gold in four piles, then the level again.</summary>
        [Fact]
        public void ResultIsSavedShownAndCreditedOnTheMap()
        {
            Fight(0);
            PlayerInfo player = CxSingleton<PlayerInfo>.Instance;
            // A fresh save starts with 25 health; the credited award is checked against this value
            // later.
            Assert.Equal(25, player.GetPlayerHealth());
            PlayToTheEnd(true);
            Assert.True(Open(WindowType.BattleSettle));
            Assert.True(Mgr.bPassLevel);
            Assert.True(Mgr.iTotalScore >= 1000);
            // The expected star rating comes from the level config for the final total, and both
            // the battle and the saved level info must match it.
            ELevelEvaluate stars = (ELevelEvaluate)Mgr.levelconfig.WhatStarGotByScore(Mgr.iTotalScore);
            Assert.Equal(stars, Mgr.levelstar);
            Assert.True(Mgr.bBrokenRecord);
            LevelInfocell saved = CxSingleton<PlayerLevelInfo>.Instance.GetLevelInfoByIndex(0);
            Assert.Equal(stars, saved.levelstar);
            Assert.Equal(Mgr.iTotalScore, saved.iMaxScore);
            // Passing level index 0 opens index 1 as the highest open level.
            Assert.Equal(1, CxSingleton<PlayerLevelInfo>.Instance.iMaxLvOpen);
            // The awards scale with the star enum's value: for example a value of 3 gives 300 gold
            // and 2 health.
            int iGold = 100 * (int)stars;
            int iHealth = (int)stars - 1;
            Assert.Equal(iGold, Mgr.iAwardGold);
            Assert.Equal(iHealth, Mgr.iAwardHealth);
            // The settle window shows the level number counted from 1.
            Assert.Equal("关卡 1", Player.Find("BattleSettle(Clone)/Father/LableLevel").GetComponent<UILabel>().text);

            Click("BattleSettle(Clone)/Father/BtnOK");
            GameRun.Wait(0.5f);
            Assert.Equal("levelshow", Application.loadedLevelName);
            List<PassLevelRewardItemInfo> awards = CxSingleton<BattleAwardMgr>.Instance.GetPassLevelAwards();
            Assert.Equal(iGold, awards.Sum(a => a.goldnumber));
            // The gold is split into four award items, and their piles sum to the total gold
            // awarded.
            Assert.Equal(4, awards.Count);
            Assert.Equal(awards.Count, GameRun.Find<UIPassLevelReward>().GetComponentsInChildren<UIPassLevelRewardItem>().Length);
            // Nothing is credited while the award window is showing; the gold arrives only after
            // BtnGet.
            Assert.Equal(0, player.GetPlayerGoldNumber());
            GameObject slot = GameRun.Find<UIPassLevelReward>().GetComponentsInChildren<UIPassLevelRewardItem>()[0].gameObject;
            // Pressing and holding an award item opens the tip window, and releasing it removes
            // the tip.
            slot.SendMessage("OnPress", true);
            Assert.Equal("金币奖励可以用于科技升级", GameRun.Find<UIRewardItem>().lableContext.text);
            slot.SendMessage("OnPress", false);
            GameRun.Wait(0.1f);
            Assert.Null(GameRun.Find<UIRewardItem>());
            Click("UIPassLevelAward(Clone)/BtnGet");
            Assert.True(GameRun.WaitFor(() => Open(WindowType.LevelPrepare)));
            GameRun.Wait(0.1f);
            Assert.False(Open(WindowType.UIPassLevelAward));
            Assert.False(Open(WindowType.UIEarthOpenMask));
            Assert.Equal(iGold, player.GetPlayerGoldNumber());
            // Health goes up by the awarded amount from the starting 25.
            Assert.Equal(25 + iHealth, player.GetPlayerHealth());
            // After collecting, LevelPrepare opens for the next level, counted from 1.
            Assert.Equal("关卡 2", Player.Find("LevelPrepare(Clone)/Father/Level").GetComponent<UILabel>().text);
            CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.LevelPrepare);

            // The level is replayed on the map that is already loaded, so the progress saved by
            // the first run is kept.
            OpenPrepareAndStart(0);
            PlayToTheEnd(false);
            Assert.True(Open(WindowType.BattleSettle_failed));
            Assert.False(Mgr.bPassLevel);
            // Without tapping, the run ends with 500, which is below the 1000 pass mark, and the
            // failed window opens.
            Assert.Equal(500, Mgr.iTotalScore);
            // A failed run still pays gold, 33 here, split into piles of 12, 9, 6 and 6.
            Assert.Equal(33, Mgr.iAwardGold);
            // A failed replay leaves the stored star rating unchanged.
            Assert.Equal(stars, CxSingleton<PlayerLevelInfo>.Instance.GetLevelInfoByIndex(0).levelstar);
            Assert.Equal(new[] { 12, 9, 6, 6 }, CxSingleton<BattleAwardMgr>.Instance.GetPassLevelAwards().Select(a => a.goldnumber));
            Click("BattleSettle_failed(Clone)/Father/BtnScience");
            Assert.True(Open(WindowType.ScienceShow));
            CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.ScienceShow);
            // Retry goes through the award window first; the same level's LevelPrepare opens only
            // after BtnGet.
            Click("BattleSettle_failed(Clone)/Father/BtnRetry");
            GameRun.Wait(0.5f);
            Click("UIPassLevelAward(Clone)/BtnGet");
            Assert.True(GameRun.WaitFor(() => Open(WindowType.LevelPrepare)));
            GameRun.Wait(0.1f);
            // The failed run's 33 gold is added on top of the gold from the passed run.
            Assert.Equal(iGold + 33, player.GetPlayerGoldNumber());
            Assert.Equal("关卡 1", Player.Find("LevelPrepare(Clone)/Father/Level").GetComponent<UILabel>().text);
            Assert.Empty(GameRun.Errors());
        }

        /// <summary>J8: pause stops time (timeScale 0) and the clock, sound toggles, continue resumes; the back key pauses too; going to
        /// the background pauses the battle; restart reopens the level's LevelPrepare on the map, quit goes to
        /// the map with no result.</summary>
        [Fact]
        public void PauseStopsTimeAndTheBackgroundPausesTheBattle()
        {
            Fight(0);
            Click("BattleFightShow(Clone)/Top/BtnPause");
            Assert.Equal(EGameState.EGameState_pause, Mgr.GetGameState());
            // Pausing sets timeScale to 0, so the clock label does not move during the following
            // real-time wait.
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Open(WindowType.Main_GamePause));
            string strLeft = Battle.lable_lefttime.text;
            GameRun.Wait(1f);
            Assert.Equal(strLeft, Battle.lable_lefttime.text);
            Click("Main_GamePause(Clone)/Father/BtnSound");
            // The sound button's sprite shows the current state; the second click switches it back
            // so later tests start with sound on.
            Assert.Equal("UI_Btn_MusicOff", Player.Find("Main_GamePause(Clone)/Father/BtnSound").GetComponent<UISprite>().spriteName);
            Click("Main_GamePause(Clone)/Father/BtnSound");
            Click("Main_GamePause(Clone)/Father/BtnContinue");
            Assert.Equal(EGameState.EGameState_playing, Mgr.GetGameState());
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Open(WindowType.Main_GamePause));
            GameRun.Wait(1f);
            Assert.NotEqual(strLeft, Battle.lable_lefttime.text);
            // The back key opens the same pause window as the pause button.
            GameRun.Do("key Escape");
            Assert.Equal(EGameState.EGameState_pause, Mgr.GetGameState());
            Assert.True(Open(WindowType.Main_GamePause));
            Click("Main_GamePause(Clone)/Father/BtnContinue");

            // Losing focus pauses the battle, and gaining focus again leaves it paused until the
            // player continues.
            GameRun.Do("focus off");
            Assert.Equal(EGameState.EGameState_pause, Mgr.GetGameState());
            Assert.True(Open(WindowType.Main_GamePause));
            GameRun.Do("focus on", "wait 0.5");
            Assert.Equal(EGameState.EGameState_pause, Mgr.GetGameState());

            // Restart goes back to the map scene with that level's LevelPrepare open, rather than
            // restarting inside the fight scene.
            Click("Main_GamePause(Clone)/Father/BtnRestart");
            GameRun.Wait(0.5f);
            Assert.Equal("levelshow", Application.loadedLevelName);
            Assert.True(Open(WindowType.LevelPrepare));
            Click("LevelPrepare(Clone)/Father/BtnStart");
            Assert.True(GameRun.WaitFor(() => Mgr.GetGameState() == EGameState.EGameState_playing));
            Click("BattleFightShow(Clone)/Top/BtnPause");
            // Quitting returns to the map with timeScale back at 1, shows no result or award
            // window, and records no stars for the level.
            Click("Main_GamePause(Clone)/Father/BtnQuit");
            GameRun.Wait(0.5f);
            Assert.Equal("levelshow", Application.loadedLevelName);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Open(WindowType.LevelPrepare));
            Assert.False(Open(WindowType.UIPassLevelAward));
            Assert.Equal(ELevelEvaluate.EEvaluate_star_0, CxSingleton<PlayerLevelInfo>.Instance.GetLevelInfoByIndex(0).levelstar);
            Assert.Empty(GameRun.Errors());
        }

        /// <summary>Board rules: a rainbow takes its partner's colour and number, two rainbows clear both for 500
        /// and wake all animals; an upgrade cell raises three others, two raise all but a slot waiting for its cell;
        /// the red animal triples, the green refills at once; the warm place prop starts six stars; levels 21, 26 and 31 turn the three kinds on.</summary>
        [Fact]
        public void BoardRules()
        {
            // Level index 19 is level 20, whose opening board has a rainbow in slot 0.
            Fight(19);
            Assert.Equal(ECellAttribute.ECell_Attr_Rainbow, Cell(0).GetCellAttribute());
            GameRun.TapSlot(0);
            GameRun.TapSlot(1);
            // The rainbow takes its partner's red one, and the two merge into a red two for the
            // usual 50.
            Assert.Equal(50, Mgr.iNormalScore);
            Assert.Equal("Red two", Look(1));
            GameRun.TapSlot(3);
            GameRun.TapSlot(5);
            // Two rainbows clear both slots for 500 (550 − 50) and set all three animals' effect
            // flags.
            Assert.Equal(550, Mgr.iNormalScore);
            Assert.Null(Cell(3));
            Assert.True(Battle.animalCtl_red.bEffect && Battle.animalCtl_green.bEffect && Battle.animalCtl_blue.bEffect);

            // Lets time pass before the upgrade checks begin.
            GameRun.Wait(5.5f);
            // The attribute is set by hand, so the merge of slots 6 and 8 below becomes an upgrade
            // merge.
            Cell(6).SetCellAttribute(ECellAttribute.ECell_Attr_Upgrade);
            string[] before = Enumerable.Range(0, 16).Select(Look).ToArray();
            CellControl gone = Cell(6);
            ECellNumber goneNumber = gone.GetCellNumber();
            GameRun.TapSlot(6);
            GameRun.TapSlot(8);
            // Apart from the merged pair, exactly three other cells must look different after the
            // upgrade merge.
            int iRaised = Enumerable.Range(0, 16).Count(i => i != 6 && i != 8 && Look(i) != before[i]);
            Assert.Equal(3, iRaised);
            // Two upgrade cells raise the whole board, but not the removed cell whose slot waits to be born again.
            Assert.Null(Cell(6));
            // The search only accepts plain Normal cells that are not stars, so the chosen pair
            // merges normally and can be raised.
            Func<int, bool> plain = i => Cell(i) != null && Cell(i).GetCellState() == ECellState.ECell_Normal &&
                Cell(i).GetCellAttribute() == ECellAttribute.ECell_Attr_Null && Cell(i).GetCellNumber() != ECellNumber.ECell_Number_star;
            // Each k from 0 to 255 names the pair (k/16, k%16); for example k = 19 is slots 1 and
            // 3, and only pairs with the first slot lower are used.
            int[] pair = Enumerable.Range(0, 256).Select(k => new[] { k / 16, k % 16 })
                .First(p => p[0] < p[1] && plain(p[0]) && plain(p[1]) && Look(p[0]) == Look(p[1]));
            Cell(pair[0]).SetCellAttribute(ECellAttribute.ECell_Attr_Upgrade);
            Cell(pair[1]).SetCellAttribute(ECellAttribute.ECell_Attr_Upgrade);
            GameRun.TapSlot(pair[0]);
            GameRun.TapSlot(pair[1]);
            // The cell object removed from slot 6 still has its old number, so the whole-board
            // raise passed over the slot that was waiting.
            Assert.Equal(goneNumber, gone.GetCellNumber());

            // Keeping the save keeps level 1 passed, so level 2 can be started.
            Fight(1, true);
            GameRun.TapSlot(1);
            GameRun.TapSlot(7);
            Assert.True(Battle.animalCtl_red.bEffect);
            int iScore = Mgr.iNormalScore;
            GameRun.TapSlot(3);
            GameRun.TapSlot(9);
            // With the red animal active, this pair adds 150.
            Assert.Equal(iScore + 150, Mgr.iNormalScore);
            GameRun.TapSlot(0);
            GameRun.TapSlot(6);
            Assert.True(Battle.animalCtl_green.bEffect);
            GameRun.TapSlot(10);
            GameRun.TapSlot(12);
            Assert.Equal("Green two", Look(12));
            // With the green animal active, slot 10 holds a Normal cell again right after the
            // merge.
            Assert.Equal(ECellState.ECell_Normal, Cell(10).GetCellState());

            Fight(2, true, EGamePropType.Prop_warmplace);
            // Using the warm place prop makes the board start with six stars among its 16 cells.
            Assert.Equal(6, Enumerable.Range(0, 16).Count(i => Cell(i).GetCellNumber() == ECellNumber.ECell_Number_star));

            // Setting the level index switches levelconfig; indexes 20, 25 and 30 are levels 21,
            // 26 and 31.
            Mgr.iCurChaLevel = 20;
            Assert.True(Mgr.levelconfig.bRainbow);
            Mgr.iCurChaLevel = 25;
            Assert.True(Mgr.levelconfig.bUpgradeCell);
            Mgr.iCurChaLevel = 30;
            Assert.True(Mgr.levelconfig.bDisappearCell);
            Assert.Empty(GameRun.Errors());
        }

        /// <summary>Combo bonus by combo count, and a wrong pair's knock-down: 91+ falls to 61, 41-90 to 13.</summary>
        [Fact]
        public void ComboTable()
        {
            Fight(0);
            // Each band is checked at both of its ends: for example combos 5 to 8 give 20, and
            // from 91 on the bonus is 4000.
            var table = new Dictionary<int, int> { { 0, 0 }, { 4, 0 }, { 5, 20 }, { 8, 20 }, { 9, 50 }, { 12, 50 }, { 13, 100 }, { 16, 100 },
                { 17, 300 }, { 30, 300 }, { 31, 500 }, { 40, 500 }, { 41, 1000 }, { 60, 1000 }, { 61, 2000 }, { 90, 2000 }, { 91, 4000 } };
            foreach (var kv in table) Assert.Equal(kv.Value, (int)Battle.getComboBonus(kv.Key));
            // A combo of 91 or more drops to 61 and 41 to 90 drops to 13; a combo of 30 is below
            // both bands and stays at 30.
            foreach (var kv in new Dictionary<int, int> { { 95, 61 }, { 50, 13 }, { 30, 30 } })
            {
                Battle.iCurrentLianji = kv.Key;
                Battle.BrokeLianji();
                Assert.Equal(kv.Value, (int)Battle.iCurrentLianji);
            }
        }

        /// <summary>Pass rule per level type (score, stars of each colour, combo score; rank always passes and
        /// shows no awards) and the award split: piles, health, prop or science by level, a repeat four piles.</summary>
        [Fact]
        public void ResultRules()
        {
            GameRun.Restart();
            CxSingleton<PlayerLevelInfo>.Instance.InitLevelInfo();
            // Computes a result without any battle: it picks a level, clears the previous result,
            // sets the counters and saves, then returns whether the level passed.
            Func<int, Action, bool> save = (iLevel, set) =>
            {
                Mgr.iCurChaLevel = iLevel;
                Mgr.ClearBattleResultByStart();
                set();
                Mgr.SaveCurrentBattleResult();
                return Mgr.bPassLevel;
            };
            // Level index 3 passes on a normal score of 1000, while 999 fails.
            Assert.False(save(3, () => Mgr.iNormalScore = 999));
            Assert.True(save(3, () => Mgr.iNormalScore = 1000));
            // Level index 12 is judged on destroyed stars of each colour, so a high score cannot
            // make up for too few blue stars.
            Assert.False(save(12, () => { Mgr.iNormalScore = 20000; Mgr.iDestroyStar_Red = 2; Mgr.iDestroyStar_Green = 2; Mgr.iDestroyStar_Blue = 1; }));
            Assert.True(save(12, () => { Mgr.iDestroyStar_Red = 2; Mgr.iDestroyStar_Green = 3; Mgr.iDestroyStar_Blue = 2; }));
            // Level index 24 is judged on the total combo score, with 50 as the pass mark.
            Assert.False(save(24, () => Mgr.iComboTotalScore = 49));
            Assert.True(save(24, () => Mgr.iComboTotalScore = 50));
            // Index 9999 passes on any score, and the award window still shows unless it is a rank
            // battle.
            Assert.True(save(9999, () => Mgr.iNormalScore = 1));
            Assert.True(CxSingleton<BattleAwardMgr>.Instance.bShowAfterBattle);
            Mgr.bRankBattle = true;
            Assert.True(save(9999, () => Mgr.iNormalScore = 1));
            Assert.False(CxSingleton<BattleAwardMgr>.Instance.bShowAfterBattle);

            BattleAwardMgr awards = CxSingleton<BattleAwardMgr>.Instance;
            // Shows the four award slots as text: a gold pile as its number, health as "h" plus
            // the amount, science as "s" and any other prop as "p".
            Func<int, int, int, bool, string> split = (iLevel, iGold, iHealth, bFirst) =>
            {
                awards.SetCurLevelAward(iLevel, iGold, iHealth, bFirst);
                return string.Join(" ", awards.GetPassLevelAwards().Select(a =>
                    a.awardType == PassLevelAwardType.PassLevelAward_gold ? a.goldnumber.ToString() :
                    a.awardType == PassLevelAwardType.PassLevelAward_health ? "h" + a.healthnumber :
                    a.awardType.ToString().StartsWith("PassLevelAward_science") ? "s" : "p"));
            };
            // 1234 gold splits into 492, 369, 246 and 127, and the piles add up to the total
            // again.
            Assert.Equal("492 369 246 127", split(0, 1234, 0, true));
            Assert.Equal("150 90 60 h2", split(6, 300, 2, true));
            // A prop in one slot leaves two gold piles, 210 and 90, which still sum to 300.
            Assert.Equal("210 90 h2 p", split(9, 300, 2, true));
            Assert.Equal("150 90 60 p", split(14, 300, 0, true));
            // At level index 7 the award includes two science slots, so 300 gold is given as a
            // single pile next to the health.
            Assert.Equal("300 h2 s s", split(7, 300, 2, true));
            Assert.Equal("210 90 s s", split(7, 300, 0, true));
            Assert.Equal("150 90 60 h1", split(70, 300, 1, true));
            // A repeat clear, where bFirst is false, splits 100 gold into four piles of 40, 30, 20
            // and 10.
            Assert.Equal("40 30 20 10", split(9, 100, 0, false));
        }
    }
}
