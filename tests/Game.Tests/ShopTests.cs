/*
 * Tests buying in the gold shop, the diamond shop and the starter pack against a test server, with
 * the pay answer chosen through JavaForSDK.bNextPayPaid. Map brings each test to the level map
 * with a session and the top bar open. Click sends OnClick straight to a child of a window, and
 * Window reads open windows from WindowManager. Each test checks gold, diamonds, saved flags and
 * open windows after the server exchange; the last one cuts the server off mid-purchase and
 * restarts to follow a kept order until it is credited once.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using EvvaRo;
using JalreTia;
using BCNet;
using MelsaNo;
using CodeStage.AntiCheat.ObscuredTypes;
using com.bridavex.android.utils;

namespace Game.Tests
{
    public class ShopTests
    {
        /// <summary>The level map on a later run, signed in with the server, title passed: the top bar is open.</summary>
        static void Map(string server, int iDiamonds, bool keepSave = false)
        {
            // With keepSave the current save is reused, as in the second run of the last test.
            // Otherwise a fresh save is made with the story marked done and the given diamond
            // count.
            if (!keepSave)
            {
                GameRun.Restart();
                ObscuredPrefs.SetInt("havedoneshowcg", 1);
                ObscuredPrefs.SetInt("PlayerDiamonld", iDiamonds);
            }
            GameRun.Start(server, keepSave: true);
            // Allows up to 60 s for both the map scene and a server session before pressing start.
            Assert.True(GameRun.WaitFor(() => Application.loadedLevelName == "levelshow" && SingletonMono<BCGameHttp>.Instance.strSession != "", 60f));
            GameRun.Wait(0.5f);
            GameRun.Do("click BtnStart");
            // The top bar window and bNewDeal together mark the map as ready for shop clicks.
            Assert.True(GameRun.WaitFor(() => Window(WindowType.LevelShow_top) != null && SingletonMono<BCGameHttp>.Instance.bNewDeal, 30f));
        }

        static void Click(GameObject window, string path)
        {
            // SendMessage calls OnClick on the found child directly, with no pointer event; a
            // wrong path makes Find return null and the access throws.
            window.transform.Find(path).gameObject.SendMessage("OnClick");
            GameRun.Wait(0.1f);
        }

        static GameObject Window(WindowType type)
        {
            Window w = CxSingleton<WindowManager>.Instance.GetWindow(type);
            // Returns null when WindowManager has no window of that type, which lets tests assert
            // that a window has closed.
            return w == null ? null : w.gameObject;
        }

        static string Toasts()
        {
            // Joins the texts of all Toast objects with "|" so Contains can find one message among
            // several.
            return string.Join("|", Object.FindObjectsOfType<Toast>().Select(t => t.label.text));
        }

        /// <summary>
        /// Reads the PlayerInfo singleton fresh on each use, so it follows a restart.
        /// </summary>
        static PlayerInfo Player { get { return CxSingleton<PlayerInfo>.Instance; } }

        /// <summary>J9: a gold pack for diamonds through the server (top bar, gold shop, result), then one with too few diamonds leads on to the diamond shop.</summary>
        [Fact]
        public void GoldPackForDiamondsThroughTheServer()
        {
            using (GameRun.Server server = new GameRun.Server())
            {
                // Starts with 25 diamonds. After one 4000-gold pack 5 remain, so the pack costs 20
                // and the second buy below fails.
                Map(server.url, 25);
                int gold = Player.GetPlayerGoldNumber();
                GameRun.Do("click BtnAddGold");
                UICoin coin = GameRun.Window<UICoin>(WindowType.MallGotGold);
                Assert.NotNull(coin);
                // The cell is picked by its label text; First throws if no cell matches.
                UICoinCell cell = coin.GetComponentsInChildren<UICoinCell>().First(c => c.lableName.text == "4000金币");
                Click(cell.gameObject, "BtnBuy");
                Assert.True(GameRun.WaitFor(() => Window(WindowType.BuyPropResult) != null, 30f));
                Assert.Equal("购买成功", GameRun.Window<UIBuyPropResult>(WindowType.BuyPropResult).lableTitle.text);
                Assert.Equal(gold + 4000, Player.GetPlayerGoldNumber());
                Assert.Equal(5, Player.GetPlayerDiamonld());
                // Confirming closes the result window; the same cell is then bought again.
                Click(Window(WindowType.BuyPropResult), "Father/BtnConfirm");
                Assert.Null(Window(WindowType.BuyPropResult));

                Click(cell.gameObject, "BtnBuy");
                Assert.True(GameRun.WaitFor(() => Window(WindowType.BuyPropResult) != null, 30f));
                UIBuyPropResult result = GameRun.Window<UIBuyPropResult>(WindowType.BuyPropResult);
                Assert.Equal("购买失败", result.lableTitle.text);
                Assert.Equal("钻石不足，可前往兑换商店获得钻石", result.lableContext.text);
                // The failed buy leaves gold at the earlier total, and confirming swaps the gold
                // shop for the diamond shop.
                Assert.Equal(gold + 4000, Player.GetPlayerGoldNumber());
                Click(result.gameObject, "Father/BtnConfirm");
                Assert.Null(Window(WindowType.MallGotGold));
                Assert.NotNull(Window(WindowType.MallGotDiamonld));
                Assert.Empty(GameRun.Errors());
            }
        }

        /// <summary>J9: diamonds for money: the pay SDK stand-in answers unpaid, nothing is credited, the failure toast shows.</summary>
        [Fact]
        public void UnpaidAnswerCreditsNothing()
        {
            using (GameRun.Server server = new GameRun.Server())
            {
                // bNextPayPaid is not set in this test, so the pay answer is unpaid.
                Map(server.url, 0);
                GameRun.Do("click BtnAddDiamonld");
                Assert.True(GameRun.WaitFor(() => SingletonMono<BCGameHttp>.Instance.bNewDeal));
                UIDiamonld shop = GameRun.Window<UIDiamonld>(WindowType.MallGotDiamonld);
                Click(shop.listCell.First(c => c.GetGoodType() == EGamePropType.Prop_diamond_1).gameObject, "BtnBuy");
                GameRun.Wait(0.5f);
                // The failure shows as a toast. No diamonds are added and ModuleRegFlag stays 0,
                // so no first-charge bit is set.
                Assert.Contains("支付失败", Toasts());
                Assert.Equal(0, Player.GetPlayerDiamonld());
                Assert.Equal(0u, Player.ModuleRegFlag);
                Assert.Empty(GameRun.Errors());
            }
        }

        /// <summary>J9: a paid answer set by the test: the order reaches the server, the diamonds arrive and the first-charge mark changes; the starter pack gives its gold and hides its button.</summary>
        [Fact]
        public void PaidAnswerBringsTheDiamonds()
        {
            using (GameRun.Server server = new GameRun.Server())
            {
                Map(server.url, 0);
                GameRun.Do("click BtnAddDiamonld");
                Assert.True(GameRun.WaitFor(() => SingletonMono<BCGameHttp>.Instance.bNewDeal));
                UIDiamonldCell cell = GameRun.Window<UIDiamonld>(WindowType.MallGotDiamonld).listCell.First(c => c.GetGoodType() == EGamePropType.Prop_diamond_1);
                // Before the first charge, the cell offers 53 diamonds with the first-charge
                // wording.
                Assert.Equal("首次充值获得53钻石", cell.lableContext.text);
                // Set just before the click so that the coming pay answer is paid.
                JavaForSDK.bNextPayPaid = true;
                Click(cell.gameObject, "BtnBuy");
                Assert.True(GameRun.WaitFor(() => Player.GetPlayerDiamonld() == 53, 30f));
                // The lowest bit of ModuleRegFlag is the first-charge mark. After it is set, the
                // cell loses its first-charge wording and plain PlayerPrefs holds firstcharge = 1.
                Assert.Equal(1u, Player.ModuleRegFlag & 1u);
                Assert.Equal("获得53钻石", cell.lableContext.text);
                Assert.Equal(1, PlayerPrefs.GetInt("firstcharge"));
                Click(Window(WindowType.MallGotDiamonld), "Father/BtnClose");

                int gold = Player.GetPlayerGoldNumber();
                GameRun.Do("click BtnXinshouLibao");
                UILibao libao = GameRun.Window<UILibao>(WindowType.UILibaoNew);
                Assert.Equal("新手礼包", libao.lableName.text);
                JavaForSDK.bNextPayPaid = true;
                Click(libao.gameObject, "Father/BtnBuy");
                // The starter pack adds 3000 gold; then its window closes, xinshoulibao becomes 1
                // and its top bar button is hidden.
                Assert.True(GameRun.WaitFor(() => Player.GetPlayerGoldNumber() == gold + 3000, 30f));
                Assert.Null(Window(WindowType.UILibaoNew));
                Assert.Equal(1, ObscuredPrefs.GetInt("xinshoulibao"));
                Assert.False(GameRun.Window<UITopFrame>(WindowType.LevelShow_top).objXinshouLibao.activeSelf);
                // After the next server exchange the diamonds are still 53, so the pack leaves
                // them alone.
                Assert.True(GameRun.WaitFor(() => SingletonMono<BCGameHttp>.Instance.bNewDeal));
                Assert.Equal(53, Player.GetPlayerDiamonld());
                Assert.Empty(GameRun.Errors());
            }
        }

        /// <summary>J9: a paid order the server did not confirm (server out of reach) is kept, survives a restart and is sent again on the next pass.</summary>
        [Fact]
        public void UnconfirmedOrderIsSentAgainAndSurvivesARestart()
        {
            using (GameRun.Server server = new GameRun.Server())
            {
                Map(server.url, 0);
                GameRun.Do("click BtnAddDiamonld");
                Assert.True(GameRun.WaitFor(() => SingletonMono<BCGameHttp>.Instance.bNewDeal));
                UIDiamonldCell cell = GameRun.Window<UIDiamonld>(WindowType.MallGotDiamonld).listCell.First(c => c.GetGoodType() == EGamePropType.Prop_diamond_2);
                // Pointing the HTTP client at the offline URL after the shop has loaded makes the
                // payment report fail while the pay answer is still paid.
                SingletonMono<BCGameHttp>.Instance.strServerUrl = "http://127.0.0.1:9/";
                JavaForSDK.bNextPayPaid = true;
                Click(cell.gameObject, "BtnBuy");
                Assert.True(GameRun.WaitFor(() => !SingletonMono<BCGameHttp>.Instance.bNetCont));
                // The 13 s wait covers a resend pass. The order stays saved under NoneReportOrder0
                // with its localorderpoint0 entry, and no diamonds are credited without the
                // server.
                GameRun.Wait(13f);
                Assert.True(ObscuredPrefs.HasKey("NoneReportOrder0"));
                Assert.Equal("02", ObscuredPrefs.GetString("localorderpoint0"));
                Assert.Equal(0, Player.GetPlayerDiamonld());

                // Restarting with the save kept reconnects to the test server. Diamonds are 0 at
                // first and reach 275 once the kept order is sent again.
                Map(server.url, 0, keepSave: true);
                Assert.Equal(0, Player.GetPlayerDiamonld());
                Assert.True(GameRun.WaitFor(() => Player.GetPlayerDiamonld() == 275, 30f));
                // Another 13 s lets a further pass run; the kept order is then removed and the
                // diamonds stay at 275, not credited twice.
                GameRun.Wait(13f);
                Assert.False(ObscuredPrefs.HasKey("NoneReportOrder0"));
                Assert.Equal(275, Player.GetPlayerDiamonld());
                Assert.Empty(GameRun.Errors());
            }
        }
    }
}
