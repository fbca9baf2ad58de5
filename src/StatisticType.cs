/// <summary>
/// 统计键（StatisticProfile.GetStatisticData 的键）
/// </summary>
public enum StatisticType
{
    upGrade = 1,
    Sail = 2,
    BangPai = 3,
    Gongke0 = 4,
    Gongke1 = 5,
    Gongke2 = 6,
    Gongke3 = 7,
}
