/*
 * Loads a set of resource keys asynchronously as one batch and reports their combined progress.
 * Keys and optional dependency lists are gathered with Add. Load then asks ResourceMgr for one
 * async request per key, stores each request in key2Req as soon as it is created, and counts
 * completions until the last one triggers the caller's callback. LoadSync wraps Load in a
 * coroutine that polls until that callback fires. The static IsInPreloading flag is raised by Load
 * and lowered by the IsDone getter, and every instance shares it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MileTro
{    
    /// <summary>
    /// 异步预加载集合
    /// </summary>
    public class PreLoading
    {        
        /// <summary>
        /// Shared by all instances: Load sets it to true when it starts real work, and only the
        /// IsDone getter sets it back to false once its own batch is finished.
        /// </summary>
        public static bool IsInPreloading = false;

        /// <summary>
        /// 需要预加载的资源集合(key)
        /// </summary>
        private List<string> preKeySet;

        /// <summary>
        /// 需要预加载的资源集合(key, loadrequest)
        /// </summary>
        private Dictionary<string, LoadRequest> key2Req;

        /// <summary>
        /// 需要预加载的资源集合(key, depends)
        /// </summary>
        private Dictionary<string, string[]> key2Dep;

        /// <summary>
        /// 是否已经开始
        /// </summary>
        private bool isStarted;


        /// <summary>
        /// A new instance starts empty and not started, and it can run Load only once, because
        /// isStarted is never reset.
        /// </summary>
        public PreLoading()
        {
            preKeySet = new List<string>();
            key2Req = new Dictionary<string, LoadRequest>();
            key2Dep = new Dictionary<string, string[]>();
            isStarted = false;
        }

        /// <summary>
        /// 释放所有资源
        /// </summary>
        public void Dispose()
        {
            // Disposes every created request and empties both maps. isStarted stays set, so the
            // instance cannot load again, and GetGlobalProgress then reports 1.
            foreach (KeyValuePair<string, LoadRequest> kvp in key2Req)
            {
                LoadRequest req = kvp.Value;
                req.Dispose();
            }
            key2Req.Clear();
            key2Dep.Clear();
        }

        /// <summary>
        /// 获取一个LoadRequest集合
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, LoadRequest> GetLoadRequests()
        {
            // Returns the live dictionary, not a copy, so changes the caller makes alter this
            // batch.
            return key2Req;
        }

        /// <summary>
        /// 获取一个LoadRequest
        /// </summary>
        /// <returns></returns>
        public LoadRequest GetLoadRequest(string key)
        {
            LoadRequest req = null;
            // Null when this batch never created a request for the key or the key was removed.
            key2Req.TryGetValue(key, out req);
            return req;
        }

        /// <summary>
        /// 添加一个key
        /// </summary>
        public void Add(string key, string[] deps = null)
        {
            // The Contains check keeps a key from being requested twice; a duplicate would make
            // the second afterCreate call key2Req.Add on an existing key, which throws.
            if (!preKeySet.Contains(key))
            {
                preKeySet.Add(key);
            }
            // A null deps keeps any list given earlier for the key; a later non-null list replaces
            // the earlier one.
            if (key2Dep != null && deps != null)
            {
                key2Dep[key] = deps;
            }
        }

        /// <summary>
        /// 移除一个key
        /// </summary>
        /// <param name="key"></param>
        public void Remove(string key)
        {
            if (key2Req == null)
            {
                return;
            }

            // Only the created request and its dependency list are dropped. The pending key list
            // is untouched, so a key removed before Load is still requested.
            LoadRequest req = null;
            if (key2Req.TryGetValue(key, out req))
            {
                req.Dispose();
                key2Req.Remove(key);
            }

            if (key2Dep != null)
            {
                key2Dep.Remove(key);
            }
        }

        /// <summary>
        /// 异步预加载集合
        /// </summary>
        /// <returns></returns>
        public IEnumerator LoadSync(Action<float> reportProgress)
        {
            // Set by the Load callback and polled once per frame. If Load completes at once
            // because there are no keys, the loop never runs.
            var isFinished = false;
            // 加载所有资源集合
            this.Load(() => { isFinished = true; }, null);
            float start = Time.realtimeSinceStartup;
            while (!isFinished)
            {
                float now = Time.realtimeSinceStartup;
                // Progress is reported at most once per half second. For example, start 10.0 s and
                // now 10.6 s give 600 ms > 500, so it reports and restarts the window at 10.6 s.
                // The loop exits without a final report.
                if ((now - start) * 1000 > 500)
                {
                    if (reportProgress != null)
                    {
                        reportProgress(this.GetGlobalProgress());
                    }
                    start = now;
                }
                yield return null;
            }
        }

        /// <summary>
        /// 异步预加载集合
        /// </summary>
        /// <returns></returns>
        public void Load(Action callback, Action<float> reportProgress = null)
        {
            // 屏蔽重复开始
            if (isStarted)
            {
                return;
            }
            // Marked before the empty check, so an empty batch also counts as started and reports
            // progress 1.
            isStarted = true;

            // 如果实际没有需要预加载的内容，直接回调，然后结束
            if (preKeySet.Count == 0)
            {
                if (callback != null)
                {
                    callback();
                }
                return;
            }

            // Raised only when there is at least one key to load; an empty batch leaves the shared
            // flag as it was.
            IsInPreloading = true;

            // 加载资源集合
            int total = preKeySet.Count;
            // deal counts the finished requests across all afterLoad callbacks. total is fixed
            // here because preKeySet is cleared when this method ends.
            int deal = 0;

            for (int i = 0; i < preKeySet.Count; i++)
            {
                string key = preKeySet[i];
                // CreateRequestAsyn runs the first lambda before it starts loading, so every
                // request is in key2Req before any progress is read. key is a fresh variable in
                // each iteration, so each lambda stores under its own key.
                ResourceMgr.Instance.CreateRequestAsyn(key,
                    (req) =>
                    {
                        string[] deps = null;
                        // Dependency lists given to Add are attached here, before the request
                        // starts loading.
                        if (key2Dep.TryGetValue(req.Key, out deps))
                        {
                            req.Deps = deps;
                        }
                        key2Req.Add(key, req);
                    },
                    (_) =>
                    {
                        // Every completion except the last one only reports progress. For example,
                        // with 3 keys the first two calls reach deal 1 and 2 and return.
                        ++deal;
                        if (deal < total)
                        {
                            if (reportProgress != null)
                            {
                                reportProgress(GetGlobalProgress());
                            }
                            return;
                        }
                        // The callback fires only if, at the last completion, IsDone confirms that
                        // every request has finished; that check also clears IsInPreloading.
                        if (IsDone)
                        {
                            if (callback != null)
                            {
                                callback();
                            }
                            if (reportProgress != null)
                            {
                                reportProgress(GetGlobalProgress());
                            }
                        }
                    }
                );
            }

            // Clearing the list is safe because the instance cannot start again while isStarted
            // stays true.
            preKeySet.Clear();
        }

        /// <summary>
        /// 整体进度
        /// </summary>
        /// <returns></returns>
        public float GetGlobalProgress()
        {
            // Averages the progress of the requests: requests at 0.5 and 1.0 give 0.75. Before
            // Load the result is 0, and a started batch with no requests counts as complete (1).
            if (!isStarted)
            {
                return 0.0f;
            }
            if (key2Req.Count == 0)
            {
                return 1.0f;
            }
            float progress = 0;
            foreach (KeyValuePair<string, LoadRequest> kvp in key2Req)
            {
                progress += kvp.Value.Progress;
            }
            return progress / key2Req.Count;
        }

        /// <summary>
        /// 获取一个资源的加载进度
        /// </summary>
        /// <returns></returns>
        public float GetSingleProgress(string key)
        {
            if (!isStarted)
            {
                return 0.0f;
            }
            LoadRequest req;
            // Unlike GetLoadRequest, an unknown key after start throws instead of returning a
            // default.
            if (!key2Req.TryGetValue(key, out req))
            {
                throw new Exception(string.Format("不存在资源进度{0}", key));
            }
            return req.Progress;
        }


        /// <summary>
        /// 获取加载中的进度。已经完成/未加载的不包含在内
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, float> GetLoadingProgress()
        {
            if (!isStarted)
            {
                return null;
            }
            Dictionary<string, float> res = new Dictionary<string, float>();
            foreach (KeyValuePair<string, LoadRequest> kvp in key2Req)
            {
                LoadRequest req = kvp.Value;
                float progress = req.Progress;
                // Requests within Mathf.Epsilon of 0 (not begun) or 1 (finished) are left out, so
                // only partly loaded ones appear. The result is null before Load and empty when
                // nothing is mid-load.
                if (Mathf.Abs(progress) < Mathf.Epsilon || Mathf.Abs(progress - 1.0f) < Mathf.Epsilon)
                {
                    continue;
                }
                res.Add(req.Key, progress);
            }
            return res;
        }

        /// <summary>
        /// 预加载是否结束
        /// </summary>
        /// <returns></returns>
        public bool IsDone
        {
            get
            {
                // False before Load. True for a started batch with no requests, or when every
                // request reports IsDone; a true result also lowers the shared IsInPreloading
                // flag.
                if (!isStarted)
                {
                    return false;
                }
                if (key2Req.Count == 0)
                {
                    IsInPreloading = false;
                    return true;
                }
                foreach (KeyValuePair<string, LoadRequest> kvp in key2Req)
                {
                    if (!kvp.Value.IsDone)
                    {
                        return false;
                    }
                }
                IsInPreloading = false;
                return true;
            }
        }
    }
}
