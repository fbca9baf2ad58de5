/*
 * The message channel of Net_Message (MsgPacking, NetMessageHandler). StartUp starts it with the
 * player's id (still empty before sign-in); no server for this channel exists.
 */
namespace Net_Message
{
    public class MsgManager
    {
        public static MsgManager Instance = new MsgManager();

        public void Start(string userId)
        {
            UserInfo.UserID = userId;
        }
    }
}
