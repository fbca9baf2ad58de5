/*
 * Translates text keys through the language table in ConfigMgr, falling back to a given default or
 * the key itself. InitLanguageDic picks the CSV for GlobalConst.myLanguage, and InitText rewrites
 * string properties of config rows that carry a "$$" prefix into their translated text.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System;
using Game.Config;

/// <summary>
/// 多语言管理工具
/// </summary>
public class LanguageMgr
{
    public static LanguageMgr Instance = new LanguageMgr();

    public LanguageMgr()
    {
    }

    /// <summary>
    /// 获取多语言字符串，如果找不到，返回默认值（没有默认值时返回key）
    /// </summary>
    public string GetText(string key, string oldText = null)
    {
        // Trims newlines and spaces at both ends so that keys read from data files still match.
        key = key.Trim(new[] { '\n', '\r', ' ' });
        LanguageInfo info = Game.Config.ConfigMgr.Instance.GetLanguageInfo(key);
        if (info == null)
        {
            return oldText ?? key;
        }

        string content = info.content;
        // Table text stores line breaks as a literal backslash-n, and these are turned into real
        // newlines.
        content = content.Replace("\\n", "\n");
        return content;
    }

    /// <summary>
    /// 初始化多语言字典
    /// </summary>
    public Dictionary<string, LanguageInfo> InitLanguageDic()
    {
        switch (GlobalConst.myLanguage)
        {
            case LanguageType.Chinese_Simple:
                return CsvHelper.ReadStringCsv<LanguageInfo>("SCShare/language_Simplified");
            case LanguageType.Chinese_Tradition:
                return CsvHelper.ReadStringCsv<LanguageInfo>("SCShare/language_Traditional");
            case LanguageType.English:
                return CsvHelper.ReadStringCsv<LanguageInfo>("SCShare/language_English");
            default:
                // Any other language falls back to the simplified Chinese table.
                return CsvHelper.ReadStringCsv<LanguageInfo>("SCShare/language_Simplified");
        }
    }

    /// <summary>
    /// 初始化任意csv中的多语言词条
    /// </summary>
    public Dictionary<int, T> InitText<T>(Dictionary<int, T> dic) where T : class, new()
    {
        Type ti = typeof(T);
        Dictionary<int, T> newDic = new Dictionary<int, T>();
        foreach (KeyValuePair<int, T> kv in dic)
        {
            T t = new T();
            // The fresh T is replaced by the existing row, so the rewrites below also change the
            // objects in the input dictionary.
            t = kv.Value;
            PropertyInfo[] fs = ti.GetProperties();
            foreach (PropertyInfo f in fs)
            {
                if (null == f)
                {   
                    continue;
                }

                Type pt = f.PropertyType;
                if (pt != typeof(string))
                {
                    continue;
                }

                var cv = (string)f.GetValue(t);
                // Values of two characters or fewer are skipped, so a bare "$$" stays as it is.
                if (string.IsNullOrEmpty(cv) || cv.Length <= 2)
                {
                    continue;
                }

                if (cv[0] == '$' && cv[1] == '$')
                {
                    cv = cv.Remove(0, 2);

                    // "$$ITEM_1" becomes the key "ITEM_1"; if that key has no entry, the stripped
                    // key itself is stored.
                    cv = GetText(cv, cv);
                    f.SetValue(t, cv, null);
                }
            }

            newDic.Add(kv.Key, t);
        }
        return newDic;
    }
}
