/// <summary>
/// 功能解锁 id（system_unlock 表）
/// </summary>
public enum eArtifactLevelMarkType
{
    OfflineWork = 606,      // 挂机收益
}
