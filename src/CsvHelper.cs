/*
 * Loads CSV tables from the Configs folder into dictionaries of typed rows. ReadIntCsv and the
 * name-based ReadStringCsv build the path, read the bytes through CommonLayer and pass them to the
 * byte-based ReadStringCsv. That method treats the first non-comment line as the header, fills
 * each row's public properties by reflection and keys the row by its first column or by a
 * caller-supplied key function. Parse failures are rethrown with the table name in a localized
 * message, and GetCfg returns default for missing keys.
 */
using Swift;
using System;
using System.Collections.Generic;
using System.Reflection;

public static class CsvHelper {
    private const string CFG_DIR = "Configs";
    private const string CFG_SUFFIX = ".csv";

    /// <summary>
    /// Parses the whole table with string keys, then converts each key with int.Parse, e.g. a row
    /// keyed "12" becomes entry 12; a non-numeric or duplicate key throws and is reported with the
    /// table name.
    /// </summary>
    public static Dictionary<int, T> ReadIntCsv<T>(string name) where T : class, new() {
        string lFilePath = GetCfgPath(name);
        byte[] byteArray = ReadFile(lFilePath);
        Dictionary<int, T> retData = null;
        try {
            var retTempData = ReadStringCsv<T>(byteArray);
            retData = new Dictionary<int, T>();
            foreach (var miData in retTempData) {
                retData.Add(int.Parse(miData.Key), miData.Value);
            }
        } catch (Exception e) {
            throw new Exception(string.Format(LanguageMgr.Instance.GetText("CSVHELPER_41", "解析csv配置表{0}出错，{1}"), name, e.Message));
        }


        return retData;
    }


    /// <summary>
    /// keyGenFunc, when given, replaces the first column as the key and is called with the fully
    /// filled row.
    /// </summary>
    public static Dictionary<string, T> ReadStringCsv<T>(string name, Func<T, string> keyGenFunc = null) where T : class, new() {
        string lFilePath = GetCfgPath(name);
        byte[] byteArray = ReadFile(lFilePath);
        Dictionary<string, T> retData = null;
        try {
            retData = ReadStringCsv<T>(byteArray, keyGenFunc);
        } catch (Exception e) {
            throw new Exception(string.Format(LanguageMgr.Instance.GetText("CSVHELPER_60", "解析csv配置表{0}出错，{1}"), name, e.Message));
        }
        return retData;

    }

    /// <summary>
    /// Returns default(T), which is null for reference types, when the key is absent.
    /// </summary>
    public static T GetCfg<T>(int key, Dictionary<int, T> infos) {
        T retData = default(T);
        infos.TryGetValue(key, out retData);
        return retData;
    }

    public static T GetCfg<T>(string key, Dictionary<string, T> infos) {
        T retData = default(T);
        infos.TryGetValue(key, out retData);
        return retData;
    }

    /// <summary>
    /// E.g. "Hero" becomes "Configs/Hero.csv".
    /// </summary>
    private static string GetCfgPath(string fileName) {
        return string.Format("{0}/{1}{2}", CFG_DIR, fileName, CFG_SUFFIX);
    }


    /// <summary>
    /// Read exceptions are logged and swallowed; when no bytes were obtained an error is logged and
    /// null is returned.
    /// </summary>
    private static byte[] ReadFile(string filePath) {
        try {
            var bytes = CommonLayer.ReadBytes(filePath);
            if (null != bytes) {
                return bytes;
            }
        } catch (Exception ex) {
            LogManager.Instance.Exception(ex);
        }
        LogManager.Instance.Error("Failed to read config: " + filePath);
        return null;
    }

    public static Dictionary<string, T> ReadStringCsv<T>(byte[] bytes, Func<T, string> keyGenFunc = null) where T : class, new() {
        // The bytes are decoded as UTF-8, and an empty text yields null rather than an empty
        // dictionary.
        string ss = System.Text.Encoding.UTF8.GetString(bytes);
        if (string.IsNullOrEmpty(ss)) {
            return null;
        }
        Dictionary<string, T> retData = new Dictionary<string, T>();
        // Splitting on both CR and LF with RemoveEmptyEntries handles Windows and Unix line
        // endings and drops blank lines.
        string[] csvLines = ss.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        string[] keys = null;
        bool bIsFirst = true;
        Type tt = typeof(T);
        // Init is looked up once per type; if T has it, it runs after each row is filled and can
        // reject that row.
        MethodInfo initMethod = tt.GetMethod("Init");
        try {
            for (int i = 0; i < csvLines.Length; i++) {
                string line = csvLines[i];
                if (string.IsNullOrEmpty(line))
                    continue;

                // Lines starting with # are skipped even before the header, so the header is the
                // first non-comment line.
                if (line[0] == '#') {
                    continue;
                }

                // Fields are split on plain commas with no quote handling, so a value cannot
                // contain a comma.
                string[] fields = line.Split(',');
                if (bIsFirst) {
                    keys = fields;

                    bIsFirst = false;

                    continue;
                }

                T item = new T();

                for (int j = 0; j < fields.Length; j++) {
                    // Header names are trimmed and matched to public properties by exact case, and
                    // columns with no matching property are ignored; a row with more fields than
                    // the header throws here and fails the table.
                    PropertyInfo prop = tt.GetProperty(keys[j].Trim());
                    if (null == prop)
                        continue;

                    Type type = prop.PropertyType;
                    string str = fields[j];

                    if (type == typeof(string)) {
                        prop.SetValue(item, str, null);
                        continue;
                    }

                    if (type == typeof(int)) {
                        // Only int parsing is lenient: a blank or bad int becomes 0, while double,
                        // float, bool and enum parse strictly and throw on bad text.
                        int val = 0;
                        int.TryParse(str, out val);
                        prop.SetValue(item, val, null);
                        continue;
                    }

                    if (type == typeof(double)) {
                        prop.SetValue(item, double.Parse(str), null);
                        continue;
                    }

                    if (type == typeof(float)) {
                        prop.SetValue(item, float.Parse(str), null);
                        continue;
                    }

                    if (type == typeof(bool)) {
                        prop.SetValue(item, bool.Parse(str), null);
                        continue;
                    }

                    // Float values are built from the raw field text through Float.New.
                    if (type == typeof(Float)) {
                        prop.SetValue(item, Float.New(str), null);
                        continue;
                    }

                    if (type.IsEnum) {
                        prop.SetValue(item, Enum.Parse(type, str), null);
                        continue;
                    }
                }

                // Only an Init that returns bool false drops the row; a void Init or one returning
                // true keeps it.
                if (null != initMethod) {
                    var ret = initMethod.Invoke(item, null);
                    if (null != ret && ret is bool) {
                        if (!((bool)ret)) {
                            continue;
                        }
                    }
                }


                // The default key is the raw, untrimmed first field; a repeated key makes Add
                // throw and fails the whole table.
                string strKey = fields[0];
                if (null != keyGenFunc) {
                    strKey = keyGenFunc(item);
                }


                retData.Add(strKey, item);
            }
        } catch (Exception e) {
            throw new Exception(LanguageMgr.Instance.GetText("CSVHELPER_216", "解析csv文件出错: ") + e.Message);
        }

        return retData;
    }
}
