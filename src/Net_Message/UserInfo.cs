/*
 * Keeps the user id and name as shared static strings, empty until assigned.
 */
namespace Net_Message
{
    public class UserInfo
    {
        public static string UserID = string.Empty;
        public static string UserName = string.Empty;
    }
}
