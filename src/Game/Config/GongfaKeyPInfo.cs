/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 功法要点配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class GongfaKeyPInfo
    {
        public GongfaKeyPInfo()
        {
        }

        /// <summary>
        /// 要点编号
        /// </summary>
        public int id
        {
            get;
            set;
        }

        /// <summary>
        /// 所属功法
        /// </summary>
        public int gongfa_id
        {
            get;
            set;
        }

        /// <summary>
        /// 所在楼层
        /// </summary>
        public int floor
        {
            get;
            set;
        }

        /// <summary>
        /// 奖励组ID
        /// </summary>
        public int reward
        {
            get;
            set;
        }

        /// <summary>
        /// 效果描述
        /// </summary>
        public string effect_desc
        {
            get;
            set;
        }


    }



}
