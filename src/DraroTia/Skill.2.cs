/*
 * Wraps one skill record in the player's skill container. It exposes the group id, level, level
 * experience and private flag as keyed fields, and defers level-up costs and skill ids to bnSkill
 * and the skill config.
 */
using Swift.Lib;

namespace DraroTia
{
    public class Skill : Entity
    {
        public static Entity CreateEntity(Container container, string index, Swift.Lib.Dbase db, bool isDirty)
        {
            return new Skill(container, index, db, isDirty);
        }

        /// <summary>
        /// Level is capped at the max_level configured for the skill's gid, and levelexp is reset
        /// to 0 whenever the cap applies. A gid present in db is then written again through the
        /// setter.
        /// </summary>
        public Skill(Container container, string index, Swift.Lib.Dbase db = null, bool isDirty = true)
            : base(container, index, db, isDirty)
        {
            //根据配置表中的最大等级调整武功等级
            Game.Config.SkillInfo info = DraroTia.Config.GetSkillInfo(gid);
            if (level > info.max_level)
            {
                level = info.max_level;
                levelexp = 0;
            }

            if (db != null && db.ContainsKey(SKey.SKILL_GID))
            {
                gid = db.QueryInt(SKey.SKILL_GID);
            }
        }

        public int gid
        {
            get { return Get<int>(SKey.SKILL_GID); }
            set { Set(SKey.SKILL_GID, value); }
        }
        public int level
        {
            get { return Get<int>(SKey.SKILL_LEVEL); }
            set { Set(SKey.SKILL_LEVEL, value); }
        }
        public int levelexp
        {
            get { return Get<int>(SKey.SKILL_LEVELEXP); }
            set { Set(SKey.SKILL_LEVELEXP, value); }
        }
        public bool priv
        {
            get { return Get<bool>(SKey.SKILL_PRIV); }
            set { Set(SKey.SKILL_PRIV, value); }
        }

        public override void Init()
        {
            base.Init();
        }

        public int LevelLimit()
        {
            return Info.max_level;
        }

        public Game.Config.SkillInfo Info
        {
            get { return Game.Config.ConfigMgr.Instance.GetSkillInfo(gid); }
        }

        //获取当前等级对应的skillid
        public int GetSkillID(int lv)
        {
            // A lv of 0 means the current level, so GetSkillID(0) gives the id for the skill as it
            // stands.
            return DraroTia.Business.bnSkill.GetSkillID(gid, lv == 0 ? level : lv);
        }

        //获取升级所需的经验
        public int GetExpNeed2LvUp(int add)
        {
            // The lookup uses level minus add: with level 5 and add 1, it asks bnSkill about level
            // 4.
            return DraroTia.Business.bnSkill.GetExpNeed2LvUp(gid, level - add);
        }

        //获取升级所需的银币
        public int GetMoneyCost2LvUp(int add)
        {
            // Uses the same level offset as GetExpNeed2LvUp, applied to the money cost.
            return DraroTia.Business.bnSkill.GetMoneyNeed2LvUp(gid, level - add);
        }
    }
}
