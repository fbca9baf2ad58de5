/*
 * Defines two separate integer code spaces: ErrType holds small result categories from 0 to 6 for
 * a server request, and ErrCode holds five-digit codes for specific failures. BuildString turns
 * one of those codes into a user-facing message. Both classes hold only constants and one
 * stateless formatter, so there is no shared state and no required call order.
 */
namespace Swift.Server
{
    /// <summary>
    /// The values run consecutively from 0 to 6. As const fields they are copied into callers at
    /// compile time, so renumbering one means rebuilding every assembly that uses it.
    /// </summary>
    public class ErrType
    {
        public const int SUCCESS = 0;
        /// <summary>
        /// 超时
        /// </summary>
        public const int TIMEOUT = 1;
        /// <summary>
        /// 网络错误
        /// </summary>
        public const int NETWORK_EXCEPTION = 2;
        /// <summary>
        /// 一般错误, 常规错误处理
        /// </summary>
        public const int COMMON_ERR = 3;
        public const int COMMAND_HAS_DONE_SUCC = 4;
        public const int COMMAND_HAS_DONE_COMMON_ERR = 5;
        /// <summary>
        /// 模拟断网错误
        /// </summary>
        public const int SIMU_DISCONNECT = 6;
    }

    /// <summary>
    /// Codes are banded by hundreds: 10001 to 10009 for host events, 101xx for LS login and 102xx
    /// for GS login. A new code belongs inside its band to keep that grouping.
    /// </summary>
    public class ErrCode
    {
        //Host event handle
        public const int HOST_ID_IS_NULL = 10001;
        public const int CANNT_FIND_AGENT = 10002;
        public const int HOST_CANNT_CONNECT = 10003;
        public const int LOGIN_EXCEPTION = 10004;
        public const int RECONNECT_EXCEPTION = 10005;
        public const int PROCESS_COMMAND_EXCEPTION = 10006;
        public const int LOAD_PLAYER_EXCEPTION = 10007;
        public const int CREATE_PLAYER_EXCEPTION = 10008;
        public const int SQL_EXECUTE_FAILED = 10009;

        //Login
        //LS
        public const int LS_PROCESS_CMD_LOGIN_EXCEPTION1 = 10100;
        public const int LS_PROCESS_CMD_LOGIN_EXCEPTION2 = 10101;
        public const int LS_FAILED_ALLOCATE_NODE = 10102;
        public const int LS_FAILED_INSERT_NEW_ACCOUNT = 10103;
        public const int LS_PROCESS_CMD_FAILED = 10104;
        public const int LS_CHECK_PASSWORD_EXCEPTION = 10105;
        //GS
        public const int GS_LOGIN_PROCESS_LOGIN_EXCEPTION = 10200;
        public const int GS_LOGIN_CREATE_ROLE_EXCEPTION = 10201;
        public const int GS_LOGIN_CHOOSE_ROLE_EXCEPTION = 10202;
        public const int GS_LOGIN_FAILED_LOAD_LDATA = 10203;
        public const int GS_LOGIN_FAILED_LOAD_PDATA = 10204;
        public const int GS_LOGIN_PDATA_IS_NULL = 10205;
        public const int GS_LOGIN_FAILED_CHECK_ROLE_NAME = 10206;
        public const int GS_LOGIN_FAILED_BIND_ROLE_TO_ACCOUNT = 10207;
        public const int GS_LOGIN_FAILED_CREATE_PDATA = 10208;
        public const int GS_LOGIN_INVALID_GUID = 10209;

        /// <summary>
        /// Formats any int without checking whether it is a defined code, so 10203 gives
        /// "exception, contact GM, code: 10203".
        /// </summary>
        public static string BuildString(int errcode)
        {
            return string.Format("exception, contact GM, code: {0}", errcode);
        }
    }
}
