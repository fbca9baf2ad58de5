/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 系统解锁配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/ 


public class SystemUnlockInfo
{
    public SystemUnlockInfo()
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
    /// 功能菜单id
    /// </summary>
    public int grid_id
    {
        get;
        set;
    }

    /// <summary>
    /// 描述
    /// </summary>
    public string desc
    {
        get;
        set;
    }


}
