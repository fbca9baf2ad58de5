/*
 * One resource load request. The caller creates it with a key, subscribes LoadedCallback, and
 * calls StartCreate, which hands it to ResourceLoadMgr to load now or later. The key's loader then
 * calls OnLoaded, which marks the request done and fires the callback. Dispose unregisters it
 * through ResourceLoadMgr.UnLoad and disposes any attached preLoading.
 */
using System;

namespace MileTro
{
    /// <summary>
    /// 一次资源加载请求，由ResourceLoadMgr交给该资源的加载器
    /// </summary>
    public class LoadRequest
    {
        public string Key { get; private set; }

        /// <summary>
        /// 调用者的加载状态
        /// </summary>
        public object State;

        /// <summary>
        /// 依赖项，全部加载后才开始加载
        /// </summary>
        public string[] Deps;

        public PreLoading preLoading;

        public bool IsDone { get; private set; }

        public event Action LoadedCallback;

        public LoadRequest(string key)
        {
            Key = key;
        }

        /// <summary>
        /// Progress is either 0 or 1, with no partial values.
        /// </summary>
        public float Progress
        {
            get { return IsDone ? 1f : 0f; }
        }

        /// <summary>
        /// async为false时立即加载；否则在之后的帧加载，frist排在同一资源的其他请求之前
        /// </summary>
        public void StartCreate(bool async, bool frist = false)
        {
            if (async)
            {
                ResourceLoadMgr.Instance.LoadAsyn(this, false, frist);
            }
            else
            {
                ResourceLoadMgr.Instance.Load(this);
            }
        }

        /// <summary>
        /// 加载器加载完成时调用
        /// </summary>
        public void OnLoaded()
        {
            // IsDone is set before the callback runs, so handlers already see the request as done.
            IsDone = true;
            if (LoadedCallback != null)
            {
                LoadedCallback();
            }
        }

        public void Dispose()
        {
            ResourceLoadMgr.Instance.UnLoad(this);
            if (preLoading != null)
            {
                preLoading.Dispose();
                // The field is cleared so that a repeated Dispose does not dispose the same
                // preLoading again.
                preLoading = null;
            }
        }
    }
}
