/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 道具来源配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class ItemRouteInfo
    {
        public ItemRouteInfo()
        {
        }

        /// <summary>
        /// 唯一编号
        /// </summary>
        public int index
        {
            get;
            set;
        }

        /// <summary>
        /// 组编号
        /// </summary>
        public int route_group
        {
            get;
            set;
        }

        /// <summary>
        /// 场景编号
        /// </summary>
        public int route_id
        {
            get;
            set;
        }


    }



}
