/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 跑马灯配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class LampInfo
    {
        public LampInfo()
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
        /// 分组
        /// </summary>
        public int group
        {
            get;
            set;
        }

        /// <summary>
        /// 说明
        /// </summary>
        public string desc
        {
            get;
            set;
        }


    }



}
