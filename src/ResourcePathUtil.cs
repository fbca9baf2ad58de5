/*
 * Builds asset and storage paths for a Unity app. Unity's persistent-data and streaming-assets
 * paths are cached on first read, and the local patch folder is derived from the persistent path.
 * A null field means the path has not been read yet.
 */
using System;
using UnityEngine;


public static class ResourcePathUtil
{
    static string _PersistentDataPath;
    static string _StreamingAssetsPath;
    static string _LocalPatchPath;


    public static string GetAssetPath(string path)
    {
        // Adds a lowercase folder prefix, so "ui/main" becomes "assets/ui/main".
        return "assets/" + path;
    }
    /// <summary>
    /// 获取在包内资源路径
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static string GetFilePathInPackage(string path)
    {
        throw new NotSupportedException();
    }

    public static string PersistentDataPath
    {
        get
        {
            // The property stores Unity's value on first access and returns the stored string
            // after that.
            if (_PersistentDataPath == null)
            {
                _PersistentDataPath = Application.persistentDataPath;
            }
            return _PersistentDataPath;
        }
    }

    public static string StreamingAssetsPath
    {
        get
        {
            if (_StreamingAssetsPath == null)
            {
                _StreamingAssetsPath = Application.streamingAssetsPath;
            }
            return _StreamingAssetsPath;
        }
    }

    public static string LocalPatchPath
    {
        get
        {
            if (_LocalPatchPath == null)
            {
                // Reading this property also fills the persistent-path cache; for example,
                // "/data/app" becomes "/data/app/LocalPatch".
                _LocalPatchPath = PersistentDataPath + "/LocalPatch";
            }
            return _LocalPatchPath;
        }
    }
}
