// Stand-in for the Unity engine: UnityEngine.Networking. Nothing is fetched here: every request
// ends at once as a network error.
using System;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class UnityWebRequest : IDisposable
    {
        private UnityWebRequest()
        {
        }

        /// <summary>
        /// Stored but never read in this stub, whereas in Unity a nonzero timeout aborts the
        /// request after that many seconds.
        /// </summary>
        public int timeout { get; set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }

        public static UnityWebRequest GetAssetBundle(string uri)
        {
            return new UnityWebRequest();
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            isNetworkError = true;
            error = "Cannot connect to destination host";
            return new UnityWebRequestAsyncOperation();
        }

        public void Dispose()
        {
        }
    }

    public static class DownloadHandlerAssetBundle
    {
        public static AssetBundle GetContent(UnityWebRequest www)
        {
            return null;
        }
    }
}
