/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 战斗连击情况配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class SkillComboInfo
    {
        public SkillComboInfo()
        {
        }

        /// <summary>
        /// id
        /// </summary>
        public int id
        {
            get;
            set;
        }

        /// <summary>
        /// 已用招法
        /// </summary>
        public int used
        {
            get;
            set;
        }

        /// <summary>
        /// 当前回合
        /// </summary>
        public int now
        {
            get;
            set;
        }

        /// <summary>
        /// 触发概率
        /// </summary>
        public int probability
        {
            get;
            set;
        }


    }



}
