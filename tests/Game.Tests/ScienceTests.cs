/*
 * Drives the science upgrade screen and the StaticScience rules through the running game, checking
 * labels, gold, saved levels and fight-animal timing. The first test buys a level through the UI,
 * restarts with the save kept, and loads a fight to see the level take effect. The second test
 * calls StaticScience directly and checks the cost, bonus and score numbers. Both start from
 * GameRun.Restart, and ContinueTime reads the animal's private timer by reflection.
 */
using System.Reflection;
using UnityEngine;
using Xunit;
using EvvaRo;
using JalreTia;
using MelsaNo;
using Example;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Game.Tests
{
    public class ScienceTests
    {
        /// <summary>
        /// Returns the text of the UILabel at a scene path; a path that is missing or has no
        /// UILabel makes the call throw.
        /// </summary>
        static string Text(string path) { return Player.Find(path).GetComponent<UILabel>().text; }

        static float ContinueTime(AnimalControl animal)
        {
            // Reads the private field fContinueTime by reflection; renaming the field or changing
            // it from float makes the lookup or the cast fail.
            return (float)typeof(AnimalControl).GetField("fContinueTime", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(animal);
        }

        /// <summary>J10: the science window shows level, cost and bonus; an upgrade takes the gold and is saved; too little gold opens the gold shop with the toast; the level lengthens the animal's time in the fight.</summary>
        [Fact]
        public void UpgradeTakesGoldIsSavedAndActsInTheFight()
        {
            GameRun.Restart();
            ObscuredPrefs.SetInt("havedoneshowcg", 1);
            ObscuredPrefs.SetInt("firstGame", 1);
            ObscuredPrefs.SetInt("maxLvOpen", 4);
            // Sets gold to exactly 250 by adding the negative of the current amount plus 250. One
            // 200-gold upgrade then leaves 50, too little for a second.
            CxSingleton<PlayerInfo>.Instance.AddPlayerGoldNumber(CxSingleton<PlayerInfo>.Instance.GetPlayerGoldNumber() * -1 + 250);
            Scenes.Start("http://127.0.0.1:9/");
            GameRun.Wait(1.5f);
            // The title's start button must be pressed before the science button exists, and the
            // wait lets the window build its cells.
            GameRun.Do("click GameTitle(Clone)/BtnStart", "click BtnScience", "wait 1");

            // The cell at index #3 is the green science; its Jindu label shows the level over the
            // cap of 50.
            const string green = "ScienceShow(Clone)/Father/Grid/ScienceCell(Clone)#3/";
            Assert.Equal("吉他英雄", Text(green + "Name"));
            Assert.Equal("0/50", Text(green + "Jindu"));
            Assert.Equal("200", Text(green + "Upgrade/Cost"));
            Assert.Equal("(当前: +0)", Text(green + "TotalValue"));
            GameRun.Do("click " + green + "Upgrade/BtnUpgrade");
            Assert.Equal(50, CxSingleton<PlayerInfo>.Instance.GetPlayerGoldNumber());
            Assert.Equal("1/50", Text(green + "Jindu"));
            // The next cost for level n is (int)(1.65131*n*n + 198.349): n=1 gives 200.0003, cut
            // to 200, and n=2 gives 204.95, cut to 204.
            Assert.Equal("204", Text(green + "Upgrade/Cost"));
            Assert.Equal("(当前: +1)", Text(green + "TotalValue"));
            // The bought level is written at once, which lets the restart below read it back.
            Assert.Equal(1, ObscuredPrefs.GetInt("SCICENCE_Science_Green", 0));

            // The blue cell also costs 200 while only 50 gold is left, so the click opens the gold
            // shop with a toast instead of upgrading; gold and the blue level stay unchanged.
            GameRun.Do("click ScienceShow(Clone)/Father/Grid/ScienceCell(Clone)#4/Upgrade/BtnUpgrade", "wait 0.2");
            Assert.NotNull(GameRun.Find<UICoin>());
            Assert.Equal("金币不足", Text("UIToast(Clone)/Image/Label"));
            Assert.Equal(50, CxSingleton<PlayerInfo>.Instance.GetPlayerGoldNumber());
            Assert.Equal(0, (int)SingletonMono<StaticScience>.Instance.GetScienceInfoByType(EScienceType.Science_Blue).scienceCurLevel);

            // keepSave leaves the saved prefs in place, so a fresh StaticScience reloads green at
            // level 1 while blue stays 0.
            GameRun.Restart(keepSave: true);
            Assert.Equal(1, (int)SingletonMono<StaticScience>.Instance.GetScienceInfoByType(EScienceType.Science_Green).scienceCurLevel);
            Scenes.Start("http://127.0.0.1:9/");
            GameRun.Wait(1.5f);
            // Chapter level index 0 is set before the fight scene loads, and the battle then
            // builds its animals with the current science levels.
            CxSingleton<BattleMgr>.Instance.iCurChaLevel = 0;
            CxSingleton<GameSceneMgr>.Instance.LoadScreen(ESceneType.ESceneType_Fight);
            GameRun.Wait(0.5f);
            UIBattleCtrl battle = GameRun.Find<UIBattleCtrl>();
            // Green level 1 at 10 per level gives a bonus of 10, added as 10/60 to the base 5 for
            // about 5.1667. Blue at level 0 keeps 5; both are compared to 4 decimals.
            Assert.Equal(5f + 10 / 60f, ContinueTime(battle.animalCtl_green), 4);
            Assert.Equal(5f, ContinueTime(battle.animalCtl_blue), 4);
            Assert.Empty(GameRun.Errors());
        }

        /// <summary>The rules: cost (int)(1.65131*n*n + 198.349) for the level n bought; bonus level*step, the three-effect one from 500; the settle score adds the 50PerGot level in percent.</summary>
        [Fact]
        public void CostAndBonusFollowTheLevel()
        {
            GameRun.Restart();
            StaticScience science = SingletonMono<StaticScience>.Instance;
            ScienceItemInfo red = science.GetScienceInfoByType(EScienceType.Science_Red);
            Assert.Equal(200, (int)red.scienceNextLvNeedGold);
            for (int i = 0; i < 9; i++) science.UpgradeScience(EScienceType.Science_Red, false);
            // Nine direct upgrades take red to level 9, so the next cost is for n=10: 165.131 +
            // 198.349 = 363.48, cut to 363.
            Assert.Equal(363, (int)red.scienceNextLvNeedGold);
            // The bonus is 9 levels times 10, or 90, so a newly built red animal already has 5 +
            // 90/60 = 6.5.
            Assert.Equal(90, science.GetScienceFactorByType(EScienceType.Science_Red));
            Assert.Equal(5f + 90 / 60f, ContinueTime(new AnimalCtrlRed(new AnimalCtrlHelper())), 4);
            // After 69 upgrades in all the level is still 50, so calls past the cap do not raise
            // it.
            for (int i = 0; i < 60; i++) science.UpgradeScience(EScienceType.Science_Red, false);
            Assert.Equal(50, (int)red.scienceCurLevel);

            // The three-effect bonus is 0 at level 0 and 510 after one upgrade, which is 500 plus
            // 10 for the level.
            Assert.Equal(0, science.GetScienceFactorByType(EScienceType.Science_ThreeOpend));
            science.UpgradeScience(EScienceType.Science_ThreeOpend, false);
            Assert.Equal(510, science.GetScienceFactorByType(EScienceType.Science_ThreeOpend));

            // With two 50PerGot levels and a normal score of 1000, the saved result expects an
            // addition of 20 and a total of 1020.
            science.UpgradeScience(EScienceType.Science_50PerGot, false);
            science.UpgradeScience(EScienceType.Science_50PerGot, false);
            // The level info is set up before SaveCurrentBattleResult, which here works on chapter
            // level index 0.
            CxSingleton<PlayerLevelInfo>.Instance.InitLevelInfo();
            BattleMgr battle = CxSingleton<BattleMgr>.Instance;
            battle.iCurChaLevel = 0;
            battle.iNormalScore = 1000;
            battle.SaveCurrentBattleResult();
            Assert.Equal(20, battle.iScoreAddition);
            Assert.Equal(1020, battle.iTotalScore);
        }
    }
}
