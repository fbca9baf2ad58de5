/*
 * The text languages LanguageMgr can load (language_Simplified/_Traditional/_English).
 */
public enum LanguageType
{
    Chinese_Simple,
    Chinese_Tradition,
    English,
}
