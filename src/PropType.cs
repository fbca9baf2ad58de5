/// <summary>
/// 条件所查的玩家属性（GrowProfile.GetPropValue 的 ptype）
/// </summary>
public enum PropType
{
    /// <summary>
    /// Members count up from 1, so TotalDay is 2 and gongkecount is 28; no member is 0, so
    /// default(PropType) matches none of them.
    /// </summary>
    CurSpace = 1,
    TotalDay,
    GenerateStatus,
    ProfessionStatus,
    MartialStatus,
    RepairStatus,
    GenerateTalent,
    GongfaTalent,
    JingmaiTalent,
    SkillTalent,
    TechniqueTalent,
    MagicTalent,
    QimenTalent,
    Hp,
    Attack,
    Defend,
    Agi,
    Str,
    Mag,
    Neili,
    Spirits3,
    Spirits5,
    Pills,
    SkillMaxLevel,
    SkillRankMaxLevel,
    levelup,
    sailcount,
    gongkecount,
}
