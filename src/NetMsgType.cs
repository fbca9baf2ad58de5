/*
 * Message ids the transport itself uses, beside the login ids 1000-1003.
 */
public static class NetMsgType
{
    /// <summary>
    /// The peer is closing the connection; not passed on to the dispatcher.
    /// </summary>
    public const ushort DISCONNECT = 1004;
}
