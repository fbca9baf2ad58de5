/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 奖励组配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class LootInfo
    {
        public LootInfo()
        {
        }

        /// <summary>
        /// index（主键）
        /// </summary>
        public int index
        {
            get;
            set;
        }

        /// <summary>
        /// 奖励组id
        /// </summary>
        public int lootid
        {
            get;
            set;
        }

        /// <summary>
        /// 奖励组
        /// </summary>
        public int lootgroup
        {
            get;
            set;
        }

        /// <summary>
        /// 对应奖励类型
        /// </summary>
        public int loottype
        {
            get;
            set;
        }

        /// <summary>
        /// 对应奖励结果
        /// </summary>
        public int lootresultid
        {
            get;
            set;
        }

        /// <summary>
        /// 出现次数
        /// </summary>
        public int lootcount
        {
            get;
            set;
        }

        /// <summary>
        /// 对应概率组
        /// </summary>
        public int lootratelevel
        {
            get;
            set;
        }

        /// <summary>
        /// 概率区间下限
        /// </summary>
        public int lootratebottom
        {
            get;
            set;
        }

        /// <summary>
        /// 概率区间上限
        /// </summary>
        public int lootratetop
        {
            get;
            set;
        }


    }



}
