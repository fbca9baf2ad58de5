/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 内力等级配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class ReportInfo
    {
        public ReportInfo()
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
        /// 描述
        /// </summary>
        public string desc
        {
            get;
            set;
        }

        /// <summary>
        /// 参数类型
        /// </summary>
        public int type
        {
            get;
            set;
        }

        /// <summary>
        /// 改变目标
        /// </summary>
        public int target
        {
            get;
            set;
        }


    }



}
