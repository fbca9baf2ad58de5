/// <summary>
/// 数组工具
/// </summary>
public static class FC
{
    /// <summary>
    /// Returns false for a null array instead of throwing, so Contains(null, 1) is false.
    /// </summary>
    public static bool Contains(int[] arr, int val)
    {
        return arr != null && System.Array.IndexOf(arr, val) >= 0;
    }
}
