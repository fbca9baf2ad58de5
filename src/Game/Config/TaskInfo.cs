namespace Game.Config
{
    /// <summary>
    /// 任务表
    /// </summary>
    public class TaskInfo
    {
        /// <summary>
        /// 任务ID
        /// </summary>
        public int id
        {
            set;
            get;
        }
        /// <summary>
        /// 类型
        /// </summary>
        public int task_type
        {
            set;
            get;
        }
        /// <summary>
        /// 主任务组
        /// </summary>
        public int main_group
        {
            set;
            get;
        }
        /// <summary>
        /// 前置任务
        /// </summary>
        public int pre_id
        {
            set;
            get;
        }
        /// <summary>
        /// 任务描述
        /// </summary>
        public string task_desc
        {
            set;
            get;
        }
        /// <summary>
        /// 触发类型
        /// </summary>
        public int effect_type
        {
            set;
            get;
        }
        /// <summary>
        /// 触发变量
        /// </summary>
        public int effect_para
        {
            set;
            get;
        }
        /// <summary>
        /// 进度要求
        /// </summary>
        public int task_require
        {
            set;
            get;
        }
        /// <summary>
        /// 解锁测试任务编号
        /// </summary>
        public int unlock
        {
            set;
            get;
        }
        /// <summary>
        /// 奖励内容
        /// </summary>
        public int reward_id
        {
            set;
            get;
        }

        /// <summary>
        /// 排序
        /// </summary>
        public int sort
        {
            set;
            get;
        }
        /// <summary>
        /// 路线
        /// </summary>
        public int route
        {
            set;
            get;
        }
    }
}
