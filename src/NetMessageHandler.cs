/// <summary>
/// Polls a message queue at a throttled frame rate, hands each message to the listener registered
/// for its type, and reports lost connections. Start subscribes to connect and disconnect events,
/// which write a shared state field. Update runs only while the static Run/Stop switch is on. Every
/// HandleStep frames it reads the head message, sends type 999 to HandleErrorMsg and other types to
/// their listener, then pops the message. The same tick checks the disconnect state.
/// </summary>
public class NetMessageHandler : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Frame counter. With HandleStep at 10, handling happens on frames 10, 20, 30 and so on, so at
    /// most one message is handled per HandleStep frames.
    /// </summary>
    private int n;

    /// <summary>
    /// 0 means reported or reset, 1 means connected, and 2 means disconnected but not yet shown to
    /// the user.
    /// </summary>
    private int NetDisconnected;

    /// <summary>
    /// Static, so Run and Stop affect every instance at once.
    /// </summary>
    private static bool Running = false;

    public int HandleStep = 10;

    public NetMessageHandler()
    {
    }

    private void Start()
    {
        Net_Client.NetManager.Instance.OnConnect += new System.Action(OnConnect);
        Net_Client.NetManager.Instance.OnDisConnect += new System.Action(OnDisconnect);
    }

    private void Update()
    {
        if (!Running)
        {
            return;
        }
        n++;
        if (n >= HandleStep)
        {
            n = 0;
            Net_Message.MsgData msg = Net_Message.MsgManager.Instance.ReadMsg();
            try
            {
                if (msg != null)
                {
                    if (msg.head.msgtype == 999)
                    {
                        Net_Message.MsgManager.Instance.PopUpMsg();
                        HandleErrorMsg(msg);
                        // Returning skips the PopUpMsg at the end, so the message is removed only
                        // once.
                        return;
                    }
                    Net_Message.MsgManager.MsgListener listener = Net_Message.MsgManager.Instance.GetListener((Net_Message.eMsgHeadDefine)msg.head.msgtype);
                    if (listener != null)
                    {
                        listener.Invoke(msg);
                    }
                }
                // The disconnect notice appears only on a handling tick, and only while Running is
                // on.
                if (NetDisconnected == 2)
                {
                    UnityEngine.Debug.Log(LanguageMgr.Instance.GetText("NETMESSAGEHANDLER_50", "网络已断开"));
                    Swift.SingleInstance<MsgBoxMgr>.Instance.ShowOKMessage(LanguageMgr.Instance.GetText("NETMESSAGEHANDLER_51", "错误"), LanguageMgr.Instance.GetText("NETMESSAGEHANDLER_51_1", "网络已断开"), null);
                    NetDisconnected = 0;
                }
            }
            catch (System.Exception ex)
            {
                if (msg != null)
                {
                    UnityEngine.Debug.Log(string.Concat(new object[] { "NetMessageHandler- ", msg.head.msgtype, ex.Message, ex.StackTrace }), null);
                }
                else
                {
                    UnityEngine.Debug.Log("NetMessageHandler-null " + ex.Message + ex.StackTrace, null);
                }
            }
            // Also runs after a caught exception, so a failing message is dropped instead of being
            // retried on every tick.
            Net_Message.MsgManager.Instance.PopUpMsg();
        }
    }

    public void HandleErrorMsg(Net_Message.MsgData data)
    {
        Newtonsoft.Json.Linq.JObject json = Newtonsoft.Json.Linq.JObject.Parse(data.body);
        string fromRequest = json["fromrequest"].ToString();
        string message = json["message"].ToString();
    }

    public static void Run()
    {
        Running = true;
    }

    public static void Stop()
    {
        Running = false;
    }

    private void OnConnect()
    {
        NetDisconnected = 1;
    }

    private void OnDisconnect()
    {
        NetDisconnected = 2;
    }
}
