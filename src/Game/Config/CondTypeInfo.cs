/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 条件类型定义配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class CondTypeInfo
    {
        public CondTypeInfo()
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
        /// 描述
        /// </summary>
        public string desc
        {
            get;
            set;
        }


    }



}
