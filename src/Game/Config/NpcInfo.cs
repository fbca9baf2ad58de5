/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： NPC配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class NpcInfo
    {
        public NpcInfo()
        {
        }

        /// <summary>
        /// 编号（主键）
        /// </summary>
        public int id
        {
            get;
            set;
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string name
        {
            get;
            set;
        }

        /// <summary>
        /// 品阶
        /// </summary>
        public int rank
        {
            get;
            set;
        }

        /// <summary>
        /// 阵营
        /// </summary>
        public int camp
        {
            get;
            set;
        }

        /// <summary>
        /// 图标
        /// </summary>
        public int icon
        {
            get;
            set;
        }

        /// <summary>
        /// 等级
        /// </summary>
        public int grade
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
        /// 是否掌门
        /// </summary>
        public int chief
        {
            get;
            set;
        }

        /// <summary>
        /// 战斗编号
        /// </summary>
        public int fight_id
        {
            get;
            set;
        }


    }



}
