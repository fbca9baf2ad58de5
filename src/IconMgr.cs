/*
 * Loads icon sprites synchronously through Resources, with each getter naming one subfolder under
 * Icons/. For example, GetItem("sword") loads "Icons/Item/sword". Nothing is cached here, so each
 * call goes through Resources.Load. When no sprite exists at the path, Resources.Load returns
 * null, and that null is passed back to the caller.
 */
using UnityEngine;

/// <summary>
/// 图标加载（Resources/Icons/分类/名字）
/// </summary>
public static class IconMgr
{
    /// <summary>
    /// The path is relative to any Resources folder. It ends in a slash, so Load only appends the
    /// kind, a slash and the name.
    /// </summary>
    private const string path = "Icons/";

    static Sprite Load(string kind, string name)
    {
        return Resources.Load<Sprite>(path + kind + "/" + name);
    }

    public static Sprite GetComFrame(string name)
    {
        return Load("ComFrame", name);
    }

    public static Sprite GetItem(string name)
    {
        return Load("Item", name);
    }

    public static Sprite GetBonus(string name)
    {
        return Load("Bonus", name);
    }

    public static Sprite GetCamp(string name)
    {
        return Load("Camp", name);
    }

    public static Sprite GetHeroFrame(string name)
    {
        return Load("HeroFrame", name);
    }

    /// <summary>
    /// The chance's decimal text is the file name, so 50 loads "Icons/Probability/50".
    /// </summary>
    public static Sprite GetProbability(int chance)
    {
        return Load("Probability", chance.ToString());
    }

    public static Sprite GetSkill(string name)
    {
        return Load("Skill", name);
    }

    public static Sprite GetTarget(string name)
    {
        return Load("Target", name);
    }

    /// <summary>
    /// This getter loads from the "Rank" folder.
    /// </summary>
    public static Sprite GetRankIcon(string name)
    {
        return Load("Rank", name);
    }

    public static Sprite GetHero(string name)
    {
        return Load("Hero", name);
    }

    public static Sprite GetDrawing(string name)
    {
        return Load("Drawing", name);
    }

    public static Sprite GetTrial(string name)
    {
        return Load("Trial", name);
    }

    public static Sprite GetNpc(string name)
    {
        return Load("Npc", name);
    }

    public static Sprite GetBuff(string name)
    {
        return Load("Buff", name);
    }

    public static Sprite GetBuilding(string name)
    {
        return Load("Building", name);
    }
}
