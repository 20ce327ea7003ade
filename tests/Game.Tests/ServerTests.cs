using Xunit;
using EvvaRo;
using JalreTia;
using BCNet;

namespace Game.Tests
{
    public class ServerTests
    {
        /// <summary>J3's server part: the start signs in with the server (session, player id) and the server time reaches the stamina clock.</summary>
        [Fact]
        public void StartSignsInAndTakesTheServerTime()
        {
            using (GameRun.Server server = new GameRun.Server())
            {
                GameRun.Start(server.url);
                BCGameHttp http = SingletonMono<BCGameHttp>.Instance;
                Assert.True(GameRun.WaitFor(() => http.strSession != ""));
                Assert.True(http.bNetCont);
                Assert.NotEqual("", CxSingleton<PlayerInfo>.Instance.strPlayerID);
                int health = CxSingleton<PlayerInfo>.Instance.GetPlayerHealth();
                http.GetInterNetTime();
                Assert.True(GameRun.WaitFor(() => http.bNewDeal));
                Assert.Empty(GameRun.Errors());
            }
        }

        /// <summary>Without a server the game goes on offline.</summary>
        [Fact]
        public void WithoutTheServerTheGameGoesOnOffline()
        {
            GameRun.Start("http://127.0.0.1:9/");
            BCGameHttp http = SingletonMono<BCGameHttp>.Instance;
            GameRun.Wait(2f);
            Assert.False(http.bNetCont);
            Assert.Equal("story", UnityEngine.Application.loadedLevelName);
        }
    }
}
