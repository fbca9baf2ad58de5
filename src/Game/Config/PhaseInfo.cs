/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 生命阶段配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/

using System.Collections.Generic;
using Swift.Lib;

namespace Game.Config
{
    public class PhaseInfo
    {
        /// <summary>
        /// 成长率
        /// </summary>
        public List<int> growthrates;

        /// <summary>
        /// 换算率
        /// </summary>
        public List<float> convertrates;

        public PhaseInfo()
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
        /// 阶段
        /// </summary>
        public string name
        {
            get;
            set;
        }

        /// <summary>
        /// 类型
        /// </summary>
        public int mode
        {
            get;
            set;
        }

        /// <summary>
        /// 时间类型
        /// </summary>
        public int cycle_type
        {
            get;
            set;
        }

        /// <summary>
        /// 时间类型
        /// </summary>
        public string cycle_name
        {
            get;
            set;
        }

        /// <summary>
        /// 时间
        /// </summary>
        public int cycle_time
        {
            get;
            set;
        }

        /// <summary>
        /// 周期
        /// </summary>
        public int cycles_per_year
        {
            get;
            set;
        }

        /// <summary>
        /// 成长率
        /// </summary>
        public string growth_rate
        {
            get;
            set;
        }

        /// <summary>
        /// 换算率
        /// </summary>
        public string convert
        {
            get;
            set;
        }

        /// <summary>
        /// 起始年龄
        /// </summary>
        public int start_age
        {
            get;
            set;
        }

        /// <summary>
        /// 作用
        /// </summary>
        public string function
        {
            get;
            set;
        }

        /// <summary>
        /// 疲劳值上限
        /// </summary>
        public int fatigue_limit
        {
            get;
            set;
        }

        /// <summary>
        /// 阶段简介
        /// </summary>
        public string tip
        {
            get;
            set;
        }


        /// <summary>
        /// 初始化信息
        /// </summary>
        /// <returns></returns>
        public bool Init()
        {
            growthrates = ConfigHelper.SplitToIntList(growth_rate, '&');
            convertrates = ConfigHelper.SplitToFloatList(convert, '&');
            return true;
        }
    }

}
