/*
 * Turns integer item sub-type codes into display text, sending each known code to LanguageMgr with
 * a text key and Chinese text.
 */
using Newtonsoft.Json;

namespace Game.Config
{
    /// <summary>
    /// 道具子类型定义
    /// </summary>
    public static class ItemSubTypeDefine
    {
        /// <summary>
        /// 武器
        /// </summary>
        public const int Weapon = 1;
        /// <summary>
        /// 防具
        /// </summary>
        public const int Armor = 2;
        /// <summary>
        /// 护腕
        /// </summary>
        public const int Treasure = 3;
        /// <summary>
        /// 鞋子
        /// </summary>
        public const int Decoration = 4;
        
        /// <summary>
        /// 暗器
        /// </summary>
        public const int Hidden = 5;
        /// <summary>
        /// 秘籍
        /// </summary>
        public const int Book    = 6;

        /// <summary>
        /// Returns the text that LanguageMgr gives for the key paired with the code. For example,
        /// GetName(3) matches Treasure and asks for "ITEMINFO_110" with "护腕" as the second
        /// argument.
        /// </summary>
        public static string GetName(int val)
        {
            // The cases use the constants above, so a new constant returns no name until a
            // matching case is added here.
            switch (val)
            {
                case Weapon:
                    return LanguageMgr.Instance.GetText("ITEMINFO_108", "武器");
                case Armor:
                    return LanguageMgr.Instance.GetText("ITEMINFO_109", "防具");
                case Treasure:
                    return LanguageMgr.Instance.GetText("ITEMINFO_110", "护腕");
                case Decoration:
                    return LanguageMgr.Instance.GetText("ITEMINFO_111", "鞋子");
                case Hidden:
                    return LanguageMgr.Instance.GetText("ITEMINFO_112", "暗器");
                case Book:
                    return LanguageMgr.Instance.GetText("ITEMINFO_113", "秘籍");
            }

            // Any code without a case, such as 0 or 7, gets an empty string rather than null.
            return string.Empty;
        }
    }
}
