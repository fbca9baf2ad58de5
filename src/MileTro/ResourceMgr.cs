/*
 * Front door for reading resource files and creating load requests. File reads check the local
 * patch directory first and fall back to the application package, which InitApk opens as a zip and
 * which must be open before any package lookup. LoadResourceCfgs fills allResInfos from the AllRes
 * config, and the preloading request methods use its depends lists to load dependencies through a
 * PreLoading batch before the main request starts. Unloading and usage reports pass through to the
 * ResourceLoadMgr singleton, and ResourcePrepareOK switches on that manager's per-frame loading.
 */
using System.IO;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Swift;
using Swift.Lib;

namespace MileTro
{
    public class ResourceMgr
    {
        /// <summary>
        /// Single shared instance; the constructor is protected, so other code uses Instance.
        /// </summary>
        public static ResourceMgr Instance = new ResourceMgr();

        // 一系列索引
        public Dictionary<string, AssetBundleInfo> allResInfos = null;

		private const string AllResCfg = "AllRes/AllRes.json";

		private ZipFile apk;

        private Dictionary<string, string> resPackInfos = null;

        protected ResourceMgr()
        {
        }

        public void Init()
        {
        }

		public void InitApk()
		{
			// Opens the package only once, and later calls keep the same ZipFile. Until this runs
			// apk is null, so package lookups cannot work.
			if (apk == null)
				apk = new ZipFile(Application.dataPath, false);
		}

		public void Dispose()
        {
            // Shuts down the loader manager and closes the package; a later InitApk opens it
            // again.
            ResourceLoadMgr.Instance.Dispose();

			if (apk != null)
			{
				apk.Dispose();
				apk = null;
			}
		}

        /// <summary>
        /// 全部准备工作完成时调用。
        /// 加载资源管理器
        /// </summary>
        public void ResourcePrepareOK()
        {
            ResourceLoadMgr.Instance.Init();
        }

        public AssetBundleInfo GetResInfo(string key)
        {
            // Null both before LoadResourceCfgs has succeeded and for unknown keys; the preloading
            // methods treat null as having no dependencies.
            if (allResInfos == null)
                return null;
            AssetBundleInfo info;
            if (allResInfos.TryGetValue(key, out info))
                return info;
            return null;
        }

        public string GetEditorResInfo(string key)
        {
            return string.Empty;
        }

        public void LoadResourceCfgs()
        {
            var bytes = ReadBytes(AllResCfg);
            TryParseResourceInfos(bytes);
        }

        private void ParseEditorRes()
        {

        }

        private void TryParseResourceInfos(byte[] bytes)
        {
            // A missing config leaves allResInfos as it was, which is null before the first
            // successful load.
            if (bytes == null)
                return;

            allResInfos = SerializeUtil.BinaryDeserialize< Dictionary<string, AssetBundleInfo> >(bytes);
        }

        public byte[] ReadBytes(string path)
        {
            // A patched copy shadows the packaged one; the result is null when neither has the
            // path.
            if (ExistInLocalPatch(path))
            {
                return this.ReadBytesFromLocalPatch(path);
            }
            else if (ExistInPackage(path))
            {
                return this.ReadBytesFromPackage(path);
            }
            return null;
        }

        public string ReadString(string path)
        {
            return ReadString(path, Encoding.UTF8);
        }

        public string ReadString(string path, Encoding encoding)
        {
            var buff = this.ReadBytes(path);
            // A missing file gives null rather than an empty string.
            if (buff == null)
                return null;
            return encoding.GetString(buff);
        }

        public bool Exist(string path)
        {
            return ExistInLocalPatch(path) || ExistInPackage(path);
        }

        public byte[] ReadBytesFromLocalPatch(string path)
        {
            string fullPath = ResourcePathUtil.LocalPatchPath + "/" + path;
            // The relative path is joined to LocalPatchPath with '/', and the bytes pass through
            // EscapeBom together with the path.
            return TalteBex.BytesUtil.EscapeBom(path, File.ReadAllBytes(fullPath));
        }

        public string GetFilePathInLocalPatch(string path)
        {
			return ResourcePathUtil.LocalPatchPath + "/" + path;
        }

        public bool ExistInLocalPatch(string path)
        {
            string fullPath = ResourcePathUtil.LocalPatchPath + "/" + path;
            return File.Exists(fullPath);
        }

        public byte[] ReadBytesFromPackage(string path)
        {
			// The relative path is mapped with ResourcePathUtil.GetAssetPath before the lookup
			// inside the package zip.
			return TalteBex.BytesUtil.EscapeBom(path, apk.ReadFile(ResourcePathUtil.GetAssetPath(path)));
        }

        public bool ExistInPackage(string path)
        {
			return apk.ExistFile(ResourcePathUtil.GetAssetPath(path));
        }

        public LoadRequest CreateRequestSyn(string key, Action<LoadRequest> afterCreate, Action<LoadRequest> afterLoad, object state = null)
        {
            LoadRequest req = new LoadRequest(key);
            if (afterCreate != null)
            {
                // afterCreate runs before State is set and before loading, so it can adjust the
                // request but does not see the state yet. StartCreate(false) loads in place, and
                // afterLoad runs after it.
                afterCreate(req);
            }
            req.State = state;
            req.StartCreate(false);
            if (afterLoad != null)
            {
                afterLoad(req);
            }
            return req;
        }

        /// <summary>
        /// 同步加载，开始时候预加载依赖。
        /// </summary>
        /// <param name="key"></param>
        /// <param name="afterCreate"></param>
        /// <param name="afterLoad"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public IEnumerator CreateRequestSynPreloading(string key, Action<LoadRequest> afterCreate, Action<LoadRequest> afterLoad, object state = null)
        {
            // The request is not returned; callers reach it only through the two callbacks.
            LoadRequest req = new LoadRequest(key);
            if (afterCreate != null)
            {
                afterCreate(req);
            }
            req.State = state;

            // 如果实际没有需要预加载的内容，直接回调，然后结束
            AssetBundleInfo info = GetResInfo(key);
            // The dependencies load as one batch kept on req.preLoading, and this coroutine waits
            // for all of them before the main request is created synchronously.
            if (info!=null && info.depends != null && info.depends.Length > 0)
            {
                //遍历实际依赖项
                PreLoading loading = new PreLoading();
                req.preLoading = loading;

                for (int i = 0; i < info.depends.Length; i++)
                {
                    loading.Add(info.depends[i]);
                }
                // The empty action discards progress reports.
                yield return StartUp.Instance.StartCoroutine(loading.LoadSync((f) => { }));
            }

            req.StartCreate(false);

            if (afterLoad != null)
            {
                afterLoad(req);
            }
        }

        /// <summary>
        /// 加载一个资源
        /// </summary>
        /// <param name="key"></param>
        /// <param name="afterCreate">创建的时候执行回到，返回这个request状态的可以修改。用于设置一些callbackfuction</param>
        /// <param name="afterLoad">加载结束的时候使用，通常去读 mesh texture audioclip等等</param>
        /// <param name="state">加载状态</param>
        /// <returns></returns>
        public LoadRequest CreateRequestAsyn(string key, Action<LoadRequest> afterCreate, Action<LoadRequest> afterLoad, object state = null, bool frist = false)
        {
            LoadRequest req = new LoadRequest(key);
            if (afterCreate != null)
            {
                afterCreate(req);
            }
            req.State = state;
            // afterLoad is subscribed before StartCreate, so it is in place before loading begins,
            // and it receives the request itself.
            req.LoadedCallback += () => { if (afterLoad != null) { afterLoad(req); } };
            // frist is forwarded to StartCreate.
            req.StartCreate(true, frist);
            return req;
        }
        /// <summary>
        /// 异步加载，开始时候预加载依赖。
        /// </summary>
        /// <param name="key"></param>
        /// <param name="afterCreate"></param>
        /// <param name="afterLoad"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public LoadRequest CreateRequestAsynPreloading(string key, Action<LoadRequest> afterCreate, Action<LoadRequest> afterLoad, object state = null)
        {
            LoadRequest req = new LoadRequest(key);
            if (afterCreate != null)
            {
                afterCreate(req);
            }
            req.State = state;
            req.LoadedCallback += () => { if (afterLoad != null) { afterLoad(req); } };

            // 如果实际没有需要预加载的内容，直接开始创建
            AssetBundleInfo info = GetResInfo(key);
            // With dependencies, StartCreate waits until the PreLoading batch completes, so the
            // returned request may not have started yet. Unlike CreateRequestAsyn, no frist flag
            // is passed.
            if (info != null && info.depends != null && info.depends.Length > 0)
            {
                //遍历实际依赖项
                PreLoading loading = new PreLoading();
                req.preLoading = loading;

                for (int i = 0; i < info.depends.Length; i++)
                {
                    loading.Add(info.depends[i]);
                }
                loading.Load(() =>
                {
                    req.StartCreate(true);
                }, null);
            }
            else
            {
                req.StartCreate(true);
            }
            return req;
        }

        public void EnableAutoUnloadUnusedAssets(bool enabled)
        {
            ResourceLoadMgr.Instance.EnableAutoUnloadUnusedAssets(enabled);
        }

		public AsyncOperation UnloadUnusedAssets()
        {
            return ResourceLoadMgr.Instance.UnloadUnusedAssets();
        }

        public void UnLoadUnUsedAssetsOnly()
        {
            ResourceLoadMgr.Instance.UnLoadUnUsedAssetsOnly();
        }

        public string BuildResourcesUsageInfoString()
        {
            // One line per loader, highest request count first, each line ending in a newline.
            List<ResourceUsageInfo> list = ResourceLoadMgr.Instance.GetResourcesUsageInfo();
            StringBuilder builder = new StringBuilder();
            foreach (var item in list)
            {
                builder.Append(item.ToString());
                builder.Append("\n");
            }

            return builder.ToString();
        }
    }
}
