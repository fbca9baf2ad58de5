/*
 * Holds the player's skills, built through Skill.CreateEntity, and answers lookups and counts over
 * them. Every query method here skips skills whose priv flag is set, so private skills never
 * appear in lists or counts or as learned. Only the raw Values collection still includes them.
 */
using Game.Config;
using Swift;
using Swift.Lib;
using System.Collections.Generic;

namespace DraroTia
{
    public class SkillContainer : Container
    {
        public SkillContainer(IDataDomain domain, Dbase db = null): base(domain, Skill.CreateEntity, db)
        {
            if (db == null)
            {
                db = new Dbase()
                {

                };
            }
        }

        /// <summary>
        /// Matches the skillP case in PlayerData.Refresh.
        /// </summary>
        public override string RefreshKey => "skillP";

        public override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// Returns the first non-private skill whose group id matches, or null. If several share a
        /// gid, enumeration order decides which one comes back.
        /// </summary>
        public Skill GetSkill_gid(int gid)
        {
            foreach (Skill item in Values)
            {
                if(item.priv)
                {
                    continue;
                }
                if(item.gid == gid)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Maps a concrete skill id to its config group and looks up by group. An id with no config
        /// entry gives null.
        /// </summary>
        public Skill GetSkill_id(int sid)
        {
            SkillInfo skillInfo = ConfigMgr.Instance.GetSkillInfo(sid);
            if (skillInfo != null)
            {
                return GetSkill_gid(skillInfo.group);
            }
            return null;
        }

        public List<Skill> GetSkillList()
        {
            var list = new List<Skill>();
            foreach (Skill item in Values)
            {
                if(item.priv)
                {
                    continue;
                }
                list.Add(item);
            }
            return list;
        }

        public List<int> GetSkillIDList()
        {
            var list = new List<int>();
            foreach (Skill item in Values)
            {
                if(item.priv)
                {
                    continue;
                }
                // Passing 0 asks for the id at each skill's current level.
                list.Add(item.GetSkillID(0));
            }
            return list;
        }

        public int GetSkillCount()
        {
            return GetSkillList().Count;
        }

        /// <summary>
        /// 获取符合品级的总数
        /// </summary>
        public int GetSkillCount_Rank(int rank)
        {
            int retVal = 0;
            foreach (Skill item in Values)
            {
                if (item.priv)
                {
                    continue;
                }
                // Rank comes from the skill's config entry, which is looked up again for each
                // skill.
                if(item.Info.rank == rank)
                {
                    retVal++;
                }
            }
            return retVal;
        }

        /// <summary>
        /// 获取指定武功类型的总数
        /// </summary>
        public int GetSkillCount_Cate(int cate)
        {
            int retVal = 0;
            foreach (Skill item in Values)
            {
                if (item.priv)
                {
                    continue;
                }
                if(item.Info.category == cate)
                {
                    retVal++;
                }
            }
            return retVal;
        }

        /// <summary>
        /// 获取可升级到指定等级的武功数量
        /// </summary>
        public int GetSkillCount_Level(int Level)
        {
            int retVal = 0;
            foreach (Skill item in Values)
            {
                if (item.priv)
                {
                    continue;
                }
                // Counts skills already at or above Level, so a skill at level 7 counts when Level
                // is 5.
                if(item.level >= Level)
                {
                    retVal++;
                }
            }
            return retVal;
        }

        /// <summary>
        /// 检测是否已经习得武功
        /// </summary>
        public bool IsSkillLearned(int gid)
        {
            // Private skills never count as learned, since the lookup skips them.
            return GetSkill_gid(gid) != null;
        }
    }
}
