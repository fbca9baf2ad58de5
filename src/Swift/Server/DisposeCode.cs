namespace Swift.Server
{
    /// <summary>
    /// 与dispose相关
    /// </summary>
    public class DisposeCode
    {
        /// <summary>
        /// 一般退出
        /// </summary>
        public const string COMMON = "COMMON";
        /// <summary>
        /// 返回登录界面
        /// </summary>
        public const string BACK_TO_LOGIN = "BACK_TO_LOGIN";
        /// <summary>
        /// 调试销毁
        /// </summary>
        public const string DEBUG_DESTROY = "DEBUG_DESTROY";
        /// <summary>
        /// 不可达
        /// </summary>
        public const string UN_REACH = "UN_REACH";
        /// <summary>
        /// 不可连接
        /// </summary>
        public const string UN_CONNECT = "UN_CONNECT";
        /// <summary>
        /// 模拟断网
        /// </summary>
        public const string SIMU_DISCONNECT = "SIMU_DISCONNECT";
        /// <summary>
        /// 网络错误
        /// </summary>
        public const string NET_EXCEPTION = "NET_EXCEPTION";
        /// <summary>
        /// 超时
        /// </summary>
        public const string TIMEOUT = "TIMEOUT";

    }

}
