namespace ProjectS.Game
{
    /// <summary>
    /// 武功节点状态
    /// </summary>
    public enum GongfaPointState
    {
        Notyet,     // 未达成
        Doing,      // 下一个要修炼的
        Done,       // 已达成
    }
}
