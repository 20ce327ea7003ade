/*
 * Talks to the game server. Each RequestX method fills a WWWForm with its values and starts
 * SendRequest as a coroutine, which adds the action code, session and message id, posts the form,
 * decodes the JSON reply and calls the matching ReceiveX with the data, or with null when the
 * server can't be reached or reports a non-success status. Each receiver decides what null means:
 * most do nothing, while some fall back to local time or report failure to the window that asked.
 * Receivers write results into PlayerInfo and refresh game windows found through WindowManager,
 * opening modal windows for awards and rank changes. strSession, set by the sign-in reply and sent
 * with every request, plus the message and waiting counters, are shared by all requests.
 */
using UnityEngine;
using System;
using System.Collections;
using EvvaRo;
using MelsaNo;
using JalreTia;
using Jaltalia.Common;
using LitJson;
using CodeStage.AntiCheat.ObscuredTypes;

namespace BCNet
{
    /// <summary>
    /// The game's client of its server. Each request is a form posted with WWW (action code, session,
    /// message id and the request's values); the JSON reply is handed to the game's own code. When the
    /// server does not answer, bNetCont turns false and the game goes on offline.
    /// </summary>
    public class BCGameHttp : SingletonMono<BCGameHttp>, IUnDestroyable
    {
        //服务器地址：测试服和外网服
        public string strServerUrl = "http://127.0.0.1:8090/";
        /// <summary>
        /// The address actually used is chosen when each request is sent, from bConnectOut.
        /// </summary>
        public string strServerUrlOut = "http://127.0.0.1:8090/";
        //是否连接外网服
        public bool bConnectOut = false;

        //服务器是否连通
        public bool bNetCont = false;
        //今天是否可以签到
        public bool bCanCheckIn = false;
        //没有等待回包的请求
        public bool bNewDeal = true;

        /// <summary>
        /// Empty until a sign-in reply arrives, so any request sent before then carries an empty
        /// session.
        /// </summary>
        public string strSession = string.Empty;
        /// <summary>
        /// Incremented before every request and never reset, so the ids in one run count up from 1.
        /// </summary>
        public int iMsgId = 0;

        //等待回包的请求数
        private int iWaiting = 0;

        /// <summary>
        /// Called once per request, with the reply object or with null on any failure.
        /// </summary>
        private delegate void OnReply(JsonData data);

        #region 请求

        /// <summary>
        /// Sends the same form and uses the same handler as RequestSingIn; only the action code
        /// differs.
        /// </summary>
        public void InitNet()
        {
            StartCoroutine(SendRequest(EHttp_Action.EHttpAction_loginin, SignInForm(), ReceiveSignIn));
        }

        public void RequestSingIn()
        {
            StartCoroutine(SendRequest(EHttp_Action.EHttpAction_signin, SignInForm(), ReceiveSignIn));
        }

        public void GetInterNetTime()
        {
            // Shares its action with RequestServerTimeNow_new; only the handler differs, so the
            // same reply feeds the health calculation here.
            StartCoroutine(SendRequest(EHttp_Action.EHttpAction_requestservernow, new WWWForm(), ReceiveInterNetTime));
        }

        public void RequestServerTimeNow_new()
        {
            StartCoroutine(SendRequest(EHttp_Action.EHttpAction_requestservernow, new WWWForm(), ReceiveServerTimeNow));
        }

        /// <summary>
        /// Tells the server about a charge; the reply goes to the local pay controller, which gets
        /// a busy code when the server can't be reached.
        /// </summary>
        public void RequestSubdiamond(int point, string sdkType, string orderId)
        {
            WWWForm form = new WWWForm();
            form.AddField("point", point.ToString());
            form.AddField("sdktype", sdkType);
            form.AddField("orderid", orderId);
            StartCoroutine(SendRequest(EHttp_Action.EHttpAction_subdiamond, form, ReceiveSubdiamond));
        }

        public void RequestChangeName(string strName, int iNameGroup)
        {
            WWWForm form = new WWWForm();
            form.AddField("name", strName);
            form.AddField("namegroup", iNameGroup.ToString());
            StartCoroutine(SendRequest(EHttp_Action.EHttpAction_changename, form, ReceiveChangeName));
        }

        public void RequestBuyItem(int type, int count)
        {
            //钻石商品的价格，金币商品在本地付款
            int iPrice = 0;
            // Takes the price of the first mall item of this type paid in diamonds; gold items, or
            // a type not in the mall, send a price of 0.
            foreach (GoodBaseInfo info in SingletonMono<StaticMallMgr>.Instance.items)
            {
                if (info != null && (int)info.type == type && info.payType == EPaymentType.Payment_Diamond)
                {
                    iPrice = (int)info.fPrice;
                    break;
                }
            }
            WWWForm form = new WWWForm();
            form.AddField("type", type.ToString());
            form.AddField("count", count.ToString());
            form.AddField("price", iPrice.ToString());
            // The closure keeps type, so the reply can be routed to the window that started this
            // purchase.
            StartCoroutine(SendRequest(EHttp_Action.EHttpAction_buyitem, form, delegate(JsonData data) { ReceiveBuyItem(type, data); }));
        }

        public void RequestGetAGoodName()
        {
            StartCoroutine(SendRequest(EHttp_Action.EHttpAction_getagoodname, new WWWForm(), ReceiveGetAGoodName));
        }

        public void RequestChangeheadtype(int iHeadType)
        {
            WWWForm form = new WWWForm();
            form.AddField("headtype", iHeadType.ToString());
            StartCoroutine(SendRequest(EHttp_Action.EHttpAction_changeheadtype, form, ReceiveChangeheadtype));
        }

        public void RequestCheckin_new()
        {
            StartCoroutine(SendRequest(EHttp_Action.EHttpAction_checkin, new WWWForm(), ReceiveCheckin));
        }

        /// <summary>
        /// Asks for the local group ranking; ReceiveLocalRank handles the reply.
        /// </summary>
        public void RequestSetGroupService()
        {
            StartCoroutine(SendRequest(EHttp_Action.EHttpAction_querylocalrank, new WWWForm(), ReceiveLocalRank));
        }

        public void RequestTrackResult(int iScore)
        {
            WWWForm form = new WWWForm();
            form.AddField("score", iScore.ToString());
            StartCoroutine(SendRequest(EHttp_Action.EHttpAction_trackresult, form, ReceiveTrackResult));
        }

        public void RequestQueryuserinfo(string strId)
        {
            WWWForm form = new WWWForm();
            form.AddField("userid", strId);
            StartCoroutine(SendRequest(EHttp_Action.EHttpAction_requestPlayerInfo, form, ReceiveQueryuserinfo));
        }

        public void RequestRankList()
        {
            StartCoroutine(SendRequest(EHttp_Action.EHttpAction_querygloblerank, new WWWForm(), ReceiveGlobleRank));
        }

        public void RequestWeekawards()
        {
            StartCoroutine(SendRequest(EHttp_Action.EHttpAction_weekawards, new WWWForm(), ReceiveWeekawards));
        }

        public void RequestRankawardlefttime()
        {
            StartCoroutine(SendRequest(EHttp_Action.EHttpAction_rankawardlefttime, new WWWForm(), ReceiveRankawardlefttime));
        }

        public void RequestCalulateAward_new()
        {
            StartCoroutine(SendRequest(EHttp_Action.EHttpAction_calulateaward, new WWWForm(), ReceiveCalulateAward));
        }

        public void RequestUserRankChange_new()
        {
            StartCoroutine(SendRequest(EHttp_Action.EHttpAction_userRankChange, new WWWForm(), ReceiveUserRankChange));
        }

        public void RequestDailyawards_new()
        {
            StartCoroutine(SendRequest(EHttp_Action.EHttpAction_DailyRwd, new WWWForm(), ReceiveDailyawards));
        }

        #endregion

        #region 收包

        //登陆和签到：会话、玩家id和玩家数据
        void ReceiveSignIn(JsonData data)
        {
            // With no reply nothing changes, and the old session stays in use.
            if (data == null)
            {
                return;
            }
            // The session goes on every later request, and the stored id is what SignInForm sends
            // on the next sign-in.
            strSession = (string)data["session"];
            ObscuredPrefs.SetString("id", (string)data["id"]);
            PlayerInfo player = CxSingleton<PlayerInfo>.Instance;
            player.InitPlayerId();
            // An empty name from the server keeps the name already on the player.
            if ((string)data["name"] != string.Empty)
            {
                player.strPlayerName = (string)data["name"];
            }
            player.SetHeadType((EHeadType)(int)data["headtype"]);
            player.UpdatePlayerDiamond((int)data["diamond"]);
            // The int from JSON is reinterpreted as uint, so -1 becomes 0xFFFFFFFF with every flag
            // bit set.
            player.ModuleRegFlag = (uint)(int)data["moduleregflag"];
            player.iCheckInLeftTime = (int)data["checkinlefttime"];
            player.iBattleLeftTime = (int)data["battlelefttime"];
            // Only the value 1 counts as true, for both flags.
            player.bDailyAward = (int)data["dailyaward"] == 1;
            bCanCheckIn = (int)data["cancheckin"] == 1;
        }

        //服务器时间（秒）用来计算体力；没有网络时用本机时间
        void ReceiveInterNetTime(JsonData data)
        {
            if (data == null)
            {
                CxSingleton<PlayerInfo>.Instance.RefreshHealthAddTime();
                return;
            }
            // The server time comes as seconds since the Unix epoch and is turned into local time
            // before use.
            CxSingleton<PlayerInfo>.Instance.CalulateHealthAdd(UnixToLocal((int)data["time"]));
        }

        //首充标志
        void ReceiveServerTimeNow(JsonData data)
        {
            if (data == null)
            {
                return;
            }
            // The flag is stored even when no diamond window is open; the refresh happens only if
            // it is.
            CxSingleton<PlayerInfo>.Instance.ModuleRegFlag = (uint)(int)data["moduleregflag"];
            UIDiamonld diamonld = GetWindowCom<UIDiamonld>(WindowType.MallGotDiamonld);
            if (diamonld != null)
            {
                // Each of the four diamond packs is refreshed so its display follows the new flag.
                diamonld.RefreshInfoByType(EGamePropType.Prop_diamond_1);
                diamonld.RefreshInfoByType(EGamePropType.Prop_diamond_2);
                diamonld.RefreshInfoByType(EGamePropType.Prop_diamond_3);
                diamonld.RefreshInfoByType(EGamePropType.Prop_diamond_4);
            }
        }

        //订单结果；没有网络时订单保留，稍后重发
        void ReceiveSubdiamond(JsonData data)
        {
            if (data == null)
            {
                SingletonMono<BridavexLocalPayCtrl>.Instance.ReceiveOrderSyncMsg(SF_SDKChargeCode.NETWORKBUSY);
                return;
            }
            // On a reply, the diamond total and flags from the server replace the local values
            // before the order result code is passed on.
            CxSingleton<PlayerInfo>.Instance.UpdatePlayerDiamond((int)data["diamond"]);
            CxSingleton<PlayerInfo>.Instance.ModuleRegFlag = (uint)(int)data["moduleregflag"];
            SingletonMono<BridavexLocalPayCtrl>.Instance.ReceiveOrderSyncMsg((SF_SDKChargeCode)(int)data["code"]);
        }

        void ReceiveChangeName(JsonData data)
        {
            if (data == null)
            {
                return;
            }
            // The name and the "setname" marker are saved only on success, but the name window
            // gets the result in every case.
            EChangeNameResult result = (EChangeNameResult)(int)data["result"];
            if (result == EChangeNameResult.ChgName_Success)
            {
                ObscuredPrefs.SetInt("setname", 1);
                CxSingleton<PlayerInfo>.Instance.strPlayerName = (string)data["name"];
            }
            UIRankName rankName = GetWindowCom<UIRankName>(WindowType.SetName);
            if (rankName != null)
            {
                rankName.ResetNameResult(result);
            }
        }

        //购买结果交给发起购买的界面；没有网络时购买失败
        void ReceiveBuyItem(int type, JsonData data)
        {
            // Unlike most receivers, this one still notifies the window when there is no reply,
            // reporting failure.
            bool bSuccess = false;
            if (data != null)
            {
                // Diamonds and battles left are taken from every reply, even when result is not 1.
                bSuccess = (int)data["result"] == 1;
                CxSingleton<PlayerInfo>.Instance.UpdatePlayerDiamond((int)data["diamond"]);
                CxSingleton<PlayerInfo>.Instance.iBattleLeftTime = (int)data["battlelefttime"];
            }
            // Routes by item: the life item goes to UIBuyLife, gold packs 1 to 5 to UICoin, and
            // every other type to UIBuyProp, with Prop_battle_full also notifying the ranking
            // window first.
            switch ((EGamePropType)type)
            {
                case EGamePropType.Prop_tili:
                    UIBuyLife buyLife = GetWindowCom<UIBuyLife>(WindowType.BuyPropLife);
                    if (buyLife != null)
                    {
                        buyLife.ReceiveServerMsg(bSuccess);
                    }
                    break;
                case EGamePropType.Prop_gold_1:
                case EGamePropType.Prop_gold_2:
                case EGamePropType.Prop_gold_3:
                case EGamePropType.Prop_gold_4:
                case EGamePropType.Prop_gold_5:
                    UICoin coin = GetWindowCom<UICoin>(WindowType.MallGotGold);
                    if (coin != null)
                    {
                        coin.ReceiveServerMsg(bSuccess);
                    }
                    break;
                default:
                    if ((EGamePropType)type == EGamePropType.Prop_battle_full)
                    {
                        RankTotalCtrl rank = GetWindowCom<RankTotalCtrl>(WindowType.Ranklist);
                        if (rank != null)
                        {
                            rank.ReceiveServerMsg(bSuccess);
                        }
                    }
                    UIBuyProp buyProp = GetWindowCom<UIBuyProp>(WindowType.BuyProp);
                    if (buyProp != null)
                    {
                        buyProp.ReceiveServerMsg(bSuccess);
                    }
                    break;
            }
        }

        void ReceiveGetAGoodName(JsonData data)
        {
            if (data == null)
            {
                return;
            }
            UIRankName rankName = GetWindowCom<UIRankName>(WindowType.SetName);
            if (rankName != null)
            {
                rankName.RefreshNewName((string)data["name"], (int)data["namegroup"]);
            }
        }

        void ReceiveChangeheadtype(JsonData data)
        {
            if (data == null)
            {
                return;
            }
            CxSingleton<PlayerInfo>.Instance.SetHeadType((EHeadType)(int)data["headtype"]);
            UIGameSetting setting = GetWindowCom<UIGameSetting>(WindowType.Main_GameSetting);
            if (setting != null)
            {
                setting.RefreshPlayerHeadImg();
            }
        }

        //翻开一张签到卡片
        void ReceiveCheckin(JsonData data)
        {
            // Only a reply with result 1 changes anything; other results are dropped like a
            // failure.
            if (data == null || (int)data["result"] != 1)
            {
                return;
            }
            CxSingleton<PlayerInfo>.Instance.iCheckInLeftTime = (int)data["checkinlefttime"];
            bCanCheckIn = (int)data["cancheckin"] == 1;
            UICheckIn checkIn = GetWindowCom<UICheckIn>(WindowType.CheckIn);
            if (checkIn != null)
            {
                checkIn.ReceiveCheckInMsg((int)data["type"], (int)data["number"]);
            }
        }

        //小组排行
        void ReceiveLocalRank(JsonData data)
        {
            if (data == null)
            {
                return;
            }
            // The daily-award flag is updated even when the ranking window is closed; the list is
            // rebuilt only when it is open.
            CxSingleton<PlayerInfo>.Instance.bDailyAward = (int)data["dailyaward"] == 1;
            RankTotalCtrl rank = GetWindowCom<RankTotalCtrl>(WindowType.Ranklist);
            if (rank != null)
            {
                rank.listInfosLocal.Clear();
                // The local list is replaced in full, so an empty list from the server empties the
                // window.
                for (int i = 0; i < data["list"].Count; i++)
                {
                    rank.listInfosLocal.Add(ToCellInfo(data["list"][i]));
                }
                rank.RefreshLocalGroup();
                rank.RefreshLocalRedLittle();
            }
        }

        //全球排行和自己的排名
        void ReceiveGlobleRank(JsonData data)
        {
            if (data == null)
            {
                return;
            }
            RankTotalCtrl rank = GetWindowCom<RankTotalCtrl>(WindowType.Ranklist);
            if (rank != null)
            {
                // The global list is replaced, and the Ex list holds just one entry: the player's
                // own row from "me".
                rank.listInfosGloble.Clear();
                for (int i = 0; i < data["list"].Count; i++)
                {
                    rank.listInfosGloble.Add(ToCellInfo(data["list"][i]));
                }
                rank.listInfosGlobleEx.Clear();
                rank.listInfosGlobleEx.Add(ToCellInfo(data["me"]));
                rank.bDoneReqGloble = true;
                rank.RefreshGlobleGroup();
            }
        }

        //一次排行赛的结果
        void ReceiveTrackResult(JsonData data)
        {
            if (data == null)
            {
                return;
            }
            PlayerInfo player = CxSingleton<PlayerInfo>.Instance;
            // Old and new positions are kept for the share view; "bigger" means a lower place.
            player.iLocal_old = (int)data["localold"];
            player.iLocal_new = (int)data["localnew"];
            player.iGloble_old = (int)data["globleold"];
            player.iGloble_new = (int)data["globlenew"];
            player.iBattleLeftTime = (int)data["battlelefttime"];
            // Counts today's ranked battles after the results are stored.
            player.TodayRankBattleTimesAdd();
            //回到关卡界面时显示这次战绩
            CxSingleton<BattleMgr>.Instance.bOpenRankShare = true;
        }

        void ReceiveQueryuserinfo(JsonData data)
        {
            if (data == null)
            {
                return;
            }
            // Numbers are turned into strings here because the info holds them for display.
            RankViewCellInfo info = new RankViewCellInfo();
            info.strID = (string)data["id"];
            info.strName = (string)data["name"];
            info.headType = (EHeadType)(int)data["headtype"];
            info.strMaxScoreWeek = ((int)data["maxweek"]).ToString();
            info.strMaxScoreAll = ((int)data["maxall"]).ToString();
            info.strdiamond_cup = ((int)data["diamond_cup"]).ToString();
            info.strplatina_cup = ((int)data["platina_cup"]).ToString();
            info.strgold_cup = ((int)data["gold_cup"]).ToString();
            info.strsilver_cup = ((int)data["silver_cup"]).ToString();
            info.strcopper_cup = ((int)data["copper_cup"]).ToString();
            info.strwood_cup = ((int)data["wood_cup"]).ToString();
            RankTotalCtrl rank = GetWindowCom<RankTotalCtrl>(WindowType.Ranklist);
            if (rank != null)
            {
                // Entries are appended, never replaced, and the player window below opens whether
                // or not the ranking window is open.
                rank.listInfoPlayerInfo.Add(info);
            }
            Window window = OpenModalWindow(WindowType.RankPlayerInfo);
            if (window != null)
            {
                RankPlayerInfo component = window.gameObject.GetComponent<RankPlayerInfo>();
                if (component != null)
                {
                    component.RefreshInfo(info);
                }
            }
        }

        //上周的奖励
        void ReceiveWeekawards(JsonData data)
        {
            // Only award = 1 opens the reward window; any other reply is ignored.
            if (data == null || (int)data["award"] != 1)
            {
                return;
            }
            UIRankGetRewardHelper helper = new UIRankGetRewardHelper();
            helper.iGlobleRank = (int)data["globlerank"];
            helper.iLocalRank = (int)data["localrank"];
            helper.iGoldValue = (int)data["gold"];
            helper.iDiamonldValue = (int)data["diamondvalue"];
            helper.iCupType = (int)data["cup"];
            // Gold is added as an amount won, while diamonds are set from the server's total;
            // diamondvalue is only shown in the window.
            CxSingleton<PlayerInfo>.Instance.AddPlayerGoldNumber(helper.iGoldValue);
            CxSingleton<PlayerInfo>.Instance.UpdatePlayerDiamond((int)data["diamond"]);
            Window window = OpenModalWindow(WindowType.UIRankAward);
            if (window != null)
            {
                UIRankGetReward component = window.gameObject.GetComponent<UIRankGetReward>();
                if (component != null)
                {
                    component.RefreshRewardInfo(helper);
                }
            }
        }

        void ReceiveRankawardlefttime(JsonData data)
        {
            if (data == null)
            {
                return;
            }
            RankTotalCtrl rank = GetWindowCom<RankTotalCtrl>(WindowType.Ranklist);
            if (rank != null)
            {
                rank.RefreshAwardTime((int)data["week"], (int)data["day"]);
            }
        }

        //打开排行榜
        void ReceiveCalulateAward(JsonData data)
        {
            if (data == null)
            {
                return;
            }
            CxSingleton<PlayerInfo>.Instance.bDailyAward = (int)data["dailyaward"] == 1;
            OpenModalWindow(WindowType.Ranklist);
        }

        //排名下降时提示
        void ReceiveUserRankChange(JsonData data)
        {
            if (data == null)
            {
                return;
            }
            int iOldL = (int)data["localold"];
            int iNewL = (int)data["localnew"];
            int iOldG = (int)data["globleold"];
            int iNewG = (int)data["globlenew"];
            // A larger rank number means a lower place, and 0 means there was no earlier rank.
            // Local 3 to 5 opens the window; 0 to 5 or 5 to 3 does not, and a drop in either list
            // is enough.
            if ((iOldL > 0 && iNewL > iOldL) || (iOldG > 0 && iNewG > iOldG))
            {
                Window window = OpenModalWindow(WindowType.UIRankDown);
                if (window != null)
                {
                    UIRankDown component = window.gameObject.GetComponent<UIRankDown>();
                    if (component != null)
                    {
                        component.RefreshInfo(iOldL, iNewL, iOldG, iNewG);
                    }
                }
            }
        }

        //昨天的小组奖励
        void ReceiveDailyawards(JsonData data)
        {
            if (data == null)
            {
                return;
            }
            // Any reply clears the pending daily award, even one whose result is not 1.
            CxSingleton<PlayerInfo>.Instance.bDailyAward = false;
            if ((int)data["result"] == 1)
            {
                int type = (int)data["type"];
                int number = (int)data["number"];
                // Type 1 means a diamond reward, taken as the server's total; any other type adds
                // number as gold.
                if (type == 1)
                {
                    CxSingleton<PlayerInfo>.Instance.UpdatePlayerDiamond((int)data["diamond"]);
                }
                else
                {
                    CxSingleton<PlayerInfo>.Instance.AddPlayerGoldNumber(number);
                }
                Window window = OpenModalWindow(WindowType.UIRankAwardDay);
                if (window != null)
                {
                    UIRankGetRewardDay component = window.gameObject.GetComponent<UIRankGetRewardDay>();
                    if (component != null)
                    {
                        component.RefreshRewardInfo(type, number, (int)data["paiming"]);
                    }
                }
            }
            // The ranking window's marker is refreshed whether or not a reward was given.
            RankTotalCtrl rank = GetWindowCom<RankTotalCtrl>(WindowType.Ranklist);
            if (rank != null)
            {
                rank.RefreshLocalRedLittle();
            }
        }

        #endregion

        /// <summary>
        /// Sends the stored player id (empty if none yet), the local diamond count and the head
        /// type as an int.
        /// </summary>
        WWWForm SignInForm()
        {
            WWWForm form = new WWWForm();
            form.AddField("id", ObscuredPrefs.GetString("id", string.Empty));
            form.AddField("diamond", CxSingleton<PlayerInfo>.Instance.GetPlayerDiamonld().ToString());
            form.AddField("headtype", ((int)CxSingleton<PlayerInfo>.Instance.GetHeadType()).ToString());
            return form;
        }

        IEnumerator SendRequest(EHttp_Action action, WWWForm form, OnReply onReply)
        {
            // The id is raised before it is written, so the first request sends 1; the fields are
            // added to the form the caller passed in.
            iMsgId++;
            form.AddField("action", ((int)action).ToString());
            form.AddField("session", strSession);
            form.AddField("msgid", iMsgId.ToString());
            // While any request is waiting, bNewDeal stays false; it turns true again only when
            // the last reply is in. With two requests out, the first reply takes iWaiting from 2
            // to 1 and bNewDeal stays false.
            iWaiting++;
            bNewDeal = false;

            WWW www = new WWW(bConnectOut ? strServerUrlOut : strServerUrl, form);
            yield return www;

            iWaiting--;
            bNewDeal = (iWaiting == 0);
            // A transport error marks the server as unreachable and hands the receiver null.
            if (www.error != null)
            {
                Debug.Log("服务器没有连通: " + action + " " + www.error);
                bNetCont = false;
                onReply(null);
                yield break;
            }
            // Any answer at all marks the server as reachable, even one whose status is an error.
            bNetCont = true;
            JsonData data = JsonMapper.ToObject(www.text);
            int iStatus = (int)data["status"];
            // A non-success status also reaches the receiver as null, so receivers can't tell it
            // apart from no connection.
            if (iStatus != (int)EStatusCode.TIP_SERVER_ERROR_Success)
            {
                Debug.Log("服务器返回错误: " + action + " " + (EStatusCode)iStatus);
                onReply(null);
                yield break;
            }
            onReply(data);
        }

        /// <summary>
        /// Returns null when WindowManager has no window of that type or its object is gone, so
        /// receivers update only windows that exist.
        /// </summary>
        T GetWindowCom<T>(WindowType type) where T : MonoBehaviour
        {
            Window window = CxSingleton<WindowManager>.Instance.GetWindow(type);
            if (window != null && window.gameObject != null)
            {
                return window.gameObject.GetComponent<T>();
            }
            return null;
        }

        /// <summary>
        /// Opens the window as modal with no opening animation style; returns null if WindowManager
        /// could not create it.
        /// </summary>
        Window OpenModalWindow(WindowType type)
        {
            Window window = CxSingleton<WindowManager>.Instance.OpenNewWindow(type, Window.Modal);
            if (window != null)
            {
                window.style = WindowActionStyle.None;
                window.Open();
            }
            return window;
        }

        static DateTime UnixToLocal(int iSeconds)
        {
            // Counts seconds from midnight UTC at the Unix epoch, then converts to the machine's
            // local zone.
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(iSeconds).ToLocalTime();
        }

        /// <summary>
        /// Turns one ranking row into a cell, keeping the score both as a number and as display
        /// text.
        /// </summary>
        static RankViewCellInfo ToCellInfo(JsonData row)
        {
            RankViewCellInfo info = new RankViewCellInfo();
            info.strID = (string)row["id"];
            info.strName = (string)row["name"];
            info.headType = (EHeadType)(int)row["headtype"];
            info.iScore = (int)row["score"];
            info.strScore = info.iScore.ToString();
            info.iRanking = (int)row["rank"];
            return info;
        }
    }
}
