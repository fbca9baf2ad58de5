/*
 * Loads a config by name from StreamingAssets/Configs/<name>.txt and parses its text into T with
 * JsonText; for example, "item" reads Configs/item.txt.
 */
using UnityEngine;

namespace CybeLia
{
    /// <summary>
    /// 加载Json格式的配置文件
    /// </summary>
    public class JsonLoader
    {
        /// <summary>
        /// 配置文件存放在"StreamingAssets"目录下的如下目录下
        /// </summary>
        private const string CFG_DIR = "Configs";

        /// <summary>
        /// 配置文件类型
        /// </summary>
        private const string CFG_SUFFIX = ".txt";

        /// <summary>
        /// 读取Json配置文件中内容
        /// </summary>
        public static T ReadFromJson<T>(string name)
        {
            string strJson = ReadAllText(GetJsonPath(name));
            return JsonText.Deserialize<T>(strJson);
        }

        /// <summary>
        /// 获取json地址
        /// </summary>
        private static string GetJsonPath(string name)
        {
            return string.Format("{0}/{1}{2}", CFG_DIR, name, CFG_SUFFIX);
        }

        private static string ReadAllText(string path)
        {
            string filePath = Application.streamingAssetsPath + "/" + path;
            if (!filePath.Contains("://")) filePath = "file://" + filePath;
            using (WWW www = new WWW(filePath))
            {
                while (!www.isDone) { }
                return www.text;
            }
        }
    }
}
