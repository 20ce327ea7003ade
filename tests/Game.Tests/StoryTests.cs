using UnityEngine;
using Xunit;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Game.Tests
{
    public class StoryTests
    {
        /// <summary>J2: a first run shows the story frames in turn with the mask fades, marks it seen, and a skip loads the map one second later.</summary>
        [Fact]
        public void StoryShowsItsFramesThenSkipLoadsTheMap()
        {
            GameRun.Start("http://127.0.0.1:9/");
            Assert.True(GameRun.WaitFor(() => Application.loadedLevelName == "story"));
            GameRun.Wait(1.2f);
            Assert.Equal(1, ObscuredPrefs.GetInt("havedoneshowcg", 0));
            Assert.True(Example.Player.Find("Story/Story1").activeSelf);
            UISprite mask = Example.Player.Find("Story/Mask").GetComponent<UISprite>();
            Assert.Equal(0f, mask.alpha);
            GameRun.Wait(2f);
            Assert.Equal(1f, mask.alpha);
            Assert.Null(Example.Player.Find("Story/Story2"));
            GameRun.Wait(1.5f);
            Assert.Null(Example.Player.Find("Story/Story1"));
            Assert.True(Example.Player.Find("Story/Story2").activeSelf);
            Assert.Equal(0f, mask.alpha);

            GameRun.Do("click Btn_Skip");
            Assert.Equal(1f, mask.GetComponent<TweenAlpha>().to);
            GameRun.Wait(0.9f);
            Assert.Equal("story", Application.loadedLevelName);
            GameRun.Wait(0.4f);
            Assert.Equal("levelshow", Application.loadedLevelName);
            Assert.Empty(GameRun.Errors());
        }

        /// <summary>J2: without a skip the story runs its time (25 s) and then loads the map.</summary>
        [Fact]
        public void StoryLoadsTheMapAfterItsTime()
        {
            GameRun.Start("http://127.0.0.1:9/");
            Assert.True(GameRun.WaitFor(() => Application.loadedLevelName == "story"));
            GameRun.Wait(24.5f);
            Assert.Equal("story", Application.loadedLevelName);
            GameRun.Wait(1f);
            Assert.Equal("levelshow", Application.loadedLevelName);
        }
    }
}
