/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 装备强化配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class EquipEnhanceInfo
    {
        public EquipEnhanceInfo()
        {
        }

        /// <summary>
        /// 装备编号
        /// </summary>
        public int id
        {
            get;
            set;
        }

        /// <summary>
        /// 装备品阶
        /// </summary>
        public int rank
        {
            get;
            set;
        }

        /// <summary>
        /// 装备阶位
        /// </summary>
        public int grade
        {
            get;
            set;
        }

        /// <summary>
        /// 需求色子点
        /// </summary>
        public int required
        {
            get;
            set;
        }

        /// <summary>
        /// 强化上限
        /// </summary>
        public int enhance_limit
        {
            get;
            set;
        }

        /// <summary>
        /// 强化值类
        /// </summary>
        public int enhance_value
        {
            get;
            set;
        }

        /// <summary>
        /// 强化表现
        /// </summary>
        public int level_id
        {
            get;
            set;
        }

        /// <summary>
        /// 特效
        /// </summary>
        public int effect
        {
            get;
            set;
        }


    }



}
