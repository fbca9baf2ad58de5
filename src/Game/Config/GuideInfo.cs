/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 内力等级配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class GuideInfo
    {
        public GuideInfo()
        {
        }

        /// <summary>
        /// 内力等级
        /// </summary>
        public int id
        {
            get;
            set;
        }

        /// <summary>
        /// 名号
        /// </summary>
        public int group
        {
            get;
            set;
        }

        /// <summary>
        /// 名号描述
        /// </summary>
        public string desc
        {
            get;
            set;
        }

        /// <summary>
        /// 替换类型
        /// </summary>
        public int replace
        {
            get;
            set;
        }


    }



}
