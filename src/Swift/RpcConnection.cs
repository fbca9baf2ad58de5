/*
 * One TCP connection speaking the game's RPC protocol.
 *
 * Wire format, every packet:
 *   int32  length of the rest of the packet (big-endian)
 *   byte   flags: bit0 = response (else a message: request, post or push), bit1 = body deflated
 *   uint16 msg id (big-endian; 0 in a response)
 *   int32  cookie (big-endian; 0 = no reply expected)
 *   body   the Dbase written by Swift.Lib.FastJson.BinarySerialize (empty = null), deflated
 *          (CompressUtil) when the sender allows it and it is longer than CompressThreshold
 * A packet longer than the max length (default NetworkCommon.MaxPackageSize) is not sent, and
 * closes the connection when received. Dispose sends NetMsgType.DISCONNECT {desc} to the peer
 * before closing.
 *
 * Threading: receiving starts when CanReceive is set and runs on a background thread; the
 * static OnMsgArrived / OnResponseArrived / OnConnectionLost callbacks are raised on that thread
 * (NetworkBehaviour hands them to the main thread through MainLooper). A connection made with its
 * own handlers (the server side) raises those instead of the static callbacks.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using Base.Network;
using Swift.Lib;

namespace Swift
{
    /// <summary>
    /// A connection with a null msgHandler raises the static events; one with its own msgHandler is
    /// server-style. That null test decides how messages, responses and loss are reported.
    /// </summary>
    public class RpcConnection
    {
        public delegate void ConnectionLostCallback(RpcConnection conn, bool passive, object desc);
        public delegate void RpcMessageCallback(RpcConnection conn, int cookie, ushort msgID, Dbase args);
        public delegate void RpcResponseCallback(RpcConnection conn, int cookie, Dbase response);

        public static event ConnectionLostCallback OnConnectionLost;
        public static event RpcMessageCallback OnMsgArrived;
        public static event RpcResponseCallback OnResponseArrived;

        /// <summary>
        /// The header after the length prefix is 1 flag byte + 2 msg id bytes + 4 cookie bytes = 7;
        /// the prefix itself is not counted.
        /// </summary>
        private const int HeadLen = 7;
        private const byte FlagResponse = 1;
        private const byte FlagDeflated = 2;

        private readonly Socket socket;
        private readonly RpcMessageCallback msgHandler;
        private readonly ConnectionLostCallback lostHandler;
        private readonly object sendLock = new object();
        /// <summary>
        /// Holds 0 while open and 1 once Close has run. Close sets it with Interlocked.Exchange, so
        /// Close runs only once even when the receive thread and a failing Send race each other.
        /// </summary>
        private int disposed;
        private Thread recvThread;
        private int maxSendPktLen = NetworkCommon.MaxPackageSize;
        private int maxRecvPktLen = NetworkCommon.MaxPackageSize;
        private string lastDisposeDesc;

        public RpcConnection(Socket socket, RpcMessageCallback msgHandler = null, ConnectionLostCallback lostHandler = null)
        {
            this.socket = socket;
            this.msgHandler = msgHandler;
            this.lostHandler = lostHandler;
            socket.NoDelay = true;
        }

        public bool IsConnected
        {
            get { return disposed == 0 && socket.Connected; }
        }

        public bool CanReceive
        {
            get { return recvThread != null; }
            set
            {
                // Setting false does nothing, and setting true again does not start a second
                // thread.
                if (value && recvThread == null)
                {
                    recvThread = ThreadUtil.NewBg("RpcRecv", ReceiveLoop);
                    recvThread.Start();
                }
            }
        }

        public void SetMaxSendPktLen(int len)
        {
            maxSendPktLen = len;
        }

        public void SetMaxRecvPktLen(int len)
        {
            maxRecvPktLen = len;
        }

        public string GetLastDisposeDesc()
        {
            return lastDisposeDesc;
        }

        public void SendMessage(ushort msgID, Dbase args, bool compress)
        {
            Send(0, msgID, 0, args, compress);
        }

        public void SendMessage(int cookie, ushort msgID, Dbase args, bool compress)
        {
            Send(0, msgID, cookie, args, compress);
        }

        public void SendResponse(int cookie, Dbase response)
        {
            // Responses carry msg id 0 and always allow compression.
            Send(FlagResponse, 0, cookie, response, true);
        }

        public void Dispose(string desc)
        {
            if (disposed != 0)
            {
                return;
            }
            // The DISCONNECT is sent uncompressed before closing. If that send fails, Send has
            // already closed the connection as passive with NET_EXCEPTION, and the Close below
            // returns at once.
            Send(0, NetMsgType.DISCONNECT, 0, new Dbase("desc", desc), false);
            Close(false, desc);
        }

        private void Send(byte flags, ushort msgID, int cookie, Dbase args, bool compress)
        {
            if (disposed != 0)
            {
                return;
            }
            // Strings are shared and the size limit is int.MaxValue, which a MemoryStream cannot
            // exceed, so the body is not null here; a null args gives an empty body.
            byte[] body = args == null ? new byte[0] : FastJson.BinarySerialize(args, true, int.MaxValue);
            if (compress && body.Length > NetworkCommon.CompressThreshold)
            {
                body = CompressUtil.DeflateCompress(body, 0, body.Length);
                flags |= FlagDeflated;
            }
            // Example: a 100-byte body gives len 107, and the packet is 111 bytes once the 4-byte
            // prefix is added.
            int len = HeadLen + body.Length;
            if (len > maxSendPktLen)
            {
                // An oversized packet is only logged and dropped; the connection stays open and
                // Send returns normally.
                LogManager.Instance.Error(string.Format("packet {0} too long: {1}", msgID, len));
                return;
            }
            byte[] pkt = new byte[4 + len];
            PutInt(pkt, 0, len);
            pkt[4] = flags;
            pkt[5] = (byte)(msgID >> 8);
            pkt[6] = (byte)msgID;
            // Bytes 0–3 hold len, byte 4 the flags, bytes 5–6 the msg id and bytes 7–10 the
            // cookie, all big-endian.
            PutInt(pkt, 7, cookie);
            Buffer.BlockCopy(body, 0, pkt, 4 + HeadLen, body.Length);
            try
            {
                lock (sendLock)
                {
                    socket.Send(pkt);
                }
            }
            catch (Exception)
            {
                Close(true, "NET_EXCEPTION");
            }
        }

        private void ReceiveLoop()
        {
            string desc = null;
            try
            {
                byte[] lenBuf = new byte[4];
                while (disposed == 0)
                {
                    // ReadFull returns false when the peer closes, which ends the loop with no
                    // desc.
                    if (!ReadFull(lenBuf, 4))
                    {
                        break;
                    }
                    // Example: the length bytes 00 00 00 6B decode to 107, a packet with a
                    // 100-byte body.
                    int len = (lenBuf[0] << 24) | (lenBuf[1] << 16) | (lenBuf[2] << 8) | lenBuf[3];
                    // A length shorter than the header, including a negative one from a set top
                    // bit, is reported with the same PKT_TOO_LONG desc as an oversized one.
                    if (len < HeadLen || len > maxRecvPktLen)
                    {
                        desc = "PKT_TOO_LONG";
                        break;
                    }
                    byte[] pkt = new byte[len];
                    if (!ReadFull(pkt, len))
                    {
                        break;
                    }
                    byte flags = pkt[0];
                    ushort msgID = (ushort)((pkt[1] << 8) | pkt[2]);
                    // These offsets are 4 lower than in Send, because the length prefix was read
                    // into its own buffer.
                    int cookie = (pkt[3] << 24) | (pkt[4] << 16) | (pkt[5] << 8) | pkt[6];
                    Dbase args = null;
                    // A packet of exactly HeadLen bytes has an empty body and is dispatched with
                    // null args.
                    if (len > HeadLen)
                    {
                        byte[] body = (flags & FlagDeflated) != 0
                            ? CompressUtil.DeflateDecompress(pkt, HeadLen, len - HeadLen)
                            : pkt.AsSpan(HeadLen).ToArray();
                        args = FastJson.BinaryDeserialize<Dbase>(body);
                    }
                    // Handlers run on this thread in arrival order, so a slow handler delays every
                    // later packet.
                    Dispatch(flags, msgID, cookie, args);
                }
            }
            catch (Exception e)
            {
                // After a local Close the socket is already closed and Receive throws; this check
                // keeps that expected exception out of the log.
                if (disposed == 0)
                {
                    LogManager.Instance.Exception(e);
                }
                desc = desc ?? "NET_EXCEPTION";
            }
            // The reason reported is the loop's own desc, then the desc the peer sent in
            // DISCONNECT, then REMOTE_CLOSED. If the connection is already closed, Close does
            // nothing.
            Close(true, desc ?? lastDisposeDesc ?? "REMOTE_CLOSED");
        }

        private void Dispatch(byte flags, ushort msgID, int cookie, Dbase args)
        {
            if ((flags & FlagResponse) != 0)
            {
                var onResponse = OnResponseArrived;
                // A connection with its own msgHandler drops responses, because it has no response
                // handler of its own.
                if (msgHandler == null && onResponse != null)
                {
                    onResponse(this, cookie, args);
                }
                return;
            }
            if (msgID == NetMsgType.DISCONNECT && args != null)
            {
                // The desc is kept so that the close following the peer's DISCONNECT reports the
                // peer's reason.
                lastDisposeDesc = args.QueryString("desc");
            }
            var onMsg = msgHandler ?? OnMsgArrived;
            if (onMsg != null)
            {
                onMsg(this, cookie, msgID, args);
            }
        }

        private bool ReadFull(byte[] buf, int len)
        {
            int read = 0;
            while (read < len)
            {
                int n = socket.Receive(buf, read, len - read, SocketFlags.None);
                if (n <= 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }

        private void Close(bool passive, string desc)
        {
            if (Interlocked.Exchange(ref disposed, 1) != 0)
            {
                return;
            }
            lastDisposeDesc = desc;
            try
            {
                // Shutdown can throw on a socket that is no longer connected; the error is ignored
                // so that Close and the lost callback still run.
                socket.Shutdown(SocketShutdown.Both);
            }
            catch (Exception)
            {
            }
            socket.Close();
            // A server-style connection reports loss only through lostHandler, so nothing is
            // raised when lostHandler is null. passive is true for closes from the receive loop or
            // a failed send, and false for Dispose.
            var onLost = msgHandler != null ? lostHandler : OnConnectionLost;
            if (onLost != null)
            {
                onLost(this, passive, desc);
            }
        }

        private static void PutInt(byte[] buf, int offset, int val)
        {
            // Big-endian: 107 is stored as 00 00 00 6B.
            buf[offset] = (byte)(val >> 24);
            buf[offset + 1] = (byte)(val >> 16);
            buf[offset + 2] = (byte)(val >> 8);
            buf[offset + 3] = (byte)val;
        }
    }
}
