/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 商城配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class ShopInfo
    {
        public ShopInfo()
        {
        }

        /// <summary>
        /// 商品ID
        /// </summary>
        public int id
        {
            get;
            set;
        }

        /// <summary>
        /// 对应页面
        /// </summary>
        public int page
        {
            get;
            set;
        }

        /// <summary>
        /// 是否是样品
        /// </summary>
        public int goods
        {
            get;
            set;
        }

        /// <summary>
        /// 购买等级下限
        /// </summary>
        public int lower
        {
            get;
            set;
        }

        /// <summary>
        /// 购买等级上限
        /// </summary>
        public int upper
        {
            get;
            set;
        }

        /// <summary>
        /// 购买权重
        /// </summary>
        public int weight
        {
            get;
            set;
        }

        /// <summary>
        /// 掉落组
        /// </summary>
        public int loot_id
        {
            get;
            set;
        }

        /// <summary>
        /// 货币类型
        /// </summary>
        public int cost_type
        {
            get;
            set;
        }

        /// <summary>
        /// 价格
        /// </summary>
        public int cost_num
        {
            get;
            set;
        }


    }



}
