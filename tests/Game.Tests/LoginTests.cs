using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using Swift;
using Swift.Lib;
using Xunit;

public class LoginTests
{
    static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);

    // A listening socket on a free 127.0.0.1 port, and the client's connection to it.
    static RpcConnection Connect(Socket listener, RpcConnection.RpcMessageCallback onServerMsg, out RpcConnection server)
    {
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
                client.SendMessage(7, 1000, new Dbase() { { "account", big }, { "distId", (ushort)1 }, { "sub", new Dbase("n", 12345678901L) } }, true);
                Tuple<int, ushort, Dbase> req;
                Assert.True(atServer.TryTake(out req, Wait));
                Assert.Equal(7, req.Item1);
                Assert.Equal(1000, req.Item2);
                Assert.Equal(big, req.Item3.QueryString("account"));
                Assert.Equal(1, req.Item3.QueryInt("distId"));
                Assert.Equal(12345678901L, req.Item3.QueryDbase("sub").QueryLong("n"));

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
        using (var listener = Listen())
        {
            try
            {
                // the server drops the client: passive, with the server's reason
                RpcConnection server;
                var client = Connect(listener, (c, cookie, id, db) => { }, out server);
                server.Dispose("SERVER_DROP");
                Tuple<RpcConnection, bool, object> e;
                Assert.True(lost.TryTake(out e, Wait));
                Assert.Same(client, e.Item1);
                Assert.True(e.Item2);
                Assert.Equal("SERVER_DROP", e.Item3);
                Assert.False(client.IsConnected);

                // the client closes: not passive
                client = Connect(listener, (c, cookie, id, db) => { }, out server);
                client.Dispose("BACK_TO_LOGIN");
                Assert.True(lost.TryTake(out e, Wait));
                Assert.False(e.Item2);
                Assert.Equal("BACK_TO_LOGIN", client.GetLastDisposeDesc());

                // a packet longer than the receiver allows closes the connection
                client = Connect(listener, (c, cookie, id, db) => { }, out server);
                client.SetMaxRecvPktLen(64);
                server.SendMessage(1010, new Dbase("s", new string('y', 100)), false);
                Assert.True(lost.TryTake(out e, Wait));
                Assert.Same(client, e.Item1);
                Assert.Equal("PKT_TOO_LONG", e.Item3);
                server.Dispose(null);
            }
            finally
            {
                RpcConnection.OnConnectionLost -= onLost;
            }
        }
    }
}
