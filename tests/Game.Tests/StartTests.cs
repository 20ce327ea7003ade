using System.Reflection;
using UnityEngine;
using Xunit;
using EvvaRo;
using JalreTia;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Game.Tests
{
    public class StartTests
    {
        /// <summary>J1: the first start registers the window table, loads the guide and goes to the story after one second; the next start goes to the map.</summary>
        [Fact]
        public void StartGoesToTheStoryFirstAndToTheMapAfterwards()
        {
            GameRun.Start();
            GameRun.Wait(0.5f);
            Assert.True((bool)typeof(WindowManager).GetField("bInit", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(CxSingleton<WindowManager>.Instance));
            Assert.Equal(GuideData_TriigerState.GDTS_Open, SingletonMono<PlayerGuide>.Instance.GetStepState("1and1"));
            Assert.NotNull(GameRun.Find<BCNet.BCGameHttp>());
            Assert.Equal("", Application.loadedLevelName);
            GameRun.Wait(1f);
            Assert.Equal("story", Application.loadedLevelName);

            ObscuredPrefs.SetInt("havedoneshowcg", 1);
            GameRun.Start(keepSave: true);
            GameRun.Wait(1.5f);
            Assert.Equal("levelshow", Application.loadedLevelName);
        }

        /// <summary>J15: what PlayerInfo saves through ObscuredPrefs is there after a restart of the program.</summary>
        [Fact]
        public void SavedValuesSurviveARestart()
        {
            GameRun.Restart();
            PlayerInfo info = CxSingleton<PlayerInfo>.Instance;
            int gold = info.GetPlayerGoldNumber();
            info.AddPlayerGoldNumber(120);
            info.AddPropNumberByType(MelsaNo.EGamePropType.Prop_addtime, 2);
            int props = info.GetPropNoByType(MelsaNo.EGamePropType.Prop_addtime);
            GameRun.Restart(keepSave: true);
            Assert.NotSame(info, CxSingleton<PlayerInfo>.Instance);
            Assert.Equal(gold + 120, CxSingleton<PlayerInfo>.Instance.GetPlayerGoldNumber());
            Assert.Equal(props, CxSingleton<PlayerInfo>.Instance.GetPropNoByType(MelsaNo.EGamePropType.Prop_addtime));
        }
    }
}
