/*
 * Holds readable string keys for server-side conditions such as maintenance, full account
 * capacity, bans and version mismatch. The keys are public static fields, so they are read through
 * the type and nothing has to be created first.
 */
using System;

namespace Swift.Server
{
    /// <summary>
    /// 字符串常量
    /// </summary>
    public class StringConstUtil
    {
        /// <summary>
        /// The constructor does nothing, and an instance carries no data of its own.
        /// </summary>
        public StringConstUtil()
        {
        }

        /// <summary>
        /// These are mutable static fields, not const, so any code can reassign a key at runtime
        /// and every later reader sees the new value. Because they are read when used, they are not
        /// fixed into callers at compile time.
        /// </summary>
        public static string TIMEOUT = "Timeout";

        /// <summary>
        /// 系统异常
        /// </summary>
        public static string SYSTEM_EXCEPTION = "SystemException";
        /// <summary>
        /// 不支持的命令
        /// </summary>
        public static string UNSUPPORTED_COMMAND = "UnsupportedCommand";
        /// <summary>
        /// 检查参数失败
        /// </summary>
        public static string FAILED_CHECK_ARGUMENT = "FailedCheckArgument";
	    /// <summary>
	    /// 一般的系统异常
	    /// </summary>
	    public static string DEF_SYSTEM_EXCEPTION = "DefSystemException";
	    /// <summary>
	    /// 服务器正在维护
	    /// </summary>
	    public static string SERVER_IS_IN_MAINTAIN = "ServerIsInMaintain";
	    /// <summary>
	    /// LS服务器账号已满
	    /// </summary>
	    public static string LS_LOGIN_NO_MORE_ACCOUNT = "LsLoginNoMoreAccount";
	    /// <summary>
	    /// LS服务器登录授权码错误
	    /// </summary>
	    public static string LS_LOGIN_TICKET_WRONG = "LsLoginTicketWrong";
	    /// <summary>
	    /// LS服务器上账号不存在
	    /// </summary>
	    public static string LS_LOGIN_ACCOUNT_NO_EXIST = "LsLoginAccountNoExist";
	    /// <summary>
	    /// GS服务器的授权码非法
	    /// </summary>
	    public static string GS_LOGIN_INVALID_AUTHKEY = "GsLoginInvalidAuthkey";
	    /// <summary>
	    /// GS服务器提示替换登录
	    /// </summary>
	    public static string GS_LOGIN_REPLACE_LOGIN_PROMPT = "GsLoginReplaceLoginPrompt";
	    /// <summary>
	    /// GS服务器判断断线重连的GUID超时
	    /// </summary>
	    public static string GS_LOGIN_RECONECT_GUID_IS_OVERTIME = "GsLoginReconectGuidIsOvertime";
	    /// <summary>
	    /// GS服务器告知永久封号
	    /// </summary>
	    public static string GS_LOGIN_PERMANENT_BLOCKED = "GsLoginPermanentBlocked";
	    /// <summary>
	    /// GS服务器告知临时封号
	    /// </summary>
	    public static string GS_LOGIN_TEMPORARY_BLOCKED = "GsLoginTemporaryBlocked";
        /// <summary>
        /// GS服务器告知版本不匹配
        /// </summary>
        public static string GS_LOGIN_VERSION_NOT_MATCH = "GsLoginVersionNotMath";
	}
}
