/*
 * Chat module. Chat runs over the Net_Message stack (eMsgHeadDefine 900-905), which has no
 * server here; Init has nothing to set up.
 */
using Swift;

namespace ProjectS.Game
{
    public class ChatMgr : SingleInstance<ChatMgr>
    {
        public void Init()
        {
        }
    }
}
