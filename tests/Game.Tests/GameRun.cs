using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using EvvaRo;
using Example;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// A fresh start of the player in this process: engine, the game's singletons and (unless kept) the save folder.
    /// </summary>
    public static class GameRun
    {
        public static readonly StringWriter log = new StringWriter();
        public static readonly Player player = new Player(log);

        /// <summary>Forgets every object and singleton, as a new start of the program; keepSave keeps the saved prefs.</summary>
        public static void Restart(bool keepSave = false)
        {
            Engine.Reset();
            Engine.onSceneLoaded = null;
            foreach (Type t in typeof(WindowManager).Assembly.GetTypes())
                for (Type b = t.BaseType; b != null; b = b.BaseType)
                    if (b.IsGenericType && !b.ContainsGenericParameters &&
                        (b.GetGenericTypeDefinition() == typeof(CxSingleton<>) || b.GetGenericTypeDefinition() == typeof(SingletonMono<>)))
                        b.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            ((System.Collections.IList)typeof(SingletonMgr).GetField("instances", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
            typeof(Jaltalia.SDK.BridavexAndroidUtils).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            if (!keepSave)
            {
                Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
                Engine.Reset();
            }
            log.GetStringBuilder().Clear();
        }

        /// <summary>Starts the game from its first scene as the example does, against the given server (null: the default address).</summary>
        public static void Start(string server = null, bool keepSave = false)
        {
            Restart(keepSave);
            Scenes.Start(server);
        }

        /// <summary>Starts the game as on a later run (the story seen), so it goes to the map.</summary>
        public static void StartOnTheMap(string server, bool keepSave = false)
        {
            Restart(keepSave);
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("havedoneshowcg", 1);
            Scenes.Start(server);
        }

        public static void Wait(float seconds) { player.Frames(seconds); }

        /// <summary>Saves every level from the first still open up to (not including) iLevel as passed with one star.</summary>
        public static void PassUpTo(int iLevel)
        {
            JalreTia.PlayerLevelInfo levels = CxSingleton<JalreTia.PlayerLevelInfo>.Instance;
            for (int i = levels.iMaxLvOpen; i < iLevel; i++)
            {
                LevelInfocell info = levels.GetLevelInfoByIndex(i);
                info.levelstar = MelsaNo.ELevelEvaluate.EEvaluate_star_1;
                levels.SaveLvPassInfo(info);
            }
        }

        /// <summary>Runs the player's commands and returns the lines they logged.</summary>
        public static System.Collections.Generic.List<string> Logged(params string[] lines)
        {
            System.Collections.Generic.List<string> logged = new System.Collections.Generic.List<string>();
            Action<string> output = Debug.output;
            Debug.output = s => { logged.Add(s); output(s); };
            try { Do(lines); }
            finally { Debug.output = output; }
            return logged;
        }

        /// <summary>A map level cell of that level, clicked: LevelCellControl.ChallengeLevel opens LevelPrepare.</summary>
        public static void ClickLevel(int iLevel)
        {
            GameObject cell = NGUITools.AddChild(new GameObject("Chapter"), (GameObject)Resources.Load("Prefab/UI/LevelCell"));
            cell.GetComponent<JalreTia.LevelCellControl>().RefreshInfo(CxSingleton<JalreTia.PlayerLevelInfo>.Instance.GetLevelInfoByIndex(iLevel));
            cell.SendMessage("OnClick");
            Wait(0.3f);
        }

        /// <summary>A tap on that board slot, through the screen point the example shows for it.</summary>
        public static void TapSlot(int i)
        {
            Vector3 p = Camera.main.WorldToScreenPoint(GameObject.FindGameObjectWithTag("MainPage").GetComponent<JalreTia.MainPageControl>().GetCellPosByIndex(i).position);
            Do("tap " + (int)p.x + " " + (int)p.y);
        }

        /// <summary>Runs frames until the condition holds (for replies from the server), at most the given real seconds.</summary>
        public static bool WaitFor(Func<bool> done, float seconds = 10f)
        {
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            while (!done() && clock.Elapsed.TotalSeconds < seconds)
            {
                player.Frames(Player.fFrame);
                System.Threading.Thread.Sleep(2);
            }
            return done();
        }

        /// <summary>Runs the player's commands, one a line.</summary>
        public static string Do(params string[] lines)
        {
            log.GetStringBuilder().Clear();
            foreach (string l in lines) player.Run(l);
            return log.ToString();
        }

        /// <summary>The server stand-in on a free loopback port, one process per test; Dispose stops it.</summary>
        public sealed class Server : IDisposable
        {
            readonly System.Diagnostics.Process process;
            public readonly string url;
            public Server()
            {
                var l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
                l.Start();
                int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
                l.Stop();
                url = "http://127.0.0.1:" + port + "/";
                process = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("dotnet",
                    Path.Combine(AppContext.BaseDirectory, "GameServer.dll") + " " + port) { RedirectStandardOutput = true });
                process.StandardOutput.ReadLine();
            }
            public void Dispose() { process.Kill(); process.WaitForExit(); }
        }

        public static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

        /// <summary>The component T of the open window of that type, or null.</summary>
        public static T Window<T>(WindowType type) where T : MonoBehaviour
        {
            Window w = CxSingleton<WindowManager>.Instance.GetWindow(type);
            return w == null || w.gameObject == null ? null : w.gameObject.GetComponent<T>();
        }

        /// <summary>Errors logged since the start (exceptions in callbacks among them).</summary>
        public static string[] Errors(params string[] expected)
        {
            return Debug.errors.Where(e => !expected.Any(x => e.Contains(x))).ToArray();
        }
    }
}
