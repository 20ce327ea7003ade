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

        public static void Wait(float seconds) { player.Frames(seconds); }

        /// <summary>Runs the player's commands, one a line.</summary>
        public static string Do(params string[] lines)
        {
            log.GetStringBuilder().Clear();
            foreach (string l in lines) player.Run(l);
            return log.ToString();
        }

        public static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

        /// <summary>Errors logged since the start (exceptions in callbacks among them).</summary>
        public static string[] Errors(params string[] expected)
        {
            return Debug.errors.Where(e => !expected.Any(x => e.Contains(x))).ToArray();
        }
    }
}
