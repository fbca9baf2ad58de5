namespace MileTro
{
    /// <summary>
    /// 一个资源的加载器，被多个LoadRequest引用
    /// </summary>
    public interface IResourceLoader
    {
        string Key { get; }

        bool IsDone { get; }

        bool HasRequest { get; }

        int RequestCount { get; }

        /// <summary>
        /// first: 排在已有请求之前回调
        /// </summary>
        void RegisterRequest(LoadRequest req, bool first);

        void UnregisterRequest(LoadRequest req);

        /// <summary>
        /// 加载，加载完成时返回true（已完成的请求都回调过）
        /// </summary>
        bool DoLoad(bool async);

        /// <summary>
        /// 请求的依赖是否都已加载
        /// </summary>
        bool CheckAllDepsDone();

        void Dispose();
    }
}
