/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 技能树楼层配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class SkillTreeFloorInfo
    {
        public SkillTreeFloorInfo()
        {
        }

        /// <summary>
        /// 楼层
        /// </summary>
        public int floor
        {
            get;
            set;
        }

        /// <summary>
        /// 解锁条件
        /// </summary>
        public int condition
        {
            get;
            set;
        }

        /// <summary>
        /// 奖励组
        /// </summary>
        public int reward_id
        {
            get;
            set;
        }


    }



}
