/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 装备属性加成配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class EquipPropInfo
    {
        public EquipPropInfo()
        {
        }

        /// <summary>
        /// id（主键）
        /// </summary>
        public int id
        {
            get;
            set;
        }

        /// <summary>
        /// 初始生命值
        /// </summary>
        public int add_hp
        {
            get;
            set;
        }

        /// <summary>
        /// 初始攻击力
        /// </summary>
        public int add_attack
        {
            get;
            set;
        }

        /// <summary>
        /// 初始防御力
        /// </summary>
        public int add_defend
        {
            get;
            set;
        }

        /// <summary>
        /// 初始悟性
        /// </summary>
        public int add_agi
        {
            get;
            set;
        }

        /// <summary>
        /// 初始膂力
        /// </summary>
        public int add_str
        {
            get;
            set;
        }

        /// <summary>
        /// 初始根骨
        /// </summary>
        public int add_mag
        {
            get;
            set;
        }

        /// <summary>
        /// 生命值%
        /// </summary>
        public int add_hp_percent
        {
            get;
            set;
        }

        /// <summary>
        /// 初始攻击力%
        /// </summary>
        public int add_attack_percent
        {
            get;
            set;
        }

        /// <summary>
        /// 初始防御力%
        /// </summary>
        public int add_defend_percent
        {
            get;
            set;
        }

        /// <summary>
        /// 悟性%
        /// </summary>
        public int add_agi_percent
        {
            get;
            set;
        }

        /// <summary>
        /// 膂力%
        /// </summary>
        public int add_str_percent
        {
            get;
            set;
        }

        /// <summary>
        /// 根骨%
        /// </summary>
        public int add_mag_percent
        {
            get;
            set;
        }

        /// <summary>
        /// 装备评分加成(1-5%)
        /// </summary>
        public int score
        {
            get;
            set;
        }


    }



}
