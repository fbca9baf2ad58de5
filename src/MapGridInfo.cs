/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 事件格位配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/

public class MapGridInfo
{
    public MapGridInfo()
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
    /// 所属地块ID
    /// </summary>
    public int section_id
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
    /// 类别
    /// </summary>
    public int category
    {
        get;
        set;
    }

    /// <summary>
    /// UI_NEWS
    /// </summary>
    public int icon
    {
        get;
        set;
    }

    /// <summary>
    /// 提示（中文）
    /// </summary>
    public string tip
    {
        get;
        set;
    }

    /// <summary>
    /// 关卡ID
    /// </summary>
    public string level_id
    {
        get;
        set;
    }

    /// <summary>
    /// 试炼表ID
    /// </summary>
    public int examine_id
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
    /// 初始状态
    /// </summary>
    public int initial
    {
        get;
        set;
    }

    /// <summary>
    /// 解锁条件（和）
    /// </summary>
    public string unlock
    {
        get;
        set;
    }

    /// <summary>
    /// 解锁条件（或）
    /// </summary>
    public string sequence
    {
        get;
        set;
    }

    /// <summary>
    /// 路线ID
    /// </summary>
    public int route_id
    {
        get;
        set;
    }


}
/// <summary>
/// 格位类别
/// </summary>
public class GridCataDefine
{
    /// <summary> 关卡 </summary>
    public const int Challenge = 1;
    /// <summary> 武道会 </summary>
    public const int Tower = 2;
    /// <summary> 试炼场 </summary>
    public const int Trial = 3;
    /// <summary> 对话 </summary>
    public const int Dialogue = 4;

}

/// <summary>
/// 单元格状态
/// </summary>
public class GridCellState
{
    /// <summary> 已完成 </summary>
    public const int Completed = 3;

    /// <summary> 已解锁 </summary>
    public const int Unlocked = 2;

    /// <summary> 未解锁 </summary>
    public const int Locked = 1;

    /// <summary> 不可见 </summary>
    public const int Invisible = 0;
}
