/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 门派阶级相关属性配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class SectGradeInfo
    {
        public SectGradeInfo()
        {
        }

        /// <summary>
        /// 门派等级
        /// </summary>
        public int grade
        {
            get;
            set;
        }

        /// <summary>
        /// 门派升级经验
        /// </summary>
        public int cost_sect_exp
        {
            get;
            set;
        }


    }



}
