/*
 * Results of a login or relogin request (LoginResult): 1 while it runs, 2 failed, 3 accepted.
 */
public static class Login
{
    public const int ScsAccepted = 3;
}
