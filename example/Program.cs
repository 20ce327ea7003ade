using System;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The host: plays Unity's part. Starts the game from its first scene's start class, runs
    /// frames, and reads the player's commands from standard input.
    /// Settings: --server URL (the game server, default BCGameHttp's own), --data DIR (the save folder).
    /// </summary>
    public static class Program
    {
        public static string strServer;

        public static int Main(string[] args)
        {
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--server") strServer = args[i + 1];
                if (args[i] == "--data") Application.persistentDataPath = System.IO.Path.GetFullPath(args[i + 1]);
            }
            Player player = new Player(Console.Out) { bRealTime = true };
            Scenes.Start(strServer);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                if (!player.Run(line)) break;
            }
            Application.Quit();
            return 0;
        }
    }
}
