/*
 * Stand-in for the game's login and game servers: listens on 127.0.0.1.
 * Options: --port N (17000), --data DIR and --persistent DIR (where the Configs are read from, as
 * the Player reads them: defaults <repo>/data and <repo>/.persistent).
 * Standard input, one command a line: `drop` closes every client connection (the client then
 * logs in again on its own), `reply ID JSON` answers request ID with that object from then on
 * (a reply no rule here gives, such as a plan that raised a skill: `reply 3800 {"sk":[2011]}`),
 * `quit` stops the server. At the end of input it keeps serving.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Game.Config;
using Swift.Lib;
using UnityEngine;

namespace StandIn.Server
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            string repo = FindRepo();
            int port = 17000;
            string data = Path.Combine(repo, "data");
            string persistent = Path.Combine(repo, ".persistent");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1], CultureInfo.InvariantCulture); break;
                    case "--data": data = args[i + 1]; break;
                    case "--persistent": persistent = args[i + 1]; break;
                    default:
                        Console.Error.WriteLine("unknown option " + args[i]);
                        return 2;
                }
            }
            EngineHost.SetPaths(data, persistent);
            LoadConfigs();
            var server = new GameServer();
            server.Start(port);
            Console.WriteLine("game server stand-in on 127.0.0.1:" + server.Port);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(new[] { ' ' }, 3);
                if (words.Length == 3 && words[0] == "reply")
                {
                    var reply = (Dbase)new CybeLia.JsonTextReader(words[2]).Decode();
                    server.Replies[ushort.Parse(words[1], CultureInfo.InvariantCulture)] = reply;
                    Console.WriteLine("reply " + words[1] + " set");
                }
                switch (line.Trim())
                {
                    case "drop":
                        server.DropClients();
                        Console.WriteLine("dropped");
                        break;
                    case "quit":
                        server.Stop();
                        return 0;
                }
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        private static string FindRepo()
        {
            for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
            {
                if (File.Exists(Path.Combine(d.FullName, "src", "Game.csproj")))
                {
                    return d.FullName;
                }
            }
            return Directory.GetCurrentDirectory();
        }

        /// <summary>
        /// Reads the Configs tables as the game does (ResourceMgr, ConfigMgr), unless done already.
        /// </summary>
        public static void LoadConfigs()
        {
            if (ConfigMgr.Instance != null)
            {
                return;
            }
            MileTro.ResourceMgr.Instance.InitApk();
            GlobalConst.LoadConstDb();
            ConfigMgr.Instance = new ConfigMgr();
            ConfigMgr.Instance.Init();
        }
    }
}
