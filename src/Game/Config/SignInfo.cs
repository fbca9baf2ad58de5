/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 签到配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class SignInfo
    {
        public SignInfo()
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
        /// 奖励id
        /// </summary>
        public int reward_id
        {
            get;
            set;
        }


    }



}
