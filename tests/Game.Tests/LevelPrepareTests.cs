using System;
using UnityEngine;
using Xunit;
using EvvaRo;
using JalreTia;
using MelsaNo;

namespace Game.Tests
{
    public class LevelPrepareTests
    {
        /// <summary>The map's state the window rests on: window table, saved levels.</summary>
        static void MapReady()
        {
            GameRun.Restart();
            SingletonMono<StaticWorldObject>.Instance.Init();
            CxSingleton<PlayerLevelInfo>.Instance.InitLevelInfo();
            GameRun.Wait(0.1f);
        }


        static UILevelPrepare Prepare()
        {
            return GameRun.Window<UILevelPrepare>(WindowType.LevelPrepare);
        }

        static UIGamePropItemCtrl PropCell(EGamePropType type)
        {
            return Prepare().GetNeedGuideObjByType(type).GetComponent<UIGamePropItemCtrl>();
        }

        /// <summary>J5: an open level opens LevelPrepare with its goal; a chosen prop goes to the battle, start spends stamina and loads the fight; a locked level opens nothing.</summary>
        [Fact]
        public void OpenLevelPreparesAndStartsTheFight()
        {
            MapReady();
            PlayerInfo player = CxSingleton<PlayerInfo>.Instance;
            Assert.Equal(30, player.GetPlayerHealth());

            GameRun.ClickLevel(1);
            Assert.Null(Prepare());

            player.GetPropLockInfoByType(EGamePropType.Prop_addtime);
            player.SetPropLockInfo(EGamePropType.Prop_addtime, true);
            player.AddPropNumberByType(EGamePropType.Prop_addtime, 1);
            GameRun.ClickLevel(0);
            UILevelPrepare prepare = Prepare();
            Assert.NotNull(prepare);
            Assert.Equal("关卡 1", prepare.lable_level.text);
            Assert.Equal(CxSingleton<BattleMgr>.Instance.levelconfig.strPassContent, prepare.lable_passcontent.text);

            PropCell(EGamePropType.Prop_addtime).BtnClkUseProp();
            Assert.True(CxSingleton<BattleMgr>.Instance.IfUsedPropByType(EGamePropType.Prop_addtime));

            GameObject.FindGameObjectWithTag("ObjStartBattle").SendMessage("OnClick");
            Assert.Equal(25, player.GetPlayerHealth());
            GameRun.Wait(0.05f);
            Assert.Equal("fight", Application.loadedLevelName);
            Assert.Empty(GameRun.Errors());
        }

        /// <summary>Stamina refill: after N*300+k seconds stamina rises by N, and the k seconds count toward the next point.</summary>
        [Fact]
        public void StaminaRefillsOnePointPer300SecondsAndKeepsTheRest()
        {
            GameRun.Restart();
            PlayerInfo player = CxSingleton<PlayerInfo>.Instance;
            player.GetPlayerHealth();
            player.FightLevelByFullStatue(-20);
            DateTime t0 = new DateTime(2024, 1, 1, 12, 0, 0);
            player.SetPlayerAutoHealthTime(t0);

            DateTime t1 = t0.AddSeconds(3 * 300 + 100);
            player.CalulateHealthAdd(t1);
            Assert.Equal(13, player.GetPlayerHealth());

            player.CalulateHealthAdd(t1.AddSeconds(199));
            Assert.Equal(13, player.GetPlayerHealth());
            player.CalulateHealthAdd(t1.AddSeconds(200));
            Assert.Equal(14, player.GetPlayerHealth());
        }

        /// <summary>Props are locked until the map opens their level: add time at level 6 (index), perfect end at 7.</summary>
        [Fact]
        public void PropsUnlockWithTheLevelsOpened()
        {
            MapReady();
            GameRun.ClickLevel(0);
            Assert.True(PropCell(EGamePropType.Prop_addtime).spriteLocked.gameObject.activeSelf);
            CxSingleton<WindowManager>.Instance.CloseWindow(WindowType.LevelPrepare);

            GameRun.PassUpTo(6);
            GameRun.Wait(0.1f);
            GameRun.ClickLevel(6);
            Assert.False(PropCell(EGamePropType.Prop_addtime).spriteLocked.gameObject.activeSelf);
            Assert.True(PropCell(EGamePropType.Prop_perfectend).spriteLocked.gameObject.activeSelf);
        }
    }
}
