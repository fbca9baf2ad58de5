/*
 * Stand-in for the game's login server and game server (one listener on 127.0.0.1 plays both).
 * It speaks the game's own RpcConnection protocol; no game rule is rebuilt.
 * - 1000/1001 (login server): accept the account and point at this listener as the game server.
 * - 1002 (game server login): a new player built plainly from the shipped Configs (NewPlayer),
 *   kept in memory by account; 1003 (relogin): the same player, then push 1009 {lastCookie}.
 * - any other request: a plain success reply {errType: 0}, with the keys its callback reads
 *   (empty lists where it reads lists); the practice screens' ids in Practice.cs; a won battle,
 *   3750, in Battle.cs; the skill tree's 4000/4010 in Learning.cs; the shop, camp, idle earnings
 *   and sign-in in Economy.cs; the bag's in Items.cs. A test may set the reply to an id (Replies).
 * DropClients() closes every client connection, so the client's relogin can be tried.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Swift;
using Swift.Lib;

namespace StandIn.Server
{
    public partial class GameServer
    {
        private class Account
        {
            public string Guid;
            public Dbase Data;
            public int LastCookie = -1;
        }

        private readonly object sync = new object();
        private readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        private readonly Dictionary<RpcConnection, Account> sessions = new Dictionary<RpcConnection, Account>();
        private readonly List<RpcConnection> conns = new List<RpcConnection>();
        private Socket listener;

        public int Port { get; private set; }

        /// <summary>
        /// Requests received (msg id), in order; for tests and the log.
        /// </summary>
        public List<ushort> Received { get; } = new List<ushort>();

        public void Start(int port)
        {
            listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            listener.Bind(new IPEndPoint(IPAddress.Loopback, port));
            listener.Listen(16);
            Port = ((IPEndPoint)listener.LocalEndPoint).Port;
            ThreadUtil.NewBg("GameServerAccept", AcceptLoop).Start();
        }

        public void Stop()
        {
            listener.Close();
            DropClients();
        }

        public void DropClients()
        {
            RpcConnection[] all;
            lock (sync)
            {
                all = conns.ToArray();
            }
            foreach (var conn in all)
            {
                conn.Dispose("SERVER_DROP");
            }
        }

        private void AcceptLoop()
        {
            while (true)
            {
                Socket socket;
                try
                {
                    socket = listener.Accept();
                }
                catch (Exception)
                {
                    return;
                }
                var conn = new RpcConnection(socket, OnRequest, OnLost);
                conn.SetMaxSendPktLen(1 << 20);
                lock (sync)
                {
                    conns.Add(conn);
                }
                conn.CanReceive = true;
            }
        }

        private void OnLost(RpcConnection conn, bool passive, object desc)
        {
            lock (sync)
            {
                conns.Remove(conn);
                sessions.Remove(conn);
            }
        }

        private void OnRequest(RpcConnection conn, int cookie, ushort msgID, Dbase args)
        {
            if (msgID == NetMsgType.DISCONNECT)
            {
                return;
            }
            Dbase reply;
            Dbase push = null;
            lock (sync)
            {
                Received.Add(msgID);
                switch (msgID)
                {
                    case 1000:
                    case 1001:
                        reply = LoginServer(args);
                        break;
                    case 1002:
                        reply = GameLogin(conn, args, false);
                        break;
                    case 1003:
                        reply = GameLogin(conn, args, true);
                        if (reply.QueryInt("errType") == 0)
                        {
                            push = new Dbase("lastCookie", sessions[conn].LastCookie);
                        }
                        break;
                    default:
                        reply = Command(conn, msgID, args);
                        break;
                }
            }
            if (cookie != 0)
            {
                conn.SendResponse(cookie, reply);
            }
            if (push != null)
            {
                conn.SendMessage(1009, push, true);
            }
        }

        private Dbase LoginServer(Dbase args)
        {
            string account = args.QueryString("account");
            return new Dbase()
            {
                { "errType", 0 },
                { "account", account },
                { "ip", "127.0.0.1" },
                { "port", Port },
                { "logincookie", System.Guid.NewGuid().ToString("N") },
                { "seed", System.Guid.NewGuid().ToString("N") },
                { "tkt", "tkt-" + account },
            };
        }

        private Dbase GameLogin(RpcConnection conn, Dbase args, bool relogin)
        {
            string name = args.QueryString("account");
            Account account;
            if (!accounts.TryGetValue(name, out account))
            {
                if (relogin)
                {
                    return new Dbase() { { "errType", 3 }, { "errDesc", "no such player" } };
                }
                account = new Account();
                account.Guid = System.Guid.NewGuid().ToString("N");
                account.Data = NewPlayer.Build(name, args.QueryString("name"), accounts.Count + 1);
                accounts[name] = account;
            }
            sessions[conn] = account;
            var reply = new Dbase();
            reply.ImportDbase(account.Data);
            long now = (long)(DateTime.UtcNow - DateTime.UnixEpoch).TotalMilliseconds;
            reply["errType"] = 0;
            reply["guid"] = account.Guid;
            reply["serTime"] = now;
            reply["timeZone"] = (long)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalMilliseconds;
            return reply;
        }

        private Dbase Command(RpcConnection conn, ushort msgID, Dbase args)
        {
            Account account;
            if (sessions.TryGetValue(conn, out account) && args != null && args.ContainsKey("_p1"))
            {
                account.LastCookie = Math.Max(account.LastCookie, args.QueryInt("_p1"));
            }
            Dbase canned;
            if (Replies.TryGetValue(msgID, out canned))
            {
                return canned;
            }
            var reply = new Dbase("errType", 0);
            Practice(account == null ? null : account.Data, msgID, args, reply);
            Battle(account == null ? null : account.Data, msgID, args, reply);
            Learning(account == null ? null : account.Data, msgID, args, reply);
            Economy(account == null ? null : account.Data, msgID, args, reply);
            Items(account == null ? null : account.Data, msgID, args, reply);
            switch (msgID)
            {
                // (the request's own args come under "args", as GameSession.SendAsyn sends them)
                case 3001: // ten draws
                case 3201: // compose by count
                    reply["bonusLst"] = new List<Dbase>();
                    break;
                case 3204: // slot enhance
                    reply["index"] = args.QueryDbase("args").QueryInt("index");
                    reply["lvl"] = 1;
                    break;
                case 3004: // leaderboard
                    reply["update"] = 1;
                    reply["guid_fs"] = string.Empty;
                    reply["guid_pc"] = string.Empty;
                    reply["fsR"] = new List<Dbase>();
                    reply["pclsR"] = new List<Dbase>();
                    reply["rankF"] = 0;
                    reply["rankP"] = 0;
                    break;
                case 3751: // another player
                    reply["guid"] = args.QueryDbase("args").QueryString("guid");
                    break;
                case 4501: // read a mail
                    reply["id"] = args.QueryDbase("args").QueryInt("id");
                    reply["title"] = string.Empty;
                    reply["content"] = string.Empty;
                    reply["reward_type"] = string.Empty;
                    reply["reward_result_id"] = string.Empty;
                    reply["reward_count"] = string.Empty;
                    break;
                case 4504: // claim all mail
                    reply["lstBonus"] = new List<Dbase>();
                    break;
            }
            return reply;
        }
    }
}
