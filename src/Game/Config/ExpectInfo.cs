/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 目标列表配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class ExpectInfo
    {
        public ExpectInfo()
        {
        }

        /// <summary>
        /// ID（主键）
        /// </summary>
        public int id
        {
            get;
            set;
        }

        /// <summary>
        /// 名字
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

        /// <summary>
        /// 奖励
        /// </summary>
        public int reward
        {
            get;
            set;
        }

        /// <summary>
        /// 解锁条件
        /// </summary>
        public int conditionunlock
        {
            get;
            set;
        }

        /// <summary>
        /// 完成条件
        /// </summary>
        public int conditionfinish
        {
            get;
            set;
        }

        /// <summary>
        /// 截止时间
        /// </summary>
        public int time
        {
            get;
            set;
        }

        /// <summary>
        /// 显示顺序
        /// </summary>
        public int sort
        {
            get;
            set;
        }

        /// <summary>
        /// 前往的途径（route_type）
        /// </summary>
        public int route_id
        {
            get;
            set;
        }

        /// <summary>
        /// 途径为地图时前往的格子
        /// </summary>
        public int grid
        {
            get;
            set;
        }


    }

    /// <summary>
    /// 状态定义
    /// </summary>
    public class ExpectStateDefine
    {
        /// <summary> 未解锁 </summary>
        public const int Lock = 0;
        /// <summary> 已解锁 </summary>
        public const int Unlock = 1;
        /// <summary> 已达成 </summary>
        public const int Done = 2;
        /// <summary> 已领取 </summary>
        public const int Receive = 3;
        /// <summary> 已过期 </summary>
        public const int Expire = 4;
    }

}
