/*
 * Runs the start-up asset update. StartUpdate stores the caller's callbacks, adds an
 * AssetBundleDownloader component to this same GameObject, subscribes the progress and download
 * handlers to it, and starts the OnUpdateGame coroutine. That coroutine picks a download routine
 * by myLoadStrategy and waits for it to finish. It then reads the downloader's error flag and
 * reports either LastErr or success.
 */
using System.Collections;
using System;
using UnityEngine;

public class GameUpdater : MonoBehaviour
{
    public enum LoadStrategy
    {
        DEVELOP, //开发时，直接读取Unity原始资源，无需构建AssetBundle
        PUBLISH, //发布时，分析版本文件，下载缺少文件

        DEBUG_STREAMING, //直接读取本地StreamingAssets目录, 调试用
        DEBUG_CACHING, //直接读取本地Caching目录(需要先下载一次)，调试用
    }

    //加载策略
    public LoadStrategy myLoadStrategy;

    //下载完成事件
    System.Action myUpdateSucEvent;
    //下载失败事件
    System.Action<string> myUpdateFailedEvent;

    AssetBundleDownloader myDownloader;
    
    /// <summary>
    /// The strategy argument always overwrites myLoadStrategy, so a value set on the field
    /// beforehand is replaced, with PUBLISH as the default.
    /// </summary>
    public void StartUpdate(
        Action sucEvent,
        Action<string> failedEvent,
        Action<float> progressEvent,
        Action<int, int, AssetBundleDownloader.IFeedBack> downloadEvent,
        LoadStrategy overridePhoneLoadStrategy = LoadStrategy.PUBLISH,
        bool overridePhoneHotFix = true)
    {
        myUpdateSucEvent = sucEvent;
        myUpdateFailedEvent = failedEvent;
        myLoadStrategy = overridePhoneLoadStrategy;

        // Each call adds another downloader component, and only the newest one is kept in
        // myDownloader.
        myDownloader = gameObject.AddComponent<AssetBundleDownloader>();
        myDownloader.ProgressEvent += progressEvent;
        myDownloader.DownloadEvent += downloadEvent;

        StartCoroutine(OnUpdateGame());
    }

    IEnumerator OnUpdateGame()
    {
        switch (myLoadStrategy)
        {
            case LoadStrategy.DEVELOP:
                {
                    break;
                }

            case LoadStrategy.DEBUG_STREAMING:
                {
                    yield return StartCoroutine(myDownloader.StartDownload_Streaming());
                    break;
                }

            case LoadStrategy.DEBUG_CACHING:
                {
                    yield return StartCoroutine(myDownloader.StartDownload_Caching());
                    break;
                }

            case LoadStrategy.PUBLISH:
                {
                    yield return StartCoroutine(myDownloader.StartDownload_Publish());
                    break;
                }
            default:
                {
                    break;
                }
        }
        
        // This runs after every branch, including DEVELOP and unknown values where nothing was
        // downloaded; a failure returns before the success log and callback.
        if(myDownloader.error)
        {
            if(myUpdateFailedEvent != null)
            {
                myUpdateFailedEvent(myDownloader.LastErr);
            }
            yield break;
        }
        Debug.Log(LanguageMgr.Instance.GetText("GAMEUPDATER_75", "更新完成!!!"));
        if(myUpdateSucEvent != null)
        {
            myUpdateSucEvent();
        }
    }

    /// <summary>
    /// Clearing the callbacks drops this object's references to the caller's handlers once it is
    /// destroyed.
    /// </summary>
    void OnDestroy()
    {
        myUpdateSucEvent = null;
        myUpdateFailedEvent = null;
    }


}
