/*
 * Tests the daily check-in card window. One test runs it end to end against a local test server,
 * advancing the server's day and counting the messages sent per tap. The other opens the window
 * directly and feeds results through AddOne. Owned takes a snapshot of gold, diamonds and four
 * prop counts, and Shown reads a flipped card's icon and number as an index into that snapshot and
 * an amount, so the expected totals can be built from what the cards show.
 */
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
    public class CheckInTests
    {
        /// <summary>
        /// The order matters: an icon at position i matches position i − 1 in Owned, so gold maps
        /// to 0, diamonds to 1 and the four prop icons to 2 through 5.
        /// </summary>
        static readonly string[] icons = { "", "UI_Icon_Gold", "UI_Icon_Diamonds", "UI_icon_an", "UI_icon_wan", "UI_icon_nuan", "UI_icon_nao" };
        static readonly EGamePropType[] props = { EGamePropType.Prop_addtime, EGamePropType.Prop_perfectend, EGamePropType.Prop_warmplace, EGamePropType.Prop_badman };

        static int[] Owned()
        {
            PlayerInfo p = CxSingleton<PlayerInfo>.Instance;
            // The order is gold, diamonds, then the props in the order of the props array, so the
            // badman count is at index 5.
            return new[] { p.GetPlayerGoldNumber(), p.GetPlayerDiamonld() }.Concat(props.Select(t => p.GetPropNoByType(t))).ToArray();
        }

        /// <summary>The award a flipped card shows, as the index into Owned() and the amount.</summary>
        static int[] Shown(string card)
        {
            int type = System.Array.IndexOf(icons, Player.Find(card + "/Award/Icon").GetComponent<UISprite>().spriteName);
            string n = Player.Find(card + "/Award/Number").GetComponent<UILabel>().text;
            // A card with a blank number label is counted as one item.
            return new[] { type - 1, n == "" ? 1 : int.Parse(n) };
        }

        /// <summary>J11: on the second day in a row the server allows two flips; each tap asks the server once (a second tap before the reply asks nothing) and shows its reward, the last one credits both once and the window closes.</summary>
        [Fact]
        public void FlipsAskTheServerAndTheLastCreditsAllOnce()
        {
            using (GameRun.Server server = new GameRun.Server())
            {
                GameRun.Start(server.url);
                Assert.True(GameRun.WaitFor(() => SingletonMono<BCNet.BCGameHttp>.Instance.strSession != ""));
                // Moving the test server on by one day before restarting with the same save turns
                // this into the second check-in day in a row.
                new System.Net.Http.HttpClient().GetStringAsync(server.url + "adddays?n=1").Wait();
                GameRun.StartOnTheMap(server.url, keepSave: true);
                Assert.True(GameRun.WaitFor(() => GameRun.Find<UIGameTitleCtrl>() != null && SingletonMono<BCNet.BCGameHttp>.Instance.bCanCheckIn && SingletonMono<BCNet.BCGameHttp>.Instance.bNewDeal));
                GameRun.Do("click GameTitle(Clone)/BtnStart", "wait 0.2");

                UICheckIn checkIn = GameRun.Find<UICheckIn>();
                Assert.Equal("2", checkIn.lableLeft.text);
                // The window holds one award of each of the six types.
                Assert.Equal(Enumerable.Range(1, 6).Select(i => (ECheckInAwardType)i), checkIn.listItemInfo.Select(i => i.awardType).OrderBy(t => t));
                int[] before = Owned();
                const string card1 = "CheckIn(Clone)/Father/Cards/Card1/CheckInItem(Clone)", card2 = "CheckIn(Clone)/Father/Cards/Card2/CheckInItem(Clone)";
                int msgs = SingletonMono<BCNet.BCGameHttp>.Instance.iMsgId;
                // A double tap must produce only one new message, since the second tap arrives
                // before the reply.
                GameRun.Do("click " + card1, "click " + card1);
                Assert.Equal(msgs + 1, SingletonMono<BCNet.BCGameHttp>.Instance.iMsgId);
                Assert.True(GameRun.WaitFor(() => checkIn.lableLeft.text == "1"));
                int[] first = Shown(card1);
                // The first reward is only shown; nothing is credited until the last allowed flip.
                Assert.Equal(before, Owned());
                // Tapping an already flipped card does not use up a flip.
                GameRun.Do("click " + card1, "wait 0.3");
                Assert.Equal("1", checkIn.lableLeft.text);

                GameRun.Do("click " + card2);
                Assert.True(GameRun.WaitFor(() => checkIn.lableLeft.text == "0"));
                int[] second = Shown(card2);
                int[] expected = (int[])before.Clone();
                expected[first[0]] += first[1];
                expected[second[0]] += second[1];
                // The last flip credits both shown rewards.
                Assert.Equal(expected, Owned());
                Assert.False(SingletonMono<BCNet.BCGameHttp>.Instance.bCanCheckIn);
                GameRun.Wait(4f);
                Assert.Null(GameRun.Find<UICheckIn>());
                // After the window closes, the totals are unchanged, so nothing was credited
                // twice.
                Assert.Equal(expected, Owned());
                Assert.Empty(GameRun.Errors());
            }
        }

        /// <summary>The rule: each flip adds its reward to the totals; the flip that uses the last allowed one credits them all, and the window closes 3.5 s later.</summary>
        [Fact]
        public void OnlyTheLastAllowedFlipCreditsTheTotals()
        {
            GameRun.Restart();
            SingletonMono<StaticWorldObject>.Instance.Init();
            PlayerInfo player = CxSingleton<PlayerInfo>.Instance;
            // With three flips allowed, the third AddOne is the one that credits everything.
            player.iCheckInLeftTime = 3;
            Window window = CxSingleton<WindowManager>.Instance.OpenNewWindow(WindowType.CheckIn);
            window.Open();
            UICheckIn checkIn = GameRun.Find<UICheckIn>();
            int[] before = Owned();
            checkIn.AddOne(new CheckInItemInfo { awardType = ECheckInAwardType.AwardType_Gold, iValue = 300 });
            checkIn.AddOne(new CheckInItemInfo { awardType = ECheckInAwardType.AwardType_Gold, iValue = 200 });
            Assert.Equal(before, Owned());
            checkIn.AddOne(new CheckInItemInfo { awardType = ECheckInAwardType.AwardType_badman, iValue = 2 });
            // Both gold rewards arrive together, 300 + 200 = 500, along with the two badman props,
            // while diamonds stay the same.
            Assert.Equal(before[0] + 500, player.GetPlayerGoldNumber());
            Assert.Equal(before[5] + 2, player.GetPropNoByType(EGamePropType.Prop_badman));
            Assert.Equal(before[1], player.GetPlayerDiamonld());
            GameRun.Wait(4f);
            Assert.Null(GameRun.Find<UICheckIn>());
        }
    }
}
