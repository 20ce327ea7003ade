using System.Linq;
using UnityEngine;
using Xunit;
using EvvaRo;
using JalreTia;
using BCNet;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Game.Tests
{
    public class RankTests
    {
        static BCGameHttp Http { get { return SingletonMono<BCGameHttp>.Instance; } }
        static PlayerInfo Player { get { return CxSingleton<PlayerInfo>.Instance; } }

        static T Win<T>(WindowType type) where T : MonoBehaviour
        {
            Window w = CxSingleton<WindowManager>.Instance.GetWindow(type);
            return w == null || w.gameObject == null ? null : w.gameObject.GetComponent<T>();
        }

        /// <summary>A start of the game signed in with the server (a fresh save folder: a new id).</summary>
        static void SignIn(GameRun.Server server)
        {
            GameRun.Start(server.url);
            Assert.True(GameRun.WaitFor(() => Http.strSession != "" && Http.bNewDeal));
        }

        /// <summary>A second run on the map (story seen, levels 1-3 passed so the rank button shows), past the title.</summary>
        static void Map(GameRun.Server server)
        {
            GameRun.Restart();
            ObscuredPrefs.SetInt("havedoneshowcg", 1);
            PlayerLevelInfo levels = CxSingleton<PlayerLevelInfo>.Instance;
            levels.InitLevelInfo();
            for (int i = 0; i < 3; i++)
            {
                levels.GetLevelInfoByIndex(i).levelstar = MelsaNo.ELevelEvaluate.EEvaluate_star_1;
                levels.SaveLvPassInfo(levels.GetLevelInfoByIndex(i));
            }
            GameRun.Start(server.url, keepSave: true);
            Assert.True(GameRun.WaitFor(() => Win<UIGameTitleCtrl>(WindowType.GameTitle) != null && Http.bNewDeal));
            GameRun.Do("click BtnStart", "wait 0.5");
        }

        /// <summary>The map's rank button once the name is set: the window and its group list from the server.</summary>
        static RankTotalCtrl OpenRankList()
        {
            GameRun.Do("click BtnRankTotal");
            Assert.True(GameRun.WaitFor(() => Win<RankTotalCtrl>(WindowType.Ranklist) != null && Win<RankTotalCtrl>(WindowType.Ranklist).objWrapContent_local.transform.childCount > 0 && Http.bNewDeal));
            return Win<RankTotalCtrl>(WindowType.Ranklist);
        }

        static string[] Rows(GameObject wrap, string part)
        {
            return wrap.transform.Cast<Transform>().Select(t => t.Find(part).GetComponent<UILabel>().text).ToArray();
        }

        /// <summary>J12 from the map's rank button through the server stand-in: another player's score, the name window,
        /// both lists in order with my row, a player's details, a ranked round's score, the share window and its gold.</summary>
        [Fact]
        public void RankModeThroughTheServer()
        {
            using (GameRun.Server server = new GameRun.Server())
            {
                SignIn(server);
                Http.RequestChangeName("小鹿", 0);
                Http.RequestTrackResult(1200);
                Assert.True(GameRun.WaitFor(() => Http.bNewDeal && Player.strPlayerName == "小鹿"));
                string other = Player.strPlayerID;

                Map(server);
                Assert.NotEqual(other, Player.strPlayerID);
                GameRun.Do("click BtnRankTotal");
                UIRankName setName = Win<UIRankName>(WindowType.SetName);
                Assert.True(GameRun.WaitFor(() => setName.inputName.value != ""));
                string name = setName.inputName.value;
                setName.inputName.value = "小鹿";
                GameRun.Do("click SetName(Clone)/Father/BtnSetName");
                Assert.True(GameRun.WaitFor(() => setName.lableTip.text == "该艺名已被霸占"));
                setName.inputName.value = name;
                GameRun.Do("click SetName(Clone)/Father/BtnSetName");
                Assert.True(GameRun.WaitFor(() => ObscuredPrefs.GetInt("setname") == 1));
                Assert.Equal(name, Player.strPlayerName);
                GameRun.Do("click SetName(Clone)/Father/BtnClose", "wait 0.5");

                // The list before my ranked round: the other player first, my row second with no score.
                RankTotalCtrl rank = OpenRankList();
                Assert.Equal(new[] { "小鹿", name }, Rows(rank.objWrapContent_local, "Name"));
                Assert.Equal("2", rank.lableMyRank.text);
                Assert.Equal("演出 5/5", rank.lable_lefttimes.text);

                // A ranked round: level 9999 prepared, its score saved and sent as the fight's end does.
                GameRun.Do("click Ranklist(Clone)/Father/BtnPlay");
                BattleMgr battle = CxSingleton<BattleMgr>.Instance;
                Assert.True(battle.bRankBattle);
                Assert.Equal(9999, battle.iCurChaLevel);
                Assert.NotNull(CxSingleton<WindowManager>.Instance.GetWindow(WindowType.LevelPrepare));
                battle.iNormalScore = 1500;
                battle.SaveCurrentBattleResult();
                CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.BattleSettle, 2).Open();
                Assert.True(GameRun.WaitFor(() => battle.bOpenRankShare));
                Assert.Equal(4, Player.iBattleLeftTime);
                GameRun.Do("click BattleSettle(Clone)/Father/BtnOK");

                // Back on the map: the share window with my new ranks; a share gives 500 gold, the first of the day 500 more.
                Assert.True(GameRun.WaitFor(() => Win<EvvaRo.Share.sharetoother>(WindowType.UIRankShare) != null));
                GameRun.Wait(0.1f);
                EvvaRo.Share.sharetoother share = Win<EvvaRo.Share.sharetoother>(WindowType.UIRankShare);
                Assert.Equal("1500", share.labelScore.text);
                Assert.Equal("1", share.labelLocalNew.text);
                Assert.Equal("2", share.labelLocalOld.text);
                int gold = Player.GetPlayerGoldNumber();
                GameRun.Do("click UIRankShare(Clone)/Father/BtnShare", "wait 0.5");
                Assert.Equal(gold + 1000, Player.GetPlayerGoldNumber());
                Assert.Null(Win<EvvaRo.Share.sharetoother>(WindowType.UIRankShare));

                // The lists now: me first in both, with my row; the world list is asked once.
                rank = OpenRankList();
                Assert.Equal(new[] { name, "小鹿" }, Rows(rank.objWrapContent_local, "Name"));
                Assert.Equal(new[] { "1500", "1200" }, Rows(rank.objWrapContent_local, "Score"));
                Assert.Equal(new[] { "X30", "X20" }, Rows(rank.objWrapContent_local, "Award/Value"));
                Assert.Equal("1", rank.lableMyRank.text);
                Assert.Equal("演出 4/5", rank.lable_lefttimes.text);
                GameRun.Do("click Ranklist(Clone)/Father/BtnGloble");
                Assert.True(GameRun.WaitFor(() => rank.bDoneReqGloble));
                int msgs = Http.iMsgId;
                GameRun.Do("click Ranklist(Clone)/Father/BtnLocal", "click Ranklist(Clone)/Father/BtnGloble");
                Assert.Equal(msgs, Http.iMsgId);
                Assert.Equal(new[] { name, "小鹿" }, Rows(rank.objWrapContent_globle, "Name"));
                Assert.Equal(new[] { "超级巨星", "超级巨星" }, Rows(rank.objWrapContent_globle, "Jiangbei/Name"));
                Assert.Equal("全球排名:", rank.lableMyRankTap.text);
                Assert.Equal("1", rank.lableMyRank.text);

                // The other player's details: asked from the server, then from the window's cache.
                GameRun.Do("click Ranklist(Clone)/Father/GlobleGroup/WrapContent/RankViewCell(Clone)#2");
                Assert.True(GameRun.WaitFor(() => Win<RankPlayerInfo>(WindowType.RankPlayerInfo) != null));
                RankPlayerInfo info = Win<RankPlayerInfo>(WindowType.RankPlayerInfo);
                Assert.Equal("小鹿", info.labelName.text);
                Assert.Equal("1200", info.labelWeekMaxScore.text);
                GameRun.Do("click RankPlayerInfo(Clone)/Father/BtnClose", "wait 0.5");
                msgs = Http.iMsgId;
                GameRun.Do("click Ranklist(Clone)/Father/GlobleGroup/WrapContent/RankViewCell(Clone)#2");
                Assert.NotNull(Win<RankPlayerInfo>(WindowType.RankPlayerInfo));
                Assert.Equal(msgs, Http.iMsgId);
                Assert.Empty(GameRun.Errors());
            }
        }
    }
}
