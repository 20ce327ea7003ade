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

        /// <summary>A start of the game on the map at its title, signed in with the server (unless kept, a fresh save folder: a new id).</summary>
        static void SignIn(GameRun.Server server, bool keepSave = false)
        {
            if (!keepSave)
            {
                GameRun.Restart();
                ObscuredPrefs.SetInt("havedoneshowcg", 1);
            }
            GameRun.Start(server.url, keepSave: true);
            Assert.True(GameRun.WaitFor(() => GameRun.Window<UIGameTitleCtrl>(WindowType.GameTitle) != null && Http.strSession != "" && Http.bNewDeal));
        }

        /// <summary>A second run on the map (story seen, levels 1-3 passed so the rank button shows, 10 diamonds), past the title.</summary>
        static void Map(GameRun.Server server)
        {
            GameRun.Restart();
            ObscuredPrefs.SetInt("havedoneshowcg", 1);
            CxSingleton<PlayerLevelInfo>.Instance.InitLevelInfo();
            GameRun.PassUpTo(3);
            Player.AddPlayerDiamonld(10);
            SignIn(server, keepSave: true);
            GameRun.Do("click BtnStart", "wait 0.5");
        }

        /// <summary>The map's rank button once the name is set: the window and its group list from the server.</summary>
        static RankTotalCtrl OpenRankList()
        {
            GameRun.Do("click BtnRankTotal");
            Assert.True(GameRun.WaitFor(() => GameRun.Window<RankTotalCtrl>(WindowType.Ranklist) != null && GameRun.Window<RankTotalCtrl>(WindowType.Ranklist).objWrapContent_local.transform.childCount > 0 && Http.bNewDeal));
            return GameRun.Window<RankTotalCtrl>(WindowType.Ranklist);
        }

        static string[] Rows(GameObject wrap, string part)
        {
            return wrap.transform.Cast<Transform>().Select(t => t.Find(part).GetComponent<UILabel>().text).ToArray();
        }

        /// <summary>J12 from the map's rank button through the server stand-in: another player's score, the name window,
        /// a typed name over six characters refused, both lists in order with my row, a player's details, a ranked round's score, the share window and its gold.</summary>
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
                UIRankName setName = GameRun.Window<UIRankName>(WindowType.SetName);
                Assert.True(GameRun.WaitFor(() => setName.inputName.value != ""));
                string name = setName.inputName.value;
                int msgs = Http.iMsgId;
                GameRun.Do("type SetName(Clone)/Father/Input 一二三四五六七", "click SetName(Clone)/Father/BtnSetName");
                Assert.Equal("艺名不能超过6个字", setName.lableTip.text);
                Assert.Equal(msgs, Http.iMsgId);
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
                Assert.True(GameRun.WaitFor(() => GameRun.Window<EvvaRo.Share.sharetoother>(WindowType.UIRankShare) != null));
                GameRun.Wait(0.1f);
                EvvaRo.Share.sharetoother share = GameRun.Window<EvvaRo.Share.sharetoother>(WindowType.UIRankShare);
                Assert.Equal("1500", share.labelScore.text);
                Assert.Equal("1", share.labelLocalNew.text);
                int gold = Player.GetPlayerGoldNumber();
                GameRun.Do("click UIRankShare(Clone)/Father/BtnShare", "wait 0.5");
                Assert.Equal(gold + 1000, Player.GetPlayerGoldNumber());
                Assert.Null(GameRun.Window<EvvaRo.Share.sharetoother>(WindowType.UIRankShare));

                // The lists now: me first in both, with my row; the world list is asked once.
                rank = OpenRankList();
                Assert.Equal(new[] { name, "小鹿" }, Rows(rank.objWrapContent_local, "Name"));
                Assert.Equal(new[] { "1500", "1200" }, Rows(rank.objWrapContent_local, "Score"));
                Assert.Equal(new[] { "X30", "X20" }, Rows(rank.objWrapContent_local, "Award/Value"));
                Assert.Equal("1", rank.lableMyRank.text);
                Assert.Equal("演出 4/5", rank.lable_lefttimes.text);
                GameRun.Do("click Ranklist(Clone)/Father/BtnBuyTimes", "click BuyProp(Clone)/Father/BtnBuy");
                Assert.True(GameRun.WaitFor(() => rank.lable_lefttimes.text == "演出 5/5"));
                Assert.Equal(0, Player.GetPlayerDiamonld());
                GameRun.Do("click Ranklist(Clone)/Father/BtnGloble");
                Assert.True(GameRun.WaitFor(() => rank.bDoneReqGloble));
                msgs = Http.iMsgId;
                GameRun.Do("click Ranklist(Clone)/Father/BtnLocal", "click Ranklist(Clone)/Father/BtnGloble");
                Assert.Equal(msgs, Http.iMsgId);
                Assert.Equal(new[] { name, "小鹿" }, Rows(rank.objWrapContent_globle, "Name"));
                Assert.Equal(new[] { "超级巨星", "超级巨星" }, Rows(rank.objWrapContent_globle, "Jiangbei/Name"));
                Assert.Equal("全球排名:", rank.lableMyRankTap.text);
                Assert.Equal("1", rank.lableMyRank.text);

                // The other player's details: asked from the server, then from the window's cache.
                GameRun.Do("click Ranklist(Clone)/Father/GlobleGroup/WrapContent/RankViewCell(Clone)#2");
                Assert.True(GameRun.WaitFor(() => GameRun.Window<RankPlayerInfo>(WindowType.RankPlayerInfo) != null));
                RankPlayerInfo info = GameRun.Window<RankPlayerInfo>(WindowType.RankPlayerInfo);
                Assert.Equal("小鹿", info.labelName.text);
                Assert.Equal("1200", info.labelWeekMaxScore.text);
                GameRun.Do("click RankPlayerInfo(Clone)/Father/BtnClose", "wait 0.5");
                msgs = Http.iMsgId;
                GameRun.Do("click Ranklist(Clone)/Father/GlobleGroup/WrapContent/RankViewCell(Clone)#2");
                Assert.NotNull(GameRun.Window<RankPlayerInfo>(WindowType.RankPlayerInfo));
                Assert.Equal(msgs, Http.iMsgId);
                Assert.Empty(GameRun.Errors());
            }
        }

        /// <summary>The rank window without a server (its replies' own calls fill it).</summary>
        static RankTotalCtrl OfflineRankList()
        {
            GameRun.Restart();
            Http.strServerUrl = "http://127.0.0.1:9/";
            SingletonMono<StaticWorldObject>.Instance.Init();
            CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.Ranklist, 2).Open();
            GameRun.Wait(0.2f);
            return GameRun.Window<RankTotalCtrl>(WindowType.Ranklist);
        }

        /// <summary>The group list is sorted by score and numbered 1..n, each row with the group award of its place; my row is found by my id.</summary>
        [Fact]
        public void GroupListIsSortedWithAwardsAndMyRow()
        {
            RankTotalCtrl rank = OfflineRankList();
            ObscuredPrefs.SetString("id", "me");
            Player.InitPlayerId();
            int[] scores = { 300, 1200, 500, 800, 900, 100, 50 };
            string[] ids = { "a", "b", "me", "d", "e", "f", "g" };
            for (int i = 0; i < ids.Length; i++)
            {
                rank.listInfosLocal.Add(new RankViewCellInfo { strID = ids[i], strName = "n" + ids[i], iScore = scores[i], strScore = scores[i].ToString() });
            }
            rank.RefreshLocalGroup();
            Assert.Equal(new[] { "nb", "ne", "nd", "nme", "na", "nf", "ng" }, Rows(rank.objWrapContent_local, "Name"));
            Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "7" }, Rows(rank.objWrapContent_local, "NO"));
            Assert.Equal(new[] { "X30", "X20", "X10", "X5000", "X5000", "X3000", "X3000" }, Rows(rank.objWrapContent_local, "Award/Value"));
            Assert.Equal("4", rank.lableMyRank.text);
            Assert.Equal("nme", rank.lableMyName.text);
            Assert.Equal("X5000", rank.lableAwardLocal.text);
            Assert.Equal("UI_Icon_Gold", rank.spriteAwardLocal.spriteName);
        }

        /// <summary>An empty name is refused with its tip and not sent; six (spaces trimmed) go to the server and are kept.</summary>
        [Fact]
        public void NameIsOneToSixCharacters()
        {
            using (GameRun.Server server = new GameRun.Server())
            {
                SignIn(server);
                CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.SetName, 2).Open();
                UIRankName setName = GameRun.Window<UIRankName>(WindowType.SetName);
                Assert.True(GameRun.WaitFor(() => setName.inputName.value != "" && Http.bNewDeal));
                int msgs = Http.iMsgId;
                setName.inputName.value = "  ";
                GameRun.Do("click SetName(Clone)/Father/BtnSetName");
                Assert.Equal("艺名不能为空", setName.lableTip.text);
                Assert.Equal(msgs, Http.iMsgId);
                Assert.Equal(0, ObscuredPrefs.GetInt("setname", 0));
                setName.inputName.value = " 一二三四五六 ";
                GameRun.Do("click SetName(Clone)/Father/BtnSetName");
                Assert.True(GameRun.WaitFor(() => ObscuredPrefs.GetInt("setname", 0) == 1));
                Assert.Equal("一二三四五六", Player.strPlayerName);
            }
        }

        /// <summary>Both countdowns run down from the server's seconds, from when they arrive: the week one with days, the day one as h:m:s, then "刷新领奖".</summary>
        [Fact]
        public void AwardCountdownsRunFromTheServerSeconds()
        {
            RankTotalCtrl rank = OfflineRankList();
            GameRun.Wait(5f);
            rank.RefreshAwardTime(90061, 3);
            GameRun.Wait(1f);
            Assert.StartsWith("1天 - 01:0", rank.lableLeftTime.text);
            Assert.StartsWith("00:00:0", rank.lableDayAwardLeftTime.text);
            GameRun.Wait(3f);
            Assert.Equal("刷新领奖", rank.lableDayAwardLeftTime.text);
            Assert.Matches("^1天 - 01:00:5[6-8]$", rank.lableLeftTime.text);
        }
        static void Days(GameRun.Server server, int n)
        {
            using (System.Net.Http.HttpClient client = new System.Net.Http.HttpClient())
            {
                client.GetStringAsync(server.url + "adddays?n=" + n).Wait();
            }
        }

        /// <summary>The server's answers on later days: overtaken, the rank-change window; the next day, the daily award from the
        /// box; the next week, last week's award on opening the list (group award and world cup by the game's tables).</summary>
        [Fact]
        public void RankChangeAndAwardsComeOnLaterDays()
        {
            using (GameRun.Server server = new GameRun.Server())
            {
                Days(server, ((int)System.DayOfWeek.Tuesday - (int)System.DateTime.Now.DayOfWeek + 7) % 7);
                SignIn(server);
                string mine = Application.persistentDataPath;
                Http.RequestTrackResult(1500);
                Assert.True(GameRun.WaitFor(() => Player.iLocal_new == 1));
                SignIn(server);
                Http.RequestTrackResult(1600);
                Assert.True(GameRun.WaitFor(() => Player.iLocal_new == 1));

                Application.persistentDataPath = mine;
                SignIn(server, keepSave: true);
                Http.RequestUserRankChange_new();
                Assert.True(GameRun.WaitFor(() => GameRun.Window<UIRankDown>(WindowType.UIRankDown) != null));
                UIRankDown down = GameRun.Window<UIRankDown>(WindowType.UIRankDown);
                Assert.Equal(new[] { "2", "1", "2", "1" }, new[] { down.lableLocal.text, down.lbleLocalDown.text, down.lableGloble.text, down.lableGlobleDown.text });
                GameRun.Do("click UIRankDown(Clone)/Father/BtnClose", "wait 0.5");

                Days(server, 1);
                Http.RequestCalulateAward_new();
                Assert.True(GameRun.WaitFor(() => GameRun.Window<RankTotalCtrl>(WindowType.Ranklist) != null && Http.bNewDeal));
                GameRun.Wait(0.5f);
                Assert.True(GameRun.Window<RankTotalCtrl>(WindowType.Ranklist).spriteDailyAwardWarm.gameObject.activeSelf);
                Assert.Null(GameRun.Window<UIRankGetReward>(WindowType.UIRankAward));
                GameRun.Do("click Ranklist(Clone)/Father/BtnBaoxiang");
                Assert.True(GameRun.WaitFor(() => GameRun.Window<UIRankGetRewardDay>(WindowType.UIRankAwardDay) != null));
                UIRankGetRewardDay day = GameRun.Window<UIRankGetRewardDay>(WindowType.UIRankAwardDay);
                Assert.Equal(new[] { "2", "20", "UI_Icon_Diamonds" }, new[] { day.lableLocalRank.text, day.lableRewardValue.text, day.spriteRewardType.spriteName });
                Assert.Equal(20, Player.GetPlayerDiamonld());
                GameRun.Do("click UIRankAwardDay(Clone)/Father/BtnClose", "click Ranklist(Clone)/Father/BtnClose", "wait 0.5");

                Days(server, 6);
                Http.RequestCalulateAward_new();
                Assert.True(GameRun.WaitFor(() => GameRun.Window<UIRankGetReward>(WindowType.UIRankAward) != null));
                UIRankGetReward week = GameRun.Window<UIRankGetReward>(WindowType.UIRankAward);
                Assert.Equal(new[] { "2", "2", "X20", "超级巨星" }, new[] { week.lableLocalRank.text, week.lableGlobleRank.text, week.lableRewardValue.text, week.lableChenghao.text });
                Assert.Equal(40, Player.GetPlayerDiamonld());
                Assert.Empty(GameRun.Errors());
            }
        }
    }
}
