/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 年龄称谓配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class AgeTitleInfo
    {
        public AgeTitleInfo()
        {
        }

        /// <summary>
        /// 评级ID
        /// </summary>
        public int id
        {
            get;
            set;
        }

        /// <summary>
        /// 评级说明
        /// </summary>
        public string title
        {
            get;
            set;
        }

        /// <summary>
        /// 括约下限
        /// </summary>
        public int min_age
        {
            get;
            set;
        }

        /// <summary>
        /// 阔约上限
        /// </summary>
        public int max_age
        {
            get;
            set;
        }

        /// <summary>
        /// 里程碑
        /// </summary>
        public int drawing
        {
            get;
            set;
        }


    }



}
