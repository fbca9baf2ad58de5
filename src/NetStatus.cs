/*
 * Pushes that tell the client its game-server session is over (GameSessionListener shows the
 * "disconnected" box for each). 1005 is the "kicked" push that the login also listens to.
 */
public static class NetStatus
{
    public const int AccountOwnerReconnect = 1005;
    public const int SessionTimeout = 1006;
    public const int ServerShutdown = 1007;
    public const int ServerFullLogin = 1008;
}
