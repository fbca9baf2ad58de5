/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 课程奖励配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class CourseRewardInfo
    {
        public CourseRewardInfo()
        {
        }

        /// <summary>
        /// id（主键）
        /// </summary>
        public int id
        {
            get;
            set;
        }

        /// <summary>
        /// 课程组
        /// </summary>
        public int course
        {
            get;
            set;
        }

        /// <summary>
        /// 解锁阶级
        /// </summary>
        public int grade
        {
            get;
            set;
        }

        /// <summary>
        /// 奖励id
        /// </summary>
        public int reward
        {
            get;
            set;
        }


    }



}
