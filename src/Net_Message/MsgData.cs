/*
 * One message of the Net_Message channel: a head with its eMsgHeadDefine id and a JSON body.
 */
namespace Net_Message
{
    public class MsgHead
    {
        public int msgtype;
    }

    public class MsgData
    {
        public MsgHead head = new MsgHead();
        public string body = string.Empty;
    }
}
