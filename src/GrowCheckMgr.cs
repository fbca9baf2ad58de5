/// <summary>
/// 江湖预期检查
/// </summary>
public static class GrowCheckMgr
{
    /// <summary>
    /// 预期状态（同 ExpectStateDefine）
    /// </summary>
    public enum ExpectState
    {
        Completed = 2,      //已达成
    }
}
