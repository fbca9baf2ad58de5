/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 玩法章节配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/

public class MapChapterInfo
{
    public MapChapterInfo()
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
    /// 名称（中文）
    /// </summary>
    public string name
    {
        get;
        set;
    }


}
