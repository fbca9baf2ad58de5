/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 关卡配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/

using System.Collections.Generic;
using Swift.Lib;

namespace Game.Config
{
    public class StageInfo
    {
        /// <summary>
        /// NPC列表
        /// </summary>
        public List<int> Npcs = new List<int>();

        /// <summary>
        /// 加成字典
        /// </summary>
        public Dictionary<int, List<int[]>> bonusDic = new Dictionary<int, List<int[]>>();


        /// <summary>
        /// 胜利奖励字典
        /// </summary>
        public Dictionary<int, float> ProductDic = new Dictionary<int, float>();

        public StageInfo()
        {
        }

        /// <summary>
        /// 编号（主键）
        /// </summary>
        public int id
        {
            get;
            set;
        }

        /// <summary>
        /// 前置关卡
        /// </summary>
        public int pre_id
        {
            get;
            set;
        }

        /// <summary>
        /// 类型
        /// </summary>
        public int type
        {
            get;
            set;
        }

        /// <summary>
        /// 进度描述
        /// </summary>
        public string process_desc
        {
            get;
            set;
        }

        /// <summary>
        /// 名称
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
        /// NPC1
        /// </summary>
        public int npc_1
        {
            get;
            set;
        }

        /// <summary>
        /// NPC2
        /// </summary>
        public int npc_2
        {
            get;
            set;
        }

        /// <summary>
        /// NPC3
        /// </summary>
        public int npc_3
        {
            get;
            set;
        }

        /// <summary>
        /// 奖励组
        /// </summary>
        public int reward_id
        {
            get;
            set;
        }

        /// <summary>
        /// 内力道具掉落组
        /// </summary>
        public int loot_id
        {
            get;
            set;
        }

        /// <summary>
        /// 关卡x坐标
        /// </summary>
        public int x_pos
        {
            get;
            set;
        }

        /// <summary>
        /// 阶段顺序
        /// </summary>
        public int order
        {
            get;
            set;
        }

        /// <summary>
        /// 对局类型
        /// </summary>
        public int level_type
        {
            get;
            set;
        }

        /// <summary>
        /// 剧情对话
        /// </summary>
        public int dialogue
        {
            get;
            set;
        }

        /// <summary>
        /// 章节
        /// </summary>
        public int chapter
        {
            get;
            set;
        }

        /// <summary>
        /// 总体顺序
        /// </summary>
        public int sequence
        {
            get;
            set;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns>成功失败</returns>
        public bool Init()
        {
            if (npc_1 != 0)
            {
                Npcs.Add(npc_1);
            }
            if (npc_2 != 0)
            {
                Npcs.Add(npc_2);
            }
            if (npc_3 != 0)
            {
                Npcs.Add(npc_3);
            }
            return true;
        }
    }

}
