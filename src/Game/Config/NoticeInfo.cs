/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 公告配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class NoticeInfo
    {
        public NoticeInfo()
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
        /// 标题
        /// </summary>
        public string title
        {
            get;
            set;
        }

        /// <summary>
        /// 内容
        /// </summary>
        public string content
        {
            get;
            set;
        }

        /// <summary>
        /// 持续时间（s）
        /// </summary>
        public string duration
        {
            get;
            set;
        }

        /// <summary>
        /// 限制（uid）
        /// </summary>
        public string limit
        {
            get;
            set;
        }

        /// <summary>
        /// 奖励类型
        /// </summary>
        public string reward_type
        {
            get;
            set;
        }

        /// <summary>
        /// 奖励id
        /// </summary>
        public string reward_result_id
        {
            get;
            set;
        }

        /// <summary>
        /// 奖励数量
        /// </summary>
        public string reward_count
        {
            get;
            set;
        }

        /// <summary>
        /// 地址
        /// </summary>
        public string address
        {
            get;
            set;
        }


    }



}
