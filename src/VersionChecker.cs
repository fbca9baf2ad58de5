/*
 * Checks whether the packaged game version matches the server's. StartCheck is a coroutine: it
 * reads the version config synchronously from a local bundle, fetches the remote one as an asset
 * bundle with retries, and compares the two version strings. Result becomes true only when both
 * load and the versions are equal. A mismatch calls onVerUpdate instead, and failures go through
 * ReportError to the onError callback that StartCheck stores in a field.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using System;
using System.Text;

[Serializable]
public class VersionCfg
{
    /// <summary>
    /// Compared as an exact string, so "1.0" and "1.0.0" count as different versions.
    /// </summary>
    public string version;
}

public class VersionChecker : MonoBehaviour
{
    VersionCfg packageVerCfg = null;
    VersionCfg remoteVerCfg = null;

    /// <summary>
    /// At most 5 requests are sent; the timeout is in seconds per request.
    /// </summary>
    const int MAX_TRY_TIMES = 5;
    const int MAX_TIME_OUT = 6;

    public bool Result
    {
        get;
        private set;
    }

    System.Action<string> onError;

    public IEnumerator StartCheck(System.Action<string> onError, System.Action onVerUpdate)
    {
        // Reset so a repeated check never reuses an earlier result.
        Result = false;
        packageVerCfg = null;
        remoteVerCfg = null;

        this.onError = onError;

        //读取包体版本文件
        ReadStreamingVerCfg();
        // A null here also follows an exception inside ReadStreamingVerCfg, which only logs the
        // exception.
        if(packageVerCfg == null)
        {
            ReportError(LanguageMgr.Instance.GetText("VERSIONCHECKER_35", "读取内部版本文件失败"));
            yield break;
        }
        //读取远端版本文件_重试次数
        yield return StartCoroutine(ReadRemoteVerCfg());
        if(remoteVerCfg == null)
        {
            ReportError(LanguageMgr.Instance.GetText("VERSIONCHECKER_43", "读取远程版本文件失败"));
            yield break;
        }
        // Any difference, older or newer, is treated as an update; Result stays false.
        if(!packageVerCfg.version.Equals(remoteVerCfg.version))
        {
            if(onVerUpdate != null)
            {
                onVerUpdate();
            }
            yield break;
        }

        Result = true;
        yield return 0;
    }

    void ReadStreamingVerCfg()
    {
        try
        {
            AssetBundle ab = AssetBundle.LoadFromFile(ABUtil.StreamingVersionCfgPath);
            TextAsset ta = ab.LoadAsset<TextAsset>(ClientUtil.ClientCfg);
            // Unload(false) frees the bundle but keeps loaded assets, so ta remains readable.
            ab.Unload(false);

            string text = Encoding.UTF8.GetString(ta.bytes);

            packageVerCfg = JsonUtility.FromJson<VersionCfg>(text);
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
    }

    IEnumerator ReadRemoteVerCfg()
    {
        int tryTimes = 0;
        while(true)
        {
            // A random query value makes each URL distinct so caches cannot serve an old version
            // file.
            string path = ABUtil.RemoteVersionCfgPath + "?v=" + UnityEngine.Random.Range(0, int.MaxValue);
            using (UnityWebRequest request = UnityWebRequest.GetAssetBundle(path))
            {
                request.timeout = MAX_TIME_OUT;
                yield return request.SendWebRequest();
                // Failures 1 to 4 retry at once with no delay, and the 5th reports and stops. The
                // log prints tryTimes - 1, so the first failure is logged as 0.
                tryTimes++;
                if (request.isNetworkError || request.isHttpError)
                {
                    if(tryTimes < MAX_TRY_TIMES)
                    {
                        Debug.Log(string.Format(LanguageMgr.Instance.GetText("VERSIONCHECKER_97", "第{0}次下载版本文件失败, 错误原因: {1}, code: {2}"), tryTimes - 1, request.error, request.responseCode));
                        continue;
                    }
                    else
                    {
                        ReportError(LanguageMgr.Instance.GetText("VERSIONCHECKER_101", "下载版本文件失败, 网络连接正常后重试, 错误原因: ") + request.error + " , code: " + request.responseCode);
                        break;
                    }
                }
                // A parse failure is reported once and not retried, since the break below follows
                // either way.
                AssetBundle ab = null;
                try
                {
                    ab = DownloadHandlerAssetBundle.GetContent(request);
                    TextAsset ta = ab.LoadAsset<TextAsset>(ClientUtil.ClientCfg);
                    string text = Encoding.UTF8.GetString(ta.bytes);
                    remoteVerCfg = JsonUtility.FromJson<VersionCfg>(text);
                    Debug.Log(LanguageMgr.Instance.GetText("VERSIONCHECKER_112", "读取远程版本文件成功!!!"));
                }
                catch (Exception ex)
                {
                    Debug.LogException(new Exception(LanguageMgr.Instance.GetText("VERSIONCHECKER_116", "版本文件解析失败") + (ex).ToString()));
                    ReportError(LanguageMgr.Instance.GetText("VERSIONCHECKER_117", "版本文件解析失败, 请确保网络连接正常后重试"));
                }
                finally
                {
                    if (ab != null)
                    {
                        ab.Unload(false);
                    }
                }
                break;
            }
        }
    }

    void ReportError(string err)
    {
        if (onError != null)
        {
            onError(err);
        }
    }
}
