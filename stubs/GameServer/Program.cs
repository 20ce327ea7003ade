// Stand-in for the game's server: answers BCGameHttp's requests from players, names, groups, scores, check-ins and orders kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;

namespace GameServer
{
    public class Player
    {
        public string id;
        public string session;
        public string name = string.Empty;
        public int namegroup;
        public int headtype = 1;
        public int diamond;
        public int group;
        public uint moduleregflag;
        public int lastday = -1;
        public int streak;
        public int checkinleft;
        public bool cancheckin;
        public int battleleft;
        public int lastlocal;
        public int lastgloble;
        public int maxall;
        public int weekclaimed = -1;
        public int dayclaimed = -1;
        public int[] cups = new int[6];
    }

    public static class Program
    {
        // Action codes (MelsaNo.EHttp_Action) and status codes (MelsaNo.EStatusCode) shared with the game.
        const int Success = 10, ParameterError = 11, SessionIdIsKick = 13;
        const int GroupSize = 15, BattleTimes = 5;
        // Diamonds credited per charge point 01..04 (the four diamond packs); the gift packs 05..07 and other points credit none (the game gives their goods itself).
        static readonly int[] packDiamonds = { 0, 53, 275, 1150, 3000 };
        static readonly string[][] namePrefix = {
            new[] { "快手", "闪电", "疾风", "飞速", "灵巧" },
            new[] { "小", "阿", "大", "老", "酷" },
            new[] { "欢乐", "摇滚", "节拍", "旋律", "和声" } };
        static readonly string[] nameSuffix = { "兔", "鹿", "刺猬", "歌手", "鼓手", "琴师", "乐手", "星" };

        static readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
        static readonly List<Player> joinOrder = new List<Player>();
        static readonly Dictionary<int, Dictionary<string, int>> weekScores = new Dictionary<int, Dictionary<string, int>>();
        static readonly Dictionary<int, Dictionary<string, int>> dayScores = new Dictionary<int, Dictionary<string, int>>();
        static readonly HashSet<string> orders = new HashSet<string>();
        static readonly Random random = new Random();
        static int iNextId = 10001;
        static int iGroups;
        static int iAddDays;

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + "/");
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                string reply;
                try
                {
                    reply = Handle(ctx.Request);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    reply = Json(new Dictionary<string, object> { { "status", 14 } });
                }
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        static DateTime Now { get { return DateTime.Now.AddDays(iAddDays); } }
        static int Today { get { return (int)(Now.Date - new DateTime(1970, 1, 1)).TotalDays; } }
        // Weeks start on Monday: day 0 (1970-01-01) was a Thursday.
        static int ThisWeek { get { return (Today + 3) / 7; } }

        static string Handle(HttpListenerRequest req)
        {
            Dictionary<string, string> f = ReadFields(req);
            // Test hook: /adddays?n=1 moves the server's clock on by whole days.
            if (req.Url.AbsolutePath == "/adddays")
            {
                iAddDays += Int(f, "n");
                return Json(new Dictionary<string, object> { { "status", Success }, { "now", Now.ToString("yyyy-MM-dd HH:mm:ss") } });
            }
            int action = Int(f, "action");
            Dictionary<string, object> r = new Dictionary<string, object>();
            r["status"] = Success;
            r["action"] = action;
            r["msgid"] = Int(f, "msgid");
            Console.WriteLine("action " + action + " session " + Str(f, "session"));

            Player p;
            if (action == 100 || action == 101)
            {
                p = SignIn(f);
            }
            else
            {
                string session = Str(f, "session");
                p = players.Values.FirstOrDefault(x => x.session == session && session != string.Empty);
                if (p == null)
                {
                    r["status"] = SessionIdIsKick;
                    return Json(r);
                }
            }
            NewDay(p);

            switch (action)
            {
                case 100: // loginin
                case 101: // signin
                    r["id"] = p.id;
                    r["session"] = p.session;
                    r["name"] = p.name;
                    r["headtype"] = p.headtype;
                    r["diamond"] = p.diamond;
                    r["moduleregflag"] = (int)p.moduleregflag;
                    r["cancheckin"] = p.cancheckin ? 1 : 0;
                    r["checkinlefttime"] = p.checkinleft;
                    r["battlelefttime"] = p.battleleft;
                    r["dailyaward"] = DayAward(p) != null ? 1 : 0;
                    break;
                case 102: // subdiamond
                {
                    string order = Str(f, "orderid");
                    int point = Int(f, "point");
                    if (order == string.Empty)
                    {
                        r["code"] = 2; // FAILED
                    }
                    else if (orders.Contains(order))
                    {
                        r["code"] = 4; // ORDERMULTI
                    }
                    else
                    {
                        orders.Add(order);
                        if (point >= 1 && point < packDiamonds.Length)
                        {
                            p.diamond += packDiamonds[point];
                        }
                        if (point >= 1 && point <= 4)
                        {
                            p.moduleregflag |= 1u << (point - 1);
                        }
                        r["code"] = 1; // SUCC
                    }
                    r["orderid"] = order;
                    r["diamond"] = p.diamond;
                    r["moduleregflag"] = (int)p.moduleregflag;
                    break;
                }
                case 103: // changename
                {
                    string name = Str(f, "name").Trim();
                    int result;
                    if (name == string.Empty) result = 4;
                    else if (name.Length > 6) result = 3;
                    else if (players.Values.Any(x => x != p && x.name == name)) result = 2;
                    else
                    {
                        p.name = name;
                        p.namegroup = Int(f, "namegroup");
                        result = 1;
                    }
                    r["result"] = result;
                    r["name"] = p.name;
                    break;
                }
                case 104: // buyitem
                {
                    int type = Int(f, "type");
                    int price = Int(f, "price");
                    bool ok = price >= 0 && p.diamond >= price;
                    if (ok)
                    {
                        p.diamond -= price;
                        if (type == 16) // Prop_battle_full
                        {
                            p.battleleft = BattleTimes;
                        }
                    }
                    r["result"] = ok ? 1 : 0;
                    r["type"] = type;
                    r["count"] = Int(f, "count");
                    r["diamond"] = p.diamond;
                    r["battlelefttime"] = p.battleleft;
                    break;
                }
                case 105: // getagoodname
                {
                    int group = random.Next(namePrefix.Length);
                    string name = string.Empty;
                    for (int i = 0; i < 50 && (name == string.Empty || players.Values.Any(x => x != p && x.name == name)); i++)
                    {
                        name = namePrefix[group][random.Next(namePrefix[group].Length)] + nameSuffix[random.Next(nameSuffix.Length)];
                        if (i >= 20)
                        {
                            name = name.Substring(0, Math.Min(name.Length, 4)) + random.Next(10, 100);
                        }
                    }
                    r["name"] = name;
                    r["namegroup"] = group;
                    break;
                }
                case 106: // changeheadtype
                {
                    int head = Int(f, "headtype");
                    if (head < 1 || head > 3)
                    {
                        r["status"] = ParameterError;
                        break;
                    }
                    p.headtype = head;
                    r["headtype"] = p.headtype;
                    break;
                }
                case 107: // checkin: draws one card's reward
                {
                    if (p.cancheckin && p.checkinleft > 0)
                    {
                        int type = random.Next(1, 7); // ECheckInAwardType Gold..badman
                        int number = type == 1 ? 100 * random.Next(1, 6) : type == 2 ? random.Next(1, 6) : random.Next(1, 3);
                        if (type == 2)
                        {
                            p.diamond += number;
                        }
                        p.checkinleft--;
                        p.cancheckin = p.checkinleft > 0;
                        r["result"] = 1;
                        r["type"] = type;
                        r["number"] = number;
                    }
                    else
                    {
                        r["result"] = 0;
                        r["type"] = 0;
                        r["number"] = 0;
                    }
                    r["checkinlefttime"] = p.checkinleft;
                    r["cancheckin"] = p.cancheckin ? 1 : 0;
                    break;
                }
                case 109: // requestservernow
                    r["time"] = UnixNow();
                    r["moduleregflag"] = (int)p.moduleregflag;
                    break;
                case 150: // querylocalrank: joins a group, then its week list
                {
                    JoinGroup(p);
                    Dictionary<string, int> week = Scores(weekScores, ThisWeek);
                    List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
                    foreach (Player x in joinOrder.Where(x => x.group == p.group))
                    {
                        list.Add(Row(x, week.ContainsKey(x.id) ? week[x.id] : 0, 0));
                    }
                    r["group"] = p.group;
                    r["list"] = list;
                    r["dailyaward"] = DayAward(p) != null ? 1 : 0;
                    break;
                }
                case 152: // trackresult
                {
                    int score = Int(f, "score");
                    JoinGroup(p);
                    r["localold"] = LocalRank(p, ThisWeek);
                    r["globleold"] = GlobleRank(p, ThisWeek);
                    Best(Scores(weekScores, ThisWeek), p.id, score);
                    Best(Scores(dayScores, Today), p.id, score);
                    p.maxall = Math.Max(p.maxall, score);
                    if (p.battleleft > 0)
                    {
                        p.battleleft--;
                    }
                    p.lastlocal = LocalRank(p, ThisWeek);
                    p.lastgloble = GlobleRank(p, ThisWeek);
                    r["localnew"] = p.lastlocal;
                    r["globlenew"] = p.lastgloble;
                    r["battlelefttime"] = p.battleleft;
                    r["maxweek"] = Scores(weekScores, ThisWeek)[p.id];
                    r["maxall"] = p.maxall;
                    break;
                }
                case 153: // requestPlayerInfo
                {
                    string uid = Str(f, "userid");
                    Player x;
                    if (!players.TryGetValue(uid, out x))
                    {
                        r["status"] = 100; // AccountNotExit
                        break;
                    }
                    Dictionary<string, int> week = Scores(weekScores, ThisWeek);
                    r["id"] = x.id;
                    r["name"] = x.name;
                    r["headtype"] = x.headtype;
                    r["maxweek"] = week.ContainsKey(x.id) ? week[x.id] : 0;
                    r["maxall"] = x.maxall;
                    string[] cupNames = { "diamond_cup", "platina_cup", "gold_cup", "silver_cup", "copper_cup", "wood_cup" };
                    for (int i = 0; i < cupNames.Length; i++)
                    {
                        r[cupNames[i]] = x.cups[i];
                    }
                    break;
                }
                case 154: // querygloblerank: top 100 of the week, and my row
                {
                    Dictionary<string, int> week = Scores(weekScores, ThisWeek);
                    List<KeyValuePair<string, int>> sorted = Sorted(week);
                    List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
                    for (int i = 0; i < sorted.Count && i < 100; i++)
                    {
                        list.Add(Row(players[sorted[i].Key], sorted[i].Value, i + 1));
                    }
                    r["list"] = list;
                    r["me"] = Row(p, week.ContainsKey(p.id) ? week[p.id] : 0, GlobleRank(p, ThisWeek));
                    break;
                }
                case 155: // weekawards: last week's award, once
                {
                    int last = ThisWeek - 1;
                    int local = LocalRank(p, last);
                    int globle = GlobleRank(p, last);
                    if (globle > 0 && p.weekclaimed != last)
                    {
                        p.weekclaimed = last;
                        int[] award = LocalAward(local);
                        int gold = award[0] == 2 ? award[1] : 0, dia = award[0] == 1 ? award[1] : 0;
                        p.diamond += dia;
                        // The cups of PublicFunction.SetGlobleAward; past 2000th none.
                        int cup = globle <= 3 ? 1 : globle <= 10 ? 2 : globle <= 100 ? 3 : globle <= 500 ? 4 : globle <= 1000 ? 5 : globle <= 2000 ? 6 : 0;
                        if (cup > 0)
                        {
                            p.cups[cup - 1]++;
                        }
                        r["award"] = 1;
                        r["localrank"] = local;
                        r["globlerank"] = globle;
                        r["gold"] = gold;
                        r["diamondvalue"] = dia;
                        r["cup"] = cup;
                    }
                    else
                    {
                        r["award"] = 0;
                    }
                    r["diamond"] = p.diamond;
                    break;
                }
                case 156: // rankawardlefttime: seconds to the next week and the next day
                {
                    DateTime now = Now;
                    DateTime nextDay = now.Date.AddDays(1);
                    DateTime nextWeek = now.Date.AddDays(7 - (Today + 3) % 7);
                    r["week"] = (int)(nextWeek - now).TotalSeconds;
                    r["day"] = (int)(nextDay - now).TotalSeconds;
                    break;
                }
                case 157: // calulateaward: whether the daily award is waiting
                    r["dailyaward"] = DayAward(p) != null ? 1 : 0;
                    break;
                case 158: // userRankChange: ranks now against the ones last shown
                {
                    r["localold"] = p.lastlocal;
                    r["globleold"] = p.lastgloble;
                    p.lastlocal = LocalRank(p, ThisWeek);
                    p.lastgloble = GlobleRank(p, ThisWeek);
                    r["localnew"] = p.lastlocal;
                    r["globlenew"] = p.lastgloble;
                    break;
                }
                case 159: // DailyRwd: yesterday's group award, once
                {
                    int[] award = DayAward(p);
                    if (award != null)
                    {
                        p.dayclaimed = Today - 1;
                        if (award[0] == 1)
                        {
                            p.diamond += award[1];
                        }
                        r["result"] = 1;
                        r["type"] = award[0];
                        r["number"] = award[1];
                        r["paiming"] = award[2];
                    }
                    else
                    {
                        r["result"] = 0;
                    }
                    r["diamond"] = p.diamond;
                    break;
                }
                default:
                    r["status"] = ParameterError;
                    break;
            }
            return Json(r);
        }

        static Player SignIn(Dictionary<string, string> f)
        {
            string id = Str(f, "id");
            Player p;
            if (!players.TryGetValue(id, out p))
            {
                p = new Player();
                p.id = id;
                while (p.id == string.Empty || players.ContainsKey(p.id))
                {
                    p.id = (iNextId++).ToString();
                }
                // A player the server does not know yet starts from the values the game has kept.
                p.diamond = Math.Max(0, Int(f, "diamond"));
                int head = Int(f, "headtype");
                p.headtype = head >= 1 && head <= 3 ? head : 1;
                players[p.id] = p;
            }
            p.session = Guid.NewGuid().ToString("N").Substring(0, 16);
            return p;
        }

        // The first request of a day opens that day's check-in (one card per day in a row, up to 4) and battles.
        static void NewDay(Player p)
        {
            int today = Today;
            if (p.lastday == today)
            {
                return;
            }
            p.streak = p.lastday == today - 1 ? p.streak + 1 : 1;
            p.lastday = today;
            p.checkinleft = Math.Min(p.streak, 4);
            p.cancheckin = true;
            p.battleleft = BattleTimes;
        }

        static void JoinGroup(Player p)
        {
            if (p.group != 0)
            {
                return;
            }
            joinOrder.Add(p);
            if (iGroups == 0 || joinOrder.Count(x => x.group == iGroups) >= GroupSize)
            {
                iGroups++;
            }
            p.group = iGroups;
        }

        // {type (1 diamond, 2 gold), number, rank} for yesterday's group rank, or null.
        static int[] DayAward(Player p)
        {
            int yesterday = Today - 1;
            if (p.group == 0 || p.dayclaimed == yesterday)
            {
                return null;
            }
            Dictionary<string, int> day = Scores(dayScores, yesterday);
            int rank = RankIn(day, p, true);
            if (rank == 0)
            {
                return null;
            }
            int[] award = LocalAward(rank);
            return new[] { award[0], award[1], rank };
        }

        // {type (1 diamond, 2 gold), number} for a group rank: the table of PublicFunction.SetLocalAward.
        static int[] LocalAward(int rank)
        {
            if (rank == 1) return new[] { 1, 30 };
            if (rank == 2) return new[] { 1, 20 };
            if (rank == 3) return new[] { 1, 10 };
            if (rank <= 5) return new[] { 2, 5000 };
            if (rank <= 10) return new[] { 2, 3000 };
            return new[] { 2, 1000 };
        }

        static int LocalRank(Player p, int week) { return RankIn(Scores(weekScores, week), p, true); }
        static int GlobleRank(Player p, int week) { return RankIn(Scores(weekScores, week), p, false); }

        // 1-based place by score (ties by id), 0 when the player has no score there.
        static int RankIn(Dictionary<string, int> scores, Player p, bool bGroup)
        {
            if (!scores.ContainsKey(p.id))
            {
                return 0;
            }
            List<KeyValuePair<string, int>> sorted = Sorted(scores.Where(x => !bGroup || players[x.Key].group == p.group));
            return sorted.FindIndex(x => x.Key == p.id) + 1;
        }

        static List<KeyValuePair<string, int>> Sorted(IEnumerable<KeyValuePair<string, int>> scores)
        {
            return scores.OrderByDescending(x => x.Value).ThenBy(x => x.Key, StringComparer.Ordinal).ToList();
        }

        static Dictionary<string, int> Scores(Dictionary<int, Dictionary<string, int>> all, int period)
        {
            Dictionary<string, int> d;
            if (!all.TryGetValue(period, out d))
            {
                d = new Dictionary<string, int>();
                all[period] = d;
            }
            return d;
        }

        static void Best(Dictionary<string, int> scores, string id, int score)
        {
            if (!scores.ContainsKey(id) || scores[id] < score)
            {
                scores[id] = score;
            }
        }

        static Dictionary<string, object> Row(Player x, int score, int rank)
        {
            return new Dictionary<string, object> { { "id", x.id }, { "name", x.name }, { "headtype", x.headtype }, { "score", score }, { "rank", rank } };
        }

        static int UnixNow()
        {
            return (int)new DateTimeOffset(Now).ToUnixTimeSeconds();
        }

        static string Json(Dictionary<string, object> r)
        {
            return JsonSerializer.Serialize(r);
        }

        static string Str(Dictionary<string, string> f, string key)
        {
            string v;
            return f.TryGetValue(key, out v) ? v : string.Empty;
        }

        static int Int(Dictionary<string, string> f, string key)
        {
            int v;
            return int.TryParse(Str(f, key), out v) ? v : 0;
        }

        // Fields from the query string and from a url-encoded or multipart form body.
        static Dictionary<string, string> ReadFields(HttpListenerRequest req)
        {
            Dictionary<string, string> f = new Dictionary<string, string>();
            AddUrlEncoded(f, req.Url.Query.TrimStart('?'));
            if (!req.HasEntityBody)
            {
                return f;
            }
            string body;
            using (StreamReader reader = new StreamReader(req.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            string type = req.ContentType ?? string.Empty;
            int b = type.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase) && b >= 0)
            {
                string boundary = "--" + type.Substring(b + 9).Trim('"');
                foreach (string part in body.Split(new[] { boundary }, StringSplitOptions.None))
                {
                    int split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                    int n = part.IndexOf("name=\"", StringComparison.Ordinal);
                    if (split < 0 || n < 0 || n > split)
                    {
                        continue;
                    }
                    string name = part.Substring(n + 6, part.IndexOf('"', n + 6) - n - 6);
                    string value = part.Substring(split + 4);
                    if (value.EndsWith("\r\n", StringComparison.Ordinal))
                    {
                        value = value.Substring(0, value.Length - 2);
                    }
                    f[name] = value;
                }
            }
            else
            {
                AddUrlEncoded(f, body);
            }
            return f;
        }

        static void AddUrlEncoded(Dictionary<string, string> f, string text)
        {
            foreach (string pair in text.Split('&'))
            {
                if (pair == string.Empty)
                {
                    continue;
                }
                int eq = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(eq >= 0 ? pair.Substring(0, eq) : pair);
                f[key] = eq >= 0 ? WebUtility.UrlDecode(pair.Substring(eq + 1)) : string.Empty;
            }
        }
    }
}
