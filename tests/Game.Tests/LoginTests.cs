/*
 * Logs in through the real first scene against a GameServer on a free loopback port. Other screen
 * tests use an instance for its helpers: RunUntil, WaitFor, LogIn, SignIn, Give and Click. The
 * static constructor copies the shipped tables once into a temp persistent folder and points
 * EngineHost at it. Each instance then starts its own server, clears PlayerPrefs and rebuilds the
 * scene, and Dispose stops the server. RpcConnectionTests pairs two RpcConnection objects over a
 * loopback socket to check requests, replies, pushes, compression and connection loss.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using ProjectS.Game;
using StandIn.Server;
using Swift;
using Swift.Lib;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// Log in. The real first scene (StartUp, NetworkBehaviour, canvases, DlgLogin), the SDK
// stand-in, and the game server stand-in on a free 127.0.0.1 port.
// Other screens' tests log in through an instance of it (LogIn, RunUntil, server).
public class LoginTests : IDisposable
{
    internal readonly GameServer server = new GameServer();

    static LoginTests()
    {
        // the shipped tables, read as the game reads them (LocalPatch under persistentDataPath)
        string repo = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(SourceFile()), "..", ".."));
        // The repo root is two folders up from this file's compile-time folder, so
        // repo/tests/Game.Tests resolves to repo. The temp folder keeps the same name across runs,
        // and files copied into it overwrite earlier ones.
        string persistent = Path.Combine(Path.GetTempPath(), "LoginTests");
        CopyDir(Path.Combine(repo, "data", "LocalPatch"), Path.Combine(persistent, "LocalPatch"));
        EngineHost.SetPaths(Path.Combine(repo, "data"), persistent);
    }

    /// <summary>
    /// CallerFilePath fills PATH at compile time, so the result is the path where this file was
    /// built, not where the tests run.
    /// </summary>
    static string SourceFile([CallerFilePath] string path = null)
    {
        return path;
    }

    /// <summary>
    /// The copy is recursive and merges into TO. CreateDirectory does nothing on an existing
    /// folder, and File.Copy overwrites files with the same name.
    /// </summary>
    static void CopyDir(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string f in Directory.GetFiles(from))
        {
            File.Copy(f, Path.Combine(to, Path.GetFileName(f)), true);
        }
        foreach (string d in Directory.GetDirectories(from))
        {
            CopyDir(d, Path.Combine(to, Path.GetFileName(d)));
        }
    }

    // The first scene, built by the Player, pointed at the stand-in server; nothing saved yet.
    public LoginTests()
    {
        // Port 0 lets the system choose a free port, which is read back through server.Port. The
        // server must be up before StartGame hands that port to the scene.
        server.Start(0);
        // Clearing every pref means no saved name carries over from an earlier test.
        PlayerPrefs.DeleteAll();
        StartGame(server.Port);
    }

    /// <summary>
    /// Resets the engine, destroys the dialogs and replaces both state singletons, so nothing from
    /// earlier screens survives. The login address is set before BuildScene, and one frame lets the
    /// scene start. It is called again mid-test to restart with PlayerPrefs kept.
    /// </summary>
    static void StartGame(int port)
    {
        EngineHost.Reset();
        DlgMgr.Instance.Destroy();
        // a fresh run of the game: the tab state and jump ids of earlier screens are gone
        DlgStateMgr.instance = new DlgStateMgr();
        JumpMgr.Instance = new JumpMgr();
        Global.LoginIp = "127.0.0.1";
        Global.LoginPort = port;
        StandIn.Program.BuildScene();
        EngineHost.Frame(0.03f);
    }

    public void Dispose()
    {
        server.Stop();
    }

    // Runs frames (the network answers between them) until done, for at most 10 s.
    internal static void RunUntil(Func<bool> done)
    {
        // done is checked before every frame, so nothing runs if it already holds. Each pass
        // advances 1/30 s of game time and sleeps 5 ms. Past the 10 s wall-clock deadline, the
        // assert fails with the current dump as its message.
        for (DateTime end = DateTime.Now.AddSeconds(10); !done(); Thread.Sleep(5))
        {
            Assert.True(DateTime.Now < end, EngineHost.Dump());
            EngineHost.Frame(1f / 30f);
        }
    }

    /// <summary>
    /// Unlike HeroBagTests' own Click, no frame runs after the tap; the callers frame or wait
    /// themselves.
    /// </summary>
    internal static void Click(string path)
    {
        Assert.Null(EngineHost.Click(path));
    }

    // Runs frames until the server has had REQUEST and the screen shows SHOWN.
    internal void WaitFor(ushort request, string shown)
    {
        // Both conditions must hold on the same pass. The request alone is not enough, and neither
        // is the text alone.
        RunUntil(() => server.Received.ToArray().Contains(request) && EngineHost.Dump().Contains(shown));
    }

    internal void LogIn(string name)
    {
        Assert.Null(EngineHost.Type("DlgLogin/ipfMyName", name));
        Assert.Null(EngineHost.Click("DlgLogin/btnLogin"));
        RunUntil(() => EngineHost.Dump().Contains("MainDlg"));
    }

    // The first day's sign-in from the hero tab: 1000 silver (the sign table's day 1).
    internal void SignIn()
    {
        Click("MainDlg/Tab1");
        EngineHost.Frame(0.03f);
        Click("btnSign");
        Click("GetBtn");
        WaitFor(3504, "BonusDlg");
        Click("BonusDlg/BG");
    }

    // Items into the bag, as the GM dialog asks for them (2002).
    internal static void Give(int id, int num)
    {
        Dbase reply = null;
        // Type 1 with an id and num asks request 2002 for items. Only the arrival of a reply is
        // awaited; its contents are not checked.
        GameSession.Instance.SendAsyn(2002, new Dbase { { "type", 1 }, { "id", id }, { "num", num } }, r => reply = r);
        RunUntil(() => reply != null);
    }

    static string NameField()
    {
        return EngineHost.Find("DlgLogin/ipfMyName", out _).GetComponent<UnityEngine.UI.InputField>().text;
    }

    // The login screen offers a name from Configs/name.txt, and the saved one on the next start.
    [Fact]
    public void LoginScreenOffersARandomNameThenTheSavedOne()
    {
        // The names are read from the copy under persistentDataPath that the static constructor
        // made.
        var names = File.ReadAllLines(Path.Combine(Application.persistentDataPath, "LocalPatch", "Configs", "name.txt"));
        Assert.Contains(NameField(), names);

        LogIn("张无忌");
        // This restarts on the same server without clearing PlayerPrefs, so the name saved by the
        // login above is the one offered.
        StartGame(server.Port);
        Assert.Equal("张无忌", NameField());
    }

    [Fact]
    public void TypedNameLogsInAndOpensTheMainScreen()
    {
        LogIn("张无忌");

        Assert.Equal(SystemInfo.deviceUniqueIdentifier, Player.Instance.PlayerID);
        // A login sends exactly two requests, 1000 then 1002.
        Assert.Equal(new ushort[] { 1000, 1002 }, server.Received);
        Assert.Equal("张无忌", PlayerMgr.Instance.Player.Profile.Name);
        Assert.Equal("张无忌", PlayerPrefs.GetString("username"));
        Assert.DoesNotContain("DlgLogin", EngineHost.Dump());
    }

    [Fact]
    public void EmptyNameShowsATipAndSendsNothing()
    {
        Assert.Null(EngineHost.Type("DlgLogin/ipfMyName", ""));
        Assert.Null(EngineHost.Click("DlgLogin/btnLogin"));
        EngineHost.Frame(0.1f);

        Assert.Contains("先取个名字吧", EngineHost.Dump());
        // The sleep gives any request that was sent time to reach the server before Received is
        // checked for being empty.
        Thread.Sleep(100);
        Assert.Empty(server.Received);
    }

    [Fact]
    public void RandomNameButtonFillsTheName()
    {
        var names = File.ReadAllLines(Path.Combine(Application.persistentDataPath, "LocalPatch", "Configs", "name.txt"));
        Assert.Null(EngineHost.Type("DlgLogin/ipfMyName", ""));
        Assert.Null(EngineHost.Click("DlgLogin/btnGiveName"));

        Assert.Contains(NameField(), names);
    }

    [Fact]
    public void DroppedConnectionLogsInAgainOnTheNextRequest()
    {
        LogIn("张无忌");
        server.DropClients();
        // The pause and the frame let the client notice the drop before the next request.
        Thread.Sleep(200);
        EngineHost.Frame(0.03f);

        Dbase reply = null;
        GameSession.Instance.SendAsyn(3000, new Dbase("key", "x"), r => reply = r);
        RunUntil(() => reply != null);

        Assert.Equal(0, reply.QueryInt("errType"));
        // The request after the drop first brings a second login, 1001 and 1003, and then 3000
        // itself.
        Assert.Equal(new ushort[] { 1000, 1002, 1001, 1003, 3000 }, server.Received);
    }
}

public class RpcConnectionTests
{
    static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);

    // A listening socket on a free 127.0.0.1 port, and the client's connection to it.
    static RpcConnection Connect(Socket listener, RpcConnection.RpcMessageCallback onServerMsg, out RpcConnection server)
    {
        // The connect callback hands over the client RpcConnection, and Accept blocks until that
        // client connects. Both ends get CanReceive set before anything is sent. A take that
        // misses Wait fails the test.
        var connected = new BlockingCollection<RpcConnection>();
        new NetClient("127.0.0.1", ((IPEndPoint)listener.LocalEndPoint).Port).ConnectAsyn((succ, conn, err, state) => connected.Add(conn), null);
        server = new RpcConnection(listener.Accept(), onServerMsg);
        server.CanReceive = true;
        RpcConnection client;
        Assert.True(connected.TryTake(out client, Wait));
        client.CanReceive = true;
        return client;
    }

    static Socket Listen()
    {
        var listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        // Port 0 asks for a free loopback port, which Connect reads back from LocalEndPoint.
        listener.Bind(new IPEndPoint(IPAddress.Loopback, 0));
        listener.Listen(4);
        return listener;
    }

    [Fact]
    public void RpcConnectionCarriesRequestsRepliesAndPushes()
    {
        var atServer = new BlockingCollection<Tuple<int, ushort, Dbase>>();
        var replies = new BlockingCollection<Tuple<int, Dbase>>();
        var pushes = new BlockingCollection<Tuple<int, ushort, Dbase>>();
        RpcConnection.RpcResponseCallback onReply = (c, cookie, db) => replies.Add(Tuple.Create(cookie, db));
        RpcConnection.RpcMessageCallback onPush = (c, cookie, id, db) => pushes.Add(Tuple.Create(cookie, id, db));
        // These events are static, so they are removed in finally to keep later tests from filling
        // these collections.
        RpcConnection.OnResponseArrived += onReply;
        RpcConnection.OnMsgArrived += onPush;
        using (var listener = Listen())
        {
            RpcConnection server;
            var client = Connect(listener, (c, cookie, id, db) => atServer.Add(Tuple.Create(cookie, id, db)), out server);
            try
            {
                // longer than the compress threshold, so it goes deflated
                string big = new string('x', 5000);
                // Cookie 7 and request id 1000. The ushort, the long beyond int range and the
                // nested Dbase check that value kinds survive the round trip.
                client.SendMessage(7, 1000, new Dbase() { { "account", big }, { "distId", (ushort)1 }, { "sub", new Dbase("n", 12345678901L) } }, true);
                Tuple<int, ushort, Dbase> req;
                Assert.True(atServer.TryTake(out req, Wait));
                Assert.Equal(7, req.Item1);
                Assert.Equal(1000, req.Item2);
                Assert.Equal(big, req.Item3.QueryString("account"));
                Assert.Equal(1, req.Item3.QueryInt("distId"));
                Assert.Equal(12345678901L, req.Item3.QueryDbase("sub").QueryLong("n"));

                // The reply comes back with the request's cookie 7 through OnResponseArrived. The
                // push comes through OnMsgArrived with cookie 0.
                server.SendResponse(7, new Dbase("errType", 0));
                server.SendMessage(1009, new Dbase("lastCookie", 3), true);
                Tuple<int, Dbase> reply;
                Assert.True(replies.TryTake(out reply, Wait));
                Assert.Equal(7, reply.Item1);
                Assert.Equal(0, reply.Item2.QueryInt("errType"));
                Tuple<int, ushort, Dbase> push;
                Assert.True(pushes.TryTake(out push, Wait));
                Assert.Equal(0, push.Item1);
                Assert.Equal(1009, push.Item2);
                Assert.Equal(3, push.Item3.QueryInt("lastCookie"));
            }
            finally
            {
                RpcConnection.OnResponseArrived -= onReply;
                RpcConnection.OnMsgArrived -= onPush;
                client.Dispose(null);
                server.Dispose(null);
            }
        }
    }

    [Fact]
    public void ConnectionLostSaysWhoClosedAndWhy()
    {
        var lost = new BlockingCollection<Tuple<RpcConnection, bool, object>>();
        RpcConnection.ConnectionLostCallback onLost = (c, passive, desc) => lost.Add(Tuple.Create(c, passive, desc));
        RpcConnection.OnConnectionLost += onLost;
        // the event is static: the losses of other connections (the server's side, earlier tests') are passed over
        Func<RpcConnection, Tuple<RpcConnection, bool, object>> lostOf = c =>
        {
            Tuple<RpcConnection, bool, object> e;
            do
            {
                Assert.True(lost.TryTake(out e, Wait));
            } while (e.Item1 != c);
            return e;
        };
        using (var listener = Listen())
        {
            try
            {
                // the server drops the client: passive, with the server's reason
                RpcConnection server;
                var client = Connect(listener, (c, cookie, id, db) => { }, out server);
                // Disposing the server side makes the client's loss passive, and the client sees
                // the server's reason.
                server.Dispose("SERVER_DROP");
                Tuple<RpcConnection, bool, object> e = lostOf(client);
                Assert.True(e.Item2);
                Assert.Equal("SERVER_DROP", e.Item3);
                Assert.False(client.IsConnected);

                // the client closes: not passive
                client = Connect(listener, (c, cookie, id, db) => { }, out server);
                client.Dispose("BACK_TO_LOGIN");
                Assert.False(lostOf(client).Item2);
                Assert.Equal("BACK_TO_LOGIN", client.GetLastDisposeDesc());

                // a packet longer than the receiver allows closes the connection
                client = Connect(listener, (c, cookie, id, db) => { }, out server);
                // The body goes uncompressed, and its 100-character string alone exceeds 64, so
                // the client closes when it receives it.
                client.SetMaxRecvPktLen(64);
                server.SendMessage(1010, new Dbase("s", new string('y', 100)), false);
                Assert.Equal("PKT_TOO_LONG", lostOf(client).Item3);
                server.Dispose(null);
            }
            finally
            {
                RpcConnection.OnConnectionLost -= onLost;
            }
        }
    }
}
