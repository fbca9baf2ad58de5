/*
 * Parses a string into a JObject; if parsing fails, it logs the bad input after a localized prefix
 * and returns null.
 */
using System;
using Newtonsoft.Json.Linq;

public class Newton_JsonHelper
{
    public static JObject ParseJson(string str)
    {
        try
        {
            return JObject.Parse(str);
        }
        catch
        {
            LogHelper.LogError("Exception", LanguageMgr.Instance.GetText("NEWTON_JSONHELPER_19","非法的Json内容：") + str);
            // Callers must check for null, because null or malformed input ends up here instead of
            // throwing.
            return null;
        }
    }
}
