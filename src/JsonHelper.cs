using System;
using System.Collections.Generic;
using System.Reflection;
using Swift;

public static class JsonHelper {
    private const string CFG_DIR = "Configs";
    private const string CFG_SUFFIX = ".txt";


    /// <summary>
    /// The file stores a string-keyed dictionary, and each key is converted with int.Parse, so a
    /// non-numeric or duplicate key throws. With idBridge, each value's idBridge property, if T has
    /// one, is set to its original key string.
    /// </summary>
    public static Dictionary<int, T> ReadIntConfig<T>(string fileName, bool idBridge = false) {
        string lFilePath = GetCfgPath(fileName);
        byte[] byteArray = ReadFile(lFilePath);

        var stringDictionary = SerializeUtil.BinaryDeserialize<Dictionary<string, T>>(byteArray);

        var retData = new Dictionary<int, T>(stringDictionary.Count);

        if (idBridge) {  // id修改要桥梁关系
            PropertyInfo info = typeof(T).GetProperty("idBridge");
            foreach (var kv in stringDictionary) {
                retData.Add(int.Parse(kv.Key), kv.Value);
                if (null != info) {
                    // The key string is stored, not the parsed int, so "007" keeps its leading
                    // zeros while the dictionary key becomes 7; idBridge must be a string property
                    // for this to succeed.
                    info.SetValue(kv.Value, kv.Key, null);
                }
            }
        } else {
            foreach (var kv in stringDictionary) {
                retData.Add(int.Parse(kv.Key), kv.Value);
            }
        }

        return retData;
    }

    public class StringConfig<T> {
        private string fileName;
        private Dictionary<string, T> data;

        /// <summary>
        /// With deferredLoading the file is not read until Data is first accessed.
        /// </summary>
        public StringConfig(string fileName, bool deferredLoading) {
            this.fileName = fileName;
            if(deferredLoading)
                return;

            data = ReadConfig<T>(fileName);
        }

        public Dictionary<string, T> Data {
            get {
                // A load that produced null leaves data null, so it is retried on every access.
                if (null == data) {
                    data = ReadConfig<T>(fileName);
                }
                return data;
            }
        }
    }

    public class IntConfig<T>
    {
        private string fileName;
        private bool idBridge;
        private Dictionary<int, T> data;

        public IntConfig(string fileName, bool deferredLoading, bool idBridge) {
            this.fileName = fileName;
            this.idBridge = idBridge;
            if (deferredLoading) {
                return;
            }

            data = JsonHelper.ReadIntConfig<T>(fileName, idBridge);
        }

        public Dictionary<int, T> Data {
            get {
                // Same lazy load as StringConfig.Data, passing idBridge through.
                if (null == data) {
                    data = JsonHelper.ReadIntConfig<T>(fileName, idBridge);
                }
                return data;
            }
        }
    }
    public class RangeConfig<T> : IntConfig<T> {
        public RangeConfig(string fileName, bool deferredLoading, bool idBridge) : base(fileName, deferredLoading, idBridge) {
        }

        /// <summary>
        /// Sorts all keys on every call, then finds the largest key not greater than key, e.g. with
        /// keys 1, 10 and 50: key 0 gives default, 10 and 30 give the 10 entry, and 99 gives the 50
        /// entry.
        /// </summary>
        public T GetValue(int key) {
            var lstKey = new List<int>(Data.Keys);
            lstKey.Sort();
            T cfg = default(T);
            int i = 0;
            for (; i < lstKey.Count; i++) {
                if (key < lstKey[i]) {
                    if (i == 0) {
                        cfg = default(T);
                        break;
                    }
                    cfg = Data[lstKey[i - 1]];
                    break;
                } else if (key == lstKey[i]) {
                    cfg = Data[lstKey[i]];
                    break;
                }
            }

            // Reached only when key exceeds every key, because each break leaves i below Count;
            // the last range then covers all larger keys.
            if (i == lstKey.Count && i > 0) {
                cfg = Data[lstKey[i - 1]];
            }

            return cfg;
        }
    }

    /// <summary>
    /// Returns whatever SerializeUtil produces for the bytes, with the string keys kept as they
    /// are.
    /// </summary>
    public static Dictionary<string, T> ReadConfig<T>(string fileName) {
        string lFilePath = GetCfgPath(fileName);
        byte[] byteArray = ReadFile(lFilePath);
        return SerializeUtil.BinaryDeserialize<Dictionary<string, T>>(byteArray);
    }

    public static T[] ReadArrayConfig<T>(string fileName) {
        string lFilePath = GetCfgPath(fileName);
        byte[] byteArray = ReadFile(lFilePath);
        return SerializeUtil.BinaryDeserialize<T[]>(byteArray);
    }

    public static T ReadSingleConfig<T>(string fileName) {
        string lFilePath = GetCfgPath(fileName);
        byte[] byteArray = ReadFile(lFilePath);
        return SerializeUtil.BinaryDeserialize<T>(byteArray);
    }

    /// <summary>
    /// A missing Data or key gives default(T); config itself must not be null.
    /// </summary>
    public static T GetCfg<T>(int key, IntConfig<T> config) {
        var infos = config.Data;
        if (null == infos)
            return default(T);

        if (infos.TryGetValue(key, out T ret)) {
            return ret;
        }

        return default(T);
    }

    public static T GetCfg<T>(string key, StringConfig<T> config) {
        // A null or empty key returns before Data is touched, so it never triggers a deferred
        // load.
        if (string.IsNullOrEmpty(key)) {
            return default(T);
        }

        var infos = config.Data;
        if (null == infos)
            return default(T);

        T ret = default(T);
        if (infos.TryGetValue(key, out ret)) {
            return ret;
        }

        return default(T);
    }

    /// <summary>
    /// Exceptions from CommonLayer.ReadBytes are logged and become a null return, so callers get
    /// null instead of an exception.
    /// </summary>
    private static byte[] ReadFile(string filePath) {
        try {
            var bytes = CommonLayer.ReadBytes(filePath);
            if (null != bytes) {
                return bytes;
            }
        } catch (System.Exception ex) {
            LogManager.Instance.Exception(ex);
        }
        LogManager.Instance.Error("Failed to read config: " + filePath);
        return null;
    }

    /// <summary>
    /// E.g. "SCShare/GlobalConst" maps to "Configs/SCShare/GlobalConst.txt".
    /// </summary>
    private static string GetCfgPath(string fileName) {
        return string.Format("{0}/{1}{2}", CFG_DIR, fileName, CFG_SUFFIX); ;
    }

    public static StringConfig<T> NewStringConfig<T>(string fileName, bool deferredLoading){
        return new StringConfig<T>(fileName, deferredLoading);
    }

    public static StringConfig<T> NewStringConfig<T>(string fileName) {
        return NewStringConfig<T>(fileName, true);
    }

    public static IntConfig<T> NewIntConfig<T>(string fileName, bool deferredLoading, bool idBridge = false) {
        return new IntConfig<T>(fileName, deferredLoading, idBridge);
    }

    /// <summary>
    /// Always defers loading and leaves idBridge off.
    /// </summary>
    public static IntConfig<T> NewIntConfig<T>(string fileName) {
        return new IntConfig<T>(fileName, true, false);
    }

    public static RangeConfig<T> NewRangeConfig<T>(string fileName, bool deferredLoading) {
        return new RangeConfig<T>(fileName, deferredLoading, false);
    }

    /// <summary>
    /// Range configs are always created with idBridge off.
    /// </summary>
    public static RangeConfig<T> NewRangeConfig<T>(string fileName) {
        return new RangeConfig<T>(fileName, true, false);
    }
}
