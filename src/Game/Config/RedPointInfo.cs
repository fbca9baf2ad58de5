/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 红点信息表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/ 


namespace Game.Config
{
    public class RedPointInfo
    {
        public RedPointInfo()
        {
        }

        /// <summary>
        /// ID
        /// </summary>
        public int id
        {
            get;
            set;
        }

        /// <summary>
        /// 功能
        /// </summary>
        public string name
        {
            get;
            set;
        }

        /// <summary>
        /// 预制件地址
        /// </summary>
        public string prefabs
        {
            get;
            set;
        }

        /// <summary>
        /// 位置（位移、缩放、旋转）
        /// </summary>
        public string position
        {
            get;
            set;
        }

        /// <summary>
        /// X坐标
        /// </summary>
        public int dev_x
        {
            get;
            set;
        }

        /// <summary>
        /// Y坐标
        /// </summary>
        public int dev_y
        {
            get;
            set;
        }

        /// <summary>
        /// 子ID（用来争取的显示哪个按钮红点的）
        /// </summary>
        public string sub_id
        {
            get;
            set;
        }

        /// <summary>
        /// 是否为一次性红点（0—>一次性，1—>会反复）
        /// </summary>
        public string disposable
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
