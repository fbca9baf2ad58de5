/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 穿越途径配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class RouteTypeInfo
    {
        public RouteTypeInfo()
        {
        }

        /// <summary>
        /// 编号
        /// </summary>
        public int route_id
        {
            get;
            set;
        }

        /// <summary>
        /// 目的地
        /// </summary>
        public string destination
        {
            get;
            set;
        }

        /// <summary>
        /// 进入说明
        /// </summary>
        public string desc
        {
            get;
            set;
        }

        /// <summary>
        /// 场景预制
        /// </summary>
        public string route_Dlg
        {
            get;
            set;
        }


    }



}
