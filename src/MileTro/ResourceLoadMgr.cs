/*
 * Keeps one loader per resource key, counts the requests attached to each and starts queued loads
 * a limited number at a time. A request gets or creates its loader, and a new loader joins both
 * the allLoader map and the waiting queue. Load runs the loader at once, while LoadAsyn only
 * registers the request and leaves the start to OnFrame, which Init hooks to StartUp.OnFrame.
 * UnLoad detaches a request and marks its loader as a candidate. Candidates left with no requests
 * are disposed and dropped from both collections only when an unused-asset pass runs, either on
 * demand or every interval while auto-unload is on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Swift;

namespace MileTro
{
    /// <summary>
    /// 资源加载管理器
    /// 统一管理由资源名的资源加载
    /// 实现资源的引用计数和独立加载卸载
    /// </summary>
    public class ResourceLoadMgr
    {
        public enum LoadType
        {
            WWW,
            LoadFromFile,
        }

        public static ResourceLoadMgr Instance = new ResourceLoadMgr();

        /// <summary>
        /// Caps one OnFrame pass: the pass stops after this many loaders decline to start, or after
        /// twice this many have started.
        /// </summary>
        public static int MAX_NUMBER_OF_SIMULTANEOUT_LOAD = 10;

        public static LoadType loadMode = LoadType.LoadFromFile;

        // 所有加载器
        private Dictionary<string, IResourceLoader> allLoader = new Dictionary<string, IResourceLoader>();

        // 等待加载的加载器列表是双端链表
        private LinkedList<IResourceLoader> allLoadinger = new LinkedList<IResourceLoader>();

        // 临时数组存储可能需要释放的项
        private List<IResourceLoader> allMaybeUnloadedSet = new List<IResourceLoader>();

        private bool isAutoUnload;

        /// <summary>
        /// An auto-unload runs when more than INTERVAL_AUTO_UNLOAD has passed since this time, both
        /// measured with TimeUtil.GetTime.
        /// </summary>
        private long lastAutoUnloadTime;
        private const long INTERVAL_AUTO_UNLOAD = 10 * 1000;

        public ResourceLoadMgr()
        {
        }

        public void Init()
        {
            // Loaders queued by LoadAsyn are started only from OnFrame, so nothing they queue
            // starts before this subscription; ResourceMgr.ResourcePrepareOK calls this method.
            StartUp.OnFrame += this.OnFrame;
        }

        public void Dispose()
        {
        }

        private IResourceLoader GetLoader(string key)
        {
            IResourceLoader ret = null;
            allLoader.TryGetValue(key, out ret);
            return ret;
        }

        private IResourceLoader SafeGetLoader(string key)
        {
            return SafeGetLoader(key, false);
        }

        private IResourceLoader SafeGetLoader(string key, bool syncLoad)
        {
            // An existing loader is reused, so syncLoad only matters when the loader is first
            // created. A new loader is registered and queued at the tail.
            IResourceLoader loader = GetLoader(key);
            if (loader != null)
            {
                return loader;
            }
            loader = new ResourcesLoader(key, syncLoad);
            allLoader.Add(key, loader);

            allLoadinger.AddLast(loader);
            return loader;
        }

        /// <summary>
        /// 同步加载
        /// </summary>
        /// <param name="req"></param>
        public void Load(LoadRequest req)
        {
            IResourceLoader loader = SafeGetLoader(req.Key);
            loader.RegisterRequest(req, false);
            // The loader is queued as well, and it stays in the queue until an OnFrame pass sees
            // DoLoad(true) return true or the loader is unloaded.
            loader.DoLoad(false);
        }

        /// <summary>
        /// 异步加载
        /// </summary>
        /// <param name="req"></param>
        /// <param name="syncLoad"></param>
        public void LoadAsyn(LoadRequest req, bool syncLoad, bool frist = false)
        {
            var loader = SafeGetLoader(req.Key, syncLoad);
            // frist is passed to RegisterRequest; the load itself waits for OnFrame.
            loader.RegisterRequest(req, frist);
            return;
        }

        /// <summary>
        /// 资源解除引用
        /// </summary>
        /// <param name="req"></param>
        public void UnLoad(LoadRequest req)
        {
            // Unknown keys are ignored. The loader is disposed later, by
            // CheckAllMaybeUnloadedLoader, and only if no request remains by then; the Contains
            // check keeps each candidate listed once.
            IResourceLoader loader = GetLoader(req.Key);
            if (loader != null)
            {
                if (!allMaybeUnloadedSet.Contains(loader))
                {
                    allMaybeUnloadedSet.Add(loader);
                }
                loader.UnregisterRequest(req);
                return;
            }
        }

        public bool IsLoaded(string key)
        {
            IResourceLoader loader = GetLoader(key);
            // False for an unknown key, so a disposed loader reads as not loaded.
            return loader != null && loader.IsDone;
        }

        private void StartAllLoadinger()
        {
            if (allLoadinger.Count == 0)
            {
                return;
            }
            int doingCount = 0;
            int startcount = 0;
            LinkedListNode<IResourceLoader> node = allLoadinger.First;
            while (node != null)
            {
                // Loaders whose dependencies are not all done are skipped and stay queued for a
                // later frame.
                if (!node.Value.CheckAllDepsDone())
                {
                    node = node.Next;
                    continue;
                }

                // True means the loader started and leaves the queue; false keeps it queued and
                // counts toward the limit. With the cap at 10, a pass ends at the 10th false or
                // the 20th true.
                bool start = node.Value.DoLoad(true);
                if (!start)
                {
                    doingCount++;
                    if (doingCount >= MAX_NUMBER_OF_SIMULTANEOUT_LOAD)
                    {
                        return;
                    }
                    node = node.Next;
                }
                else
                {
                    startcount++;
                    // Next is read before removal, because a removed node's Next no longer points
                    // into the list.
                    LinkedListNode<IResourceLoader> next = node;
                    node = node.Next;
                    allLoadinger.Remove(next);

                    if (startcount >= 2 * MAX_NUMBER_OF_SIMULTANEOUT_LOAD)
                        return;
                }
            }
        }

        public void EnableAutoUnloadUnusedAssets(bool enabled)
        {
            this.isAutoUnload = enabled;
            // Turning auto-unload off runs one unused-asset pass at once.
            if (!isAutoUnload)
                UnloadUnusedAssets();
        }

		public AsyncOperation UnloadUnusedAssets()
        {
			// Drops loaders left without requests before Unity is asked to unload assets that
			// nothing references, then restarts the auto-unload timer.
			CheckAllMaybeUnloadedLoader();

			lastAutoUnloadTime = TimeUtil.GetTime();
            return Resources.UnloadUnusedAssets();
        }

        public void UnLoadUnUsedAssetsOnly()
        {
			// Same pass as UnloadUnusedAssets, but it neither returns the Unity operation nor
			// moves the auto-unload timer.
			CheckAllMaybeUnloadedLoader();
			Resources.UnloadUnusedAssets();
        }

		private bool CheckAllMaybeUnloadedLoader()
		{
			if (allMaybeUnloadedSet.Count == 0)
			{
				return false;
			}
			bool HasRelase = false;
			for (int i = 0; i < allMaybeUnloadedSet.Count; ++i)
			{
				IResourceLoader loader = allMaybeUnloadedSet[i];
				// A candidate that has gained a request since UnLoad is kept. The list is cleared
				// either way, so such a loader is checked again only after another UnLoad.
				if (!loader.HasRequest)
				{
					// 无人问津，可以无情抛弃了
					loader.Dispose();
					allLoadinger.Remove(loader);
					allLoader.Remove(loader.Key);
					HasRelase = true;
				}
			}
			allMaybeUnloadedSet.Clear();
			return HasRelase;
		}

        /// <summary>
        /// 每帧更新
        /// </summary>
        public void OnFrame()
        {
            StartAllLoadinger();
            if (isAutoUnload)
            {
                var now = TimeUtil.GetTime();
                if ((now - lastAutoUnloadTime) > INTERVAL_AUTO_UNLOAD)
                {
                    UnloadUnusedAssets();
                    lastAutoUnloadTime = now;
                }
            }
        }

        public List<ResourceUsageInfo> GetResourcesUsageInfo()
        {
            var docs = new List<ResourceUsageInfo>(allLoader.Count);
            foreach (var kvp in allLoader)
            {
                docs.Add(new ResourceUsageInfo(kvp.Value));
            }
            docs.Sort(new RefCountDescendingComparer());
            return docs;
        }

        public class RefCountDescendingComparer : IComparer<ResourceUsageInfo>
        {
            public int Compare(ResourceUsageInfo tx, ResourceUsageInfo ty)
            {
                if (tx == ty) return 0;

                // A higher refCount sorts first: counts 5 and 2 give res 3, which returns -1, so 5
                // comes before 2.
                int res = tx.refCount - ty.refCount;

                if (res == 0) return 0;
                return res > 0 ? -1 : 1;
            }
        }
    }

    /// <summary>
    /// A snapshot of one loader's key and request count, taken when built; it does not follow later
    /// changes.
    /// </summary>
    public class ResourceUsageInfo
    {
        public string Key;

        public int refCount;

        public ResourceUsageInfo(IResourceLoader loader)
        {
            this.Key = loader.Key;
            this.refCount = loader.RequestCount;
        }

        public override string ToString()
        {
            // The key is left-aligned in a 20-character column, followed by a tab and the count.
            return string.Format("{0, -20}\t{1}", this.Key, this.refCount);
        }
    }
}
