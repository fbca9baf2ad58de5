/*
 * The connection of the Net_Message channel, watched by NetMessageHandler. The project names no
 * server or address for this channel, so it never connects and its events never fire.
 */
using System;

namespace Net_Client
{
    public class NetManager
    {
        public static NetManager Instance = new NetManager();

        public event Action OnConnect;

        public event Action OnDisConnect;
    }
}
