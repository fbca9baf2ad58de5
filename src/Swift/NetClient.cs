/*
 * Opens a TCP connection to host:port and hands back an RpcConnection. The callback runs on a
 * pool thread (NetworkBehaviour hands it to the main thread).
 */
using System;
using System.Net.Sockets;

namespace Swift
{
    public class NetClient
    {
        private readonly string host;
        private readonly int port;

        public NetClient(string host, int port)
        {
            this.host = host;
            this.port = port;
        }

        public void ConnectAsyn(Action<bool, RpcConnection, string, object> callback, object state)
        {
            var socket = new Socket(SocketType.Stream, ProtocolType.Tcp);
            try
            {
                socket.BeginConnect(host, port, ar =>
                {
                    try
                    {
                        socket.EndConnect(ar);
                    }
                    catch (Exception e)
                    {
                        socket.Close();
                        callback(false, null, e.Message, state);
                        return;
                    }
                    callback(true, new RpcConnection(socket), null, state);
                }, null);
            }
            catch (Exception e)
            {
                socket.Close();
                callback(false, null, e.Message, state);
            }
        }
    }
}
