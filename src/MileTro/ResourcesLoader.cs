/*
 * Loads one key with Resources.Load. Requests register on it, optionally at the front of the list.
 * DoLoad loads the asset once and calls OnLoaded, in list order, on each registered request that
 * is not yet done. A request that registers after loading is completed at once. CheckAllDepsDone
 * asks ResourceLoadMgr whether every dependency of every registered request is loaded.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MileTro
{
    /// <summary>
    /// 通过Resources.Load加载资源的加载器
    /// Resources.Load is synchronous, so a load asked for asynchronously is done on the frame
    /// ResourceLoadMgr starts it.
    /// </summary>
    public class ResourcesLoader : IResourceLoader
    {
        private List<LoadRequest> requests = new List<LoadRequest>();

        /// <summary>
        /// Holds the result of Resources.Load until Dispose releases it.
        /// </summary>
        private Object asset;

        public string Key { get; private set; }

        public bool IsDone { get; private set; }

        public ResourcesLoader(string key, bool syncLoad)
        {
            Key = key;
        }

        public bool HasRequest
        {
            get { return requests.Count > 0; }
        }

        public int RequestCount
        {
            get { return requests.Count; }
        }

        public void RegisterRequest(LoadRequest req, bool first)
        {
            if (first)
            {
                // Putting a request at the front makes DoLoad call it back before the requests
                // already waiting.
                requests.Insert(0, req);
            }
            else
            {
                requests.Add(req);
            }
            if (IsDone)
            {
                // A late request is completed inside RegisterRequest, before the caller's own code
                // continues.
                req.OnLoaded();
            }
        }

        public void UnregisterRequest(LoadRequest req)
        {
            requests.Remove(req);
        }

        public bool DoLoad(bool async)
        {
            if (!IsDone)
            {
                // Resources.Load returns null when nothing exists at Key. The loader is still
                // marked done, so requests complete without an asset and the load is not retried.
                asset = Resources.Load(Key);
                IsDone = true;
            }
            // The loop runs over a copy because a callback may register or unregister requests,
            // which would break enumeration of the live list.
            foreach (LoadRequest req in requests.ToArray())
            {
                if (!req.IsDone)
                {
                    req.OnLoaded();
                }
            }
            // The result is always true, because loading happens entirely within this call.
            return true;
        }

        public bool CheckAllDepsDone()
        {
            foreach (LoadRequest req in requests)
            {
                // A request with null deps counts as ready. With no registered requests at all,
                // the result is true.
                if (req.Deps == null)
                {
                    continue;
                }
                foreach (string dep in req.Deps)
                {
                    if (!ResourceLoadMgr.Instance.IsLoaded(dep))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public void Dispose()
        {
            asset = null;
            requests.Clear();
        }
    }
}
