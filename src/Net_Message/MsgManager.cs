/*
 * The message channel of Net_Message (MsgPacking, NetMessageHandler). StartUp starts it with the
 * player's id (still empty before sign-in); no server for this channel exists.
 * Received messages wait in a queue: NetMessageHandler reads the first (ReadMsg), hands it to the
 * listener of its id, then drops it (PopUpMsg). With no connection (Net_Client.NetManager) nothing
 * arrives, and a message sent is dropped with a log line.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Net_Message
{
    public class MsgManager
    {
        public delegate void MsgListener(MsgData msg);

        public static MsgManager Instance = new MsgManager();

        private readonly Queue<MsgData> received = new Queue<MsgData>();

        private readonly Dictionary<eMsgHeadDefine, MsgListener> listeners = new Dictionary<eMsgHeadDefine, MsgListener>();

        public void Start(string userId)
        {
            UserInfo.UserID = userId;
        }

        public void SendMessage(eMsgHeadDefine type, string body)
        {
            Debug.Log("[Net_Message] not connected, " + type + " dropped");
        }

        public MsgData ReadMsg()
        {
            return received.Count > 0 ? received.Peek() : null;
        }

        public void PopUpMsg()
        {
            if (received.Count > 0)
            {
                received.Dequeue();
            }
        }

        public MsgListener GetListener(eMsgHeadDefine type)
        {
            MsgListener listener;
            listeners.TryGetValue(type, out listener);
            return listener;
        }
    }
}
