/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 社交字典配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class SkillTreeInfo
    {
        public SkillTreeInfo()
        {
        }

        /// <summary>
        /// 玩家解锁条件
        /// </summary>
        public int id
        {
            get;
            set;
        }

        /// <summary>
        /// 末位楼层
        /// </summary>
        public int floor
        {
            get;
            set;
        }

        /// <summary>
        /// 对应权重组
        /// </summary>
        public int skill_group
        {
            get;
            set;
        }

        /// <summary>
        /// 词条名称
        /// </summary>
        public string name
        {
            get;
            set;
        }

        /// <summary>
        /// 初始解锁否
        /// </summary>
        public int initial
        {
            get;
            set;
        }

        /// <summary>
        /// 解锁道具ID
        /// </summary>
        public int item_id
        {
            get;
            set;
        }

        /// <summary>
        /// 解锁道具数
        /// </summary>
        public int item_num
        {
            get;
            set;
        }


    }



}
