/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 地块配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/

public class MapSectionInfo
{
    public MapSectionInfo()
    {
    }

    /// <summary>
    /// ID（主键）
    /// </summary>
    public int id
    {
        get;
        set;
    }

    /// <summary>
    /// 所属章节ID
    /// </summary>
    public int chapter_id
    {
        get;
        set;
    }

    /// <summary>
    /// 名称（中文）
    /// </summary>
    public string name
    {
        get;
        set;
    }

    /// <summary>
    /// 坐标X
    /// </summary>
    public int pos_x
    {
        get;
        set;
    }

    /// <summary>
    /// 坐标Y
    /// </summary>
    public int pos_y
    {
        get;
        set;
    }

    /// <summary>
    /// 地块大小
    /// </summary>
    public int size
    {
        get;
        set;
    }

    /// <summary>
    /// 解锁条件
    /// </summary>
    public int require
    {
        get;
        set;
    }


}

/// <summary>
/// 地块大小
/// </summary>
public class MapSectionSize
{
    /// <summary> 小矩形地块 </summary>
    public const int small = 1;
    /// <summary> 大矩形地块 </summary>
    public const int big = 2;
}

/// <summary>
/// 单元格状态
/// </summary>
public class SectionCellState
{
    /// <summary> 已完成 </summary>
    public const int Completed = 0;

    /// <summary> 已解锁 </summary>
    public const int Unlocked = 1;

    /// <summary> 未解锁 </summary>
    public const int Locked = 2;
}
