/*
 * The errType values the client itself puts into a reply or acts on. Timeout, NetException and
 * SimuDisconnected are the ErrType codes 1, 2 and 6: the relogin code reports its own timeout as 1
 * and a failed connect as 2, and GameSession retries on both.
 */
public static class ErrorCode
{
    public const int Timeout = 1;
    public const int NetException = 2;
    public const int SimuDisconnected = 6;
    /// <summary>
    /// The server is busy: the callback gets the reply, nothing is resent.
    /// </summary>
    public const int RetryLater = 7;
    public const int TryToRetry = 8;
}
