/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 道具合成配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class ItemComposeInfo
    {
        public ItemComposeInfo()
        {
        }

        /// <summary>
        /// 条目编号
        /// </summary>
        public int id
        {
            get;
            set;
        }

        /// <summary>
        /// 合成组
        /// </summary>
        public int group
        {
            get;
            set;
        }

        /// <summary>
        /// 需求数量
        /// </summary>
        public int cost_num
        {
            get;
            set;
        }

        /// <summary>
        /// 合成所得道具
        /// </summary>
        public int reward_item
        {
            get;
            set;
        }


    }



}
