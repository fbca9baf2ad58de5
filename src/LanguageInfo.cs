/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 多语言配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/

using Swift;

public class LanguageInfo
{
    public LanguageInfo()
    {
    }

    /// <summary>
    /// 词条index（主键）
    /// </summary>
    public string index
    {
        get;
        set;
    }

    /// <summary>
    /// 中文内容
    /// </summary>
    public string content
    {
        get;
        set;
    }


}
