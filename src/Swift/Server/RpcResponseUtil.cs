/*
 * Reads a reply's outcome: errType (an ErrType code, 0 when absent) and errDesc.
 */
using Swift.Lib;

namespace Swift.Server
{
    public static class RpcResponseUtil
    {
        /// <summary>
        /// The command succeeded now.
        /// </summary>
        public static bool IsSuccess(Dbase response)
        {
            return response.QueryInt("errType") == ErrType.SUCCESS;
        }

        /// <summary>
        /// The command succeeded, now or already before (a resent command the server had done).
        /// </summary>
        public static bool IsSuccessAll(Dbase response)
        {
            int errType = response.QueryInt("errType");
            return errType == ErrType.SUCCESS || errType == ErrType.COMMAND_HAS_DONE_SUCC;
        }

        public static string Desc(Dbase response)
        {
            return response.QueryString("errDesc");
        }
    }
}
