/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 功法配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class GongfaInfo
    {
        public GongfaInfo()
        {
        }

        /// <summary>
        /// 道具ID
        /// </summary>
        public int id
        {
            get;
            set;
        }

        /// <summary>
        /// 功法名称
        /// </summary>
        public string name
        {
            get;
            set;
        }

        /// <summary>
        /// 功法种类
        /// </summary>
        public int grade
        {
            get;
            set;
        }

        /// <summary>
        /// 解锁条件
        /// </summary>
        public int condition
        {
            get;
            set;
        }


    }



}
