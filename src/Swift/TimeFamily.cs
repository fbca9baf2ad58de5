namespace Swift
{
    /// <summary>
    /// 获取时间打卡事件委托
    /// </summary>
    /// <param name="previous">前一个时间</param>
    /// <param name="current">当前打卡时间</param>
    public delegate void OnShiftTimeChanged(long previous, long current);
}
