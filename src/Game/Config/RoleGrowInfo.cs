/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 角色成长配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class RoleGrowInfo
    {
        public RoleGrowInfo()
        {
        }

        /// <summary>
        /// 唯一编号
        /// </summary>
        public int id
        {
            get;
            set;
        }

        /// <summary>
        /// 成长编号
        /// </summary>
        public int rg_id
        {
            get;
            set;
        }

        /// <summary>
        /// 掉落组
        /// </summary>
        public int loot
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
