/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 武将配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class HeroInfo
    {
        public HeroInfo()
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
        /// 武将名
        /// </summary>
        public int group
        {
            get;
            set;
        }

        /// <summary>
        /// 姓名
        /// </summary>
        public string name
        {
            get;
            set;
        }

        /// <summary>
        /// 品阶
        /// </summary>
        public int rank
        {
            get;
            set;
        }

        /// <summary>
        /// 阵营
        /// </summary>
        public int camp
        {
            get;
            set;
        }

        /// <summary>
        /// 定位
        /// </summary>
        public int type
        {
            get;
            set;
        }

        /// <summary>
        /// 基础武功
        /// </summary>
        public int skill_1
        {
            get;
            set;
        }

        /// <summary>
        /// 固有生命值
        /// </summary>
        public int hp_init
        {
            get;
            set;
        }

        /// <summary>
        /// 固有攻击力
        /// </summary>
        public int attack_init
        {
            get;
            set;
        }

        /// <summary>
        /// 固有防御力
        /// </summary>
        public int defend_init
        {
            get;
            set;
        }

        /// <summary>
        /// 固有智力
        /// </summary>
        public int agi_init
        {
            get;
            set;
        }

        /// <summary>
        /// 固有力量
        /// </summary>
        public int str_init
        {
            get;
            set;
        }

        /// <summary>
        /// 固有耐力
        /// </summary>
        public int mag_init
        {
            get;
            set;
        }

        /// <summary>
        /// 生命值成长
        /// </summary>
        public float hp_grow
        {
            get;
            set;
        }

        /// <summary>
        /// 攻击力成长
        /// </summary>
        public float attack_grow
        {
            get;
            set;
        }

        /// <summary>
        /// 防御力成长
        /// </summary>
        public float defend_grow
        {
            get;
            set;
        }

        /// <summary>
        /// 智力成长
        /// </summary>
        public float agi_grow
        {
            get;
            set;
        }

        /// <summary>
        /// 力量成长
        /// </summary>
        public float str_grow
        {
            get;
            set;
        }

        /// <summary>
        /// 耐力成长
        /// </summary>
        public float mag_grow
        {
            get;
            set;
        }

        /// <summary>
        /// 武将头像
        /// </summary>
        public int icon
        {
            get;
            set;
        }

        /// <summary>
        /// 对话组
        /// </summary>
        public string dialogue
        {
            get;
            set;
        }


    }



}
