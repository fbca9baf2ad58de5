/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 奖励类型定义配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class LootTypeInfo
    {
        public LootTypeInfo()
        {
        }

        /// <summary>
        /// 奖励类型
        /// </summary>
        public int id
        {
            get;
            set;
        }

        /// <summary>
        /// 奖励名称
        /// </summary>
        public string name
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


    }



}
