/*
 * The start: does the Unity player's part and no more. It builds the first scene's objects
 * (StartUp + NetworkBehaviour, UICanvasGroup with its canvases, an EventSystem, DlgLogin as a
 * placeholder prefab under the middle canvas), sets the server address and the paths, then runs
 * frames (about 30 a second) and between frames takes one command a line from standard input:
 *   show                 print the screen
 *   click PATH           click the active object at PATH
 *   type PATH TEXT       type TEXT into the input field at PATH (no TEXT empties it)
 *   wait SECONDS         keep running frames
 *   server CMD           hand CMD to the game server stand-in (`drop`, `reply ID JSON`), in its
 *                        turn: after the commands and waits before it
 *   quit                 (or end of input)
 * PATH: names of active objects from a canvas down, separated by '/'; a unique tail is enough
 * (quote it if a name holds a space); PATH#N takes the Nth of several matches, in screen order.
 * Options: --server HOST (127.0.0.1), --port N (17000, the game server stand-in's), --data DIR
 * (the shipped data, default <repo>/data: its LocalPatch/Configs are the tables; also
 * Application.dataPath, where a folder reads as an empty package), --persistent DIR
 * (Application.persistentDataPath: PlayerPrefs, the game's log; default <repo>/.persistent),
 * --log FILE (the engine's log, default <persistent>/Player.log), --server-input PATH (where
 * `server` lines go: the server stand-in's standard input, which ./start.sh hands over).
 * The game reads its tables from <persistentDataPath>/LocalPatch: when that is missing, it is
 * linked to the data's, as an installed game has its patch there.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace StandIn
{
    public static class Program
    {
        private const float FrameTime = 1f / 30f;

        public static int Main(string[] args)
        {
            string repo = FindRepo();
            string server = "127.0.0.1";
            int port = 17000;
            string data = Path.Combine(repo, "data");
            string persistent = Path.Combine(repo, ".persistent");
            string log = null;
            string serverInput = null;
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--server": server = value; i++; break;
                    case "--port": port = int.Parse(value, CultureInfo.InvariantCulture); i++; break;
                    case "--data": data = value; i++; break;
                    case "--persistent": persistent = value; i++; break;
                    case "--log": log = value; i++; break;
                    case "--server-input": serverInput = value; i++; break;
                    default:
                        Console.Error.WriteLine("unknown option " + args[i]);
                        return 2;
                }
            }
            Directory.CreateDirectory(persistent);
            string patch = Path.Combine(persistent, "LocalPatch");
            if (!Directory.Exists(patch))
            {
                Directory.CreateSymbolicLink(patch, Path.GetFullPath(Path.Combine(data, "LocalPatch")));
            }
            EngineHost.SetPaths(data, persistent, Path.Combine(data, "StreamingAssets"));
            StreamWriter logFile = new StreamWriter(log ?? Path.Combine(persistent, "Player.log"), true);
            EngineHost.LogWriter = logFile;

            Global.LoginIp = server;
            Global.LoginPort = port;
            if (serverInput != null)
            {
                ServerInput = new StreamWriter(new FileStream(serverInput, FileMode.Open, FileAccess.Write));
            }

            BuildScene();
            Run(Console.In);
            EngineHost.Shutdown();
            logFile.Flush();
            Console.Out.Flush();
            Environment.Exit(0); // network threads may still be running
            return 0;
        }

        private static string FindRepo()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    if (File.Exists(Path.Combine(d.FullName, "src", "Game.csproj")))
                    {
                        return d.FullName;
                    }
                }
            }
            return Directory.GetCurrentDirectory();
        }

        /// <summary>The first scene, in the order its objects wake.</summary>
        public static void BuildScene()
        {
            GameObject main = new GameObject("StartUp");
            main.AddComponent<StartUp>();
            main.AddComponent<NetworkBehaviour>();

            GameObject groupGo = new GameObject("UICanvasGroup");
            groupGo.SetActive(false);
            UICanvasGroup group = groupGo.AddComponent<UICanvasGroup>();
            // bottom to top, as they are drawn
            group.MapBottomCanvas = MakeCanvas(groupGo, "MapBottomCanvas");
            group.MapCanvas = MakeCanvas(groupGo, "MapCanvas");
            group.BottomCanvas = MakeCanvas(groupGo, "BottomCanvas");
            group.CurBottomCanvas = MakeCanvas(groupGo, "CurBottomCanvas");
            group.NormalCanvas = MakeCanvas(groupGo, "NormalCanvas");
            group.MiddleCanvas = MakeCanvas(groupGo, "MiddleCanvas");
            group.TopCanvas = MakeCanvas(groupGo, "TopCanvas");
            groupGo.SetActive(true);

            GameObject events = new GameObject("EventSystem");
            events.AddComponent<EventSystem>();
            events.AddComponent<StandaloneInputModule>();

            GameObject login = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/DlgLogin"), group.MiddleCanvas.transform);
            login.name = "DlgLogin";
        }

        private static Canvas MakeCanvas(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            RectTransform rt = (RectTransform)go.transform;
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.sizeDelta = Vector2.zero;
            Canvas canvas = go.AddComponent<Canvas>();
            go.AddComponent<CanvasScaler>().referenceResolution = new Vector2(750f, 1334f);
            go.AddComponent<GraphicRaycaster>();
            return canvas;
        }

        /// <summary>Where `server` lines go (null: there is no server stand-in to hand them to).</summary>
        public static TextWriter ServerInput { get; set; }

        /// <summary>Runs frames and the commands read from the input, each in its turn, until quit.</summary>
        public static void Run(TextReader commands)
        {
            BlockingCollection<string> input = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = commands.ReadLine()) != null)
                {
                    input.Add(line);
                }
                input.CompleteAdding();
            });
            reader.IsBackground = true;
            reader.Start();

            Stopwatch clock = Stopwatch.StartNew();
            double last = 0;
            double waitUntil = 0;
            while (!EngineHost.QuitRequested)
            {
                double now = clock.Elapsed.TotalSeconds;
                EngineHost.Frame((float)Math.Min(now - last, 0.333));
                last = now;
                string command;
                if (now >= waitUntil && input.TryTake(out command))
                {
                    if (!Execute(command.Trim(), now, ref waitUntil))
                    {
                        return;
                    }
                }
                else if (now >= waitUntil && input.IsCompleted)
                {
                    return;
                }
                double sleep = last + FrameTime - clock.Elapsed.TotalSeconds;
                if (sleep > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(sleep));
                }
            }
        }

        /// <summary>Runs one command; false to stop.</summary>
        private static bool Execute(string line, double now, ref double waitUntil)
        {
            if (line.Length == 0)
            {
                return true;
            }
            string rest;
            string verb = Word(line, out rest);
            string error = null;
            switch (verb)
            {
                case "show":
                    Console.Write(EngineHost.Dump());
                    Console.WriteLine();
                    break;
                case "click":
                    error = EngineHost.Click(Unquote(rest));
                    break;
                case "type":
                    string text;
                    string path = Word(rest, out text);
                    error = EngineHost.Type(path, text);
                    break;
                case "wait":
                    double seconds;
                    if (double.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    {
                        waitUntil = now + seconds;
                    }
                    else
                    {
                        error = "wait takes a number of seconds";
                    }
                    break;
                case "server":
                    if (ServerInput == null)
                    {
                        error = "no server stand-in to hand it to (./start.sh starts one)";
                        break;
                    }
                    ServerInput.WriteLine(rest);
                    ServerInput.Flush();
                    break;
                case "quit":
                    return false;
                default:
                    error = "unknown command '" + verb + "' (show, click PATH, type PATH TEXT, wait SECONDS, server CMD, quit)";
                    break;
            }
            if (error != null)
            {
                Console.WriteLine("error: " + error);
            }
            Console.Out.Flush();
            return true;
        }

        /// <summary>The first word (or "quoted words") of s; rest gets what follows.</summary>
        private static string Word(string s, out string rest)
        {
            s = s.TrimStart();
            int end;
            string word;
            if (s.StartsWith("\"", StringComparison.Ordinal))
            {
                int close = s.IndexOf('"', 1);
                word = close < 0 ? s.Substring(1) : s.Substring(1, close - 1);
                end = close < 0 ? s.Length : close + 1;
            }
            else
            {
                end = s.IndexOf(' ');
                end = end < 0 ? s.Length : end;
                word = s.Substring(0, end);
            }
            rest = end < s.Length ? s.Substring(end + 1) : "";
            return word;
        }

        private static string Unquote(string s)
        {
            s = s.Trim();
            return s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;
        }
    }
}
