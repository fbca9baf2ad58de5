/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息：  武将阶级相关属性配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class HeroGradeInfo
    {
        public HeroGradeInfo()
        {
        }

        /// <summary>
        /// 武将等级
        /// </summary>
        public int grade
        {
            get;
            set;
        }

        /// <summary>
        /// 进阶消耗
        /// </summary>
        public int cost_money
        {
            get;
            set;
        }

        /// <summary>
        /// 进阶所需武将经验
        /// </summary>
        public int cost_hero_exp
        {
            get;
            set;
        }

        /// <summary>
        /// 进阶后瑶光尘增加数
        /// </summary>
        public int cost_dust
        {
            get;
            set;
        }

        /// <summary>
        /// 武将成长改变百分比
        /// </summary>
        public int grow_ratio
        {
            get;
            set;
        }


    }



}
