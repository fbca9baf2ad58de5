/*
 * Combat snapshot of one hero or NPC. One of three loaders fills stats and up to three skill
 * slots, from a fight config row, a Dbase, or a player's hero. Each loader gives every slot whose
 * id is above zero a cost and a BattleSkill. During a fight the object tracks hp and energy. Using
 * a skill depends on energy reaching the first slot's cost, and the combo chances for slots two
 * and three are rolled again on each read. Attribute reads go through the IBattle stored in Owner,
 * which must be set before GetAttrib or GetSkillAdd is called.
 */
using System;
using System.Collections.Generic;
using Swift;
using Game.Config;
using DraroTia;

namespace DraroTia.Battle
{
    public class BattleHeroData
    {
        public int id;					//英雄ID
        public int level;				//英雄等级

        //面板属性
        public int attack;				//攻击
        public int defend;				//防御
        public int totalhp;				//生命上限
        public int hp;					//当前生命
        public int agi;					//身法
        public int str;					//根骨
        public int mag;					//巧劲
        public int neili;				//内力
        public int neiliid;             //内功技能ID
        public int quick;               //感知
        public int hit;					//命中
        public int dodge;				//躲闪
        public int block;				//格挡
        public int ctc;					//暴击
        public int ctcp;				//暴击防御
        public int weapon_resistance;	//抗武器伤
        public int surgery_resistance;	//抗手术伤
        public int magic_resistance;	//抗法术伤

        //技能
        public int skillid_1;			//招式ID 第1招
        public int skillcost_1;			//招式消耗
        public int skillid_2;			//招式ID 第2招
        public int skillcost_2;			//招式消耗
        public int skillcombo_2;		//释放第二招概率
        public int skillid_3;			//招式ID 第3招
        public int skillcost_3;			//招式消耗
        public int skillcombo_3;		//释放第三招概率
        public BattleSkill skill1;      //招式 战斗时使用
        public BattleSkill skill2;      //招式 战斗时使用
        public BattleSkill skill3;      //招式 战斗时使用
        public int neilipunishreduce_self;//受到内力反噬时减免
        public int neilipunishadd_enemy;//造成内力反噬时附加
        public int initenergyadd;       //内元初始
        public int attackenergyadd;     //内元增长1
        public int hurtenergyadd;       //内元增长2
        public int skillenergyadd;      //内元增长3
        public int damageadd;			//阵法技能绝招伤害附加

        public object Owner;			//上层
        public bool isNpc;
        public int camp;				//1.攻击方 2.防守方
        public int energy;				//内元
        public int index;				//战斗时，出场序列

        static Dictionary<string, int> nb;
        /// <summary>
        /// Only the id is set; hp and skills stay zero until a Load method runs, so alive is false
        /// and no skill can fire before then.
        /// </summary>
        public BattleHeroData(int heroid)
        {
            id = heroid;
        }

        public bool alive
        { get { return hp > 0; } }

        /// <summary>
        /// Only slot 1's cost gates skills; with skillcost_1 of 0 this is true whenever slot 1 is
        /// filled.
        /// </summary>
        public bool canskill
        {
            get
            {
                return skillid_1 > 0 && energy >= skillcost_1;
            }
        }

        /// <summary>
        /// Each read makes a new roll against skillcombo_2, so two reads in a row can disagree. It
        /// needs both slot 1 and slot 2 filled.
        /// </summary>
        public bool Canskill2
        {
            get
            {
                return skillid_1 > 0 && skillid_2 > 0
                    ? RandomUtil.Instance.RandomRange(1, 10001) <= skillcombo_2
                    : false;
            }
        }

        /// <summary>
        /// Requires slots 2 and 3, not slot 1, and rolls against skillcombo_3 on each read.
        /// </summary>
        public bool Canskill3
        {
            get
            {
                return skillid_2 > 0 && skillid_3 > 0
                    ? RandomUtil.Instance.RandomRange(1, 10001) <= skillcombo_3
                    : false;
            }
        }

        /// <summary>
        /// Each access queries the config manager again; an empty slot gives null.
        /// </summary>
        public SkillInfo sInfo1
        { get { return skillid_1 > 0 ? ConfigMgr.Instance.GetSkillInfo(skillid_1) : null; } }
        public SkillInfo sInfo2
        { get { return skillid_2 > 0 ? ConfigMgr.Instance.GetSkillInfo(skillid_2) : null; } }
        public SkillInfo sInfo3
        { get { return skillid_3 > 0 ? ConfigMgr.Instance.GetSkillInfo(skillid_3) : null; } }

        /// <summary>
        /// Floors at 0; for example, hp 30 hit for 50 becomes 0 and alive turns false.
        /// </summary>
        public void Hurt(int dmg)
        {
            hp = Math.Max(hp - dmg, 0);
        }

        /// <summary>
        /// Caps at totalhp; for example, hp 90 of 100 healed by 25 becomes 100.
        /// </summary>
        public void Heal(int heal)
        {
            hp = Math.Min(hp + heal, totalhp);
        }

        /// <summary>
        /// Energy only fills up to slot 1's cost. With cost 100, energy 80 and val 30, energy
        /// becomes 100 and the method returns true. It returns false when slot 1 is empty or energy
        /// is already at the cost, so callers can tell whether it was still filling.
        /// </summary>
        public bool AddEnergy(int val)
        {
            if (skillid_1 > 0 && energy < skillcost_1)
            {
                energy = Math.Min(energy + val, skillcost_1);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Floors at 0 and returns false only when slot 1 is empty.
        /// </summary>
        public bool LoseEnergy(int val)
        {
            if (skillid_1 > 0)
            {
                energy = Math.Max(energy - val, 0);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gives default(T), which is null for reference types, when Owner is not a T.
        /// </summary>
        public T GetOwner<T>() 
        {
            if (Owner is T) return (T)Owner;
            else return default(T);
        }

        /// <summary>
        /// Only the seven listed keys map to a field, and the key "defence" reads defend. Any other
        /// key, or a base value of 0 or less, returns 0 without asking the battle. Otherwise the
        /// owner's adjustment for this hero and key is applied to the base value, so Owner must be
        /// an IBattle.
        /// </summary>
        public int GetAttrib(IBattle ibat, string key)
        {
            int r = 0;
            switch (key)
            {
                case "attack": r = attack; break;
                case "defence": r = defend; break;
                case "str": r = str; break;
                case "agi": r = agi; break;
                case "mag": r = mag; break;
                case "neili":r = neili;break;
                case "quick":r = quick;break;
                default: break;
            }

            return r > 0 ?  GetOwner<IBattle>().GetAttribAdjust(this, key).ApplyToVal_Int(r) : 0;
        }

        /// <summary>
        /// Owner must be an IBattle; the adjustment is read under the key "skilladd".
        /// </summary>
        public DeltaData GetSkillAdd()
        {
            return GetOwner<IBattle>().GetAttribAdjust(this, "skilladd");
        }

        /// <summary>
        /// Zeroes the four energy growth values and leaves energy itself unchanged.
        /// </summary>
        public void ClearEnergyProp()
        {
            initenergyadd = 0;
            attackenergyadd = 0;
            hurtenergyadd = 0;
            skillenergyadd = 0;
        }

        /// <summary>
        /// hp sets both the current and the maximum value, so NPCs start at full health. Backlash
        /// and energy growth values are fixed at zero, and level is left for the caller. Each
        /// filled slot takes its cost from the skill config's vitality and a BattleSkill made from
        /// its script. canskill and AddEnergy read only slot 1's cost.
        /// </summary>
        public void LoadNpcProper(int fid)
        {//从FightInfo表格中读取NPC属性
            FightInfo f = ConfigMgr.Instance.GetFightInfo(fid);
            hp = f.hp;
            totalhp = hp;

            attack = f.attack; defend = f.defend; agi = f.agi;
            str = f.str; mag = f.mag; neili = f.neili; quick = f.quick;
            hit = f.hit; dodge = f.dodge; block = f.block; ctc = f.ctc; ctcp = f.ctcp;

            weapon_resistance = f.weapon_resistance;
            surgery_resistance = f.surgery_resistance;
            magic_resistance = f.magic_resistance;

            neilipunishreduce_self = 0;
            neilipunishadd_enemy = 0;

            initenergyadd = 0;
            attackenergyadd = 0;
            hurtenergyadd = 0;
            skillenergyadd = 0;

            skillid_1 = f.skill_1;
            skillid_2 = f.skill_2;
            skillid_3 = f.skill_3;

            skillcombo_2 = f.skill_2_combo;
            skillcombo_3 = f.skill_3_combo;

            //生成技能
            if (skillid_1 > 0) 
            { skillcost_1 = sInfo1.vitality; skill1 = SkillFactory.Instance.CreateSkill(sInfo1.script, skillid_1); }
            if (skillid_2 > 0) 
            { skillcost_2 = sInfo2.vitality; skill2 = SkillFactory.Instance.CreateSkill(sInfo2.script, skillid_2); }
            if (skillid_3 > 0) 
            { skillcost_3 = sInfo3.vitality; skill3 = SkillFactory.Instance.CreateSkill(sInfo3.script, skillid_3); }
        }

        /// <summary>
        /// Keys match the field names, and hp again sets both current and maximum. Combo chances
        /// are read as stored rather than computed.
        /// </summary>
        public void LoadDbaseProper(Swift.Lib.Dbase db)
        {//从战斗数据读取属性，键名同字段名
            level = db.QueryInt("level");
            hp = db.QueryInt("hp");
            totalhp = hp;
            attack = db.QueryInt("attack"); defend = db.QueryInt("defend"); agi = db.QueryInt("agi");
            str = db.QueryInt("str"); mag = db.QueryInt("mag"); neili = db.QueryInt("neili"); neiliid = db.QueryInt("neiliid"); quick = db.QueryInt("quick");
            hit = db.QueryInt("hit"); dodge = db.QueryInt("dodge"); block = db.QueryInt("block"); ctc = db.QueryInt("ctc"); ctcp = db.QueryInt("ctcp");

            weapon_resistance = db.QueryInt("weapon_resistance");
            surgery_resistance = db.QueryInt("surgery_resistance");
            magic_resistance = db.QueryInt("magic_resistance");

            neilipunishreduce_self = db.QueryInt("neilipunishreduce_self");
            neilipunishadd_enemy = db.QueryInt("neilipunishadd_enemy");
            initenergyadd = db.QueryInt("initenergyadd");
            attackenergyadd = db.QueryInt("attackenergyadd");
            hurtenergyadd = db.QueryInt("hurtenergyadd");
            skillenergyadd = db.QueryInt("skillenergyadd");

            skillid_1 = db.QueryInt("skillid_1");
            skillid_2 = db.QueryInt("skillid_2");
            skillid_3 = db.QueryInt("skillid_3");
            skillcombo_2 = db.QueryInt("skillcombo_2");
            skillcombo_3 = db.QueryInt("skillcombo_3");

            //生成技能
            if (skillid_1 > 0)
            { skillcost_1 = sInfo1.vitality; skill1 = SkillFactory.Instance.CreateSkill(sInfo1.script, skillid_1); }
            if (skillid_2 > 0)
            { skillcost_2 = sInfo2.vitality; skill2 = SkillFactory.Instance.CreateSkill(sInfo2.script, skillid_2); }
            if (skillid_3 > 0)
            { skillcost_3 = sInfo3.vitality; skill3 = SkillFactory.Instance.CreateSkill(sInfo3.script, skillid_3); }
        }

        /// <summary>
        /// Energy growth values come from the hero's owning PlayerData GrowProfile. A slot whose
        /// token is not found in player.SkillMgr as a Skill becomes 0, which empties that slot.
        /// </summary>
        public void LoadHeroProper(PlayerData player, Hero h)
        {//装载英雄详细属性
            level = h.Level;
            hp = h.HP;
            totalhp = hp;
            attack = h.Attack; defend = h.Defend; agi = h.Agi;
            str = h.Str; mag = h.Mag; neili = h.Neili; neiliid = h.NeiliID; quick = h.Quick;
            hit = h.Hit; dodge = h.Dodge; block = h.Block; ctc = h.Critical; ctcp = h.CriticalProtect;
            
            weapon_resistance = h.Weapon_resistance;
            surgery_resistance = h.Surgery_resistance;
            magic_resistance = h.Magic_resistance;

            //内元系统相关属性
            neilipunishreduce_self = h.NeiliPunishReduce_Self;
            neilipunishadd_enemy = h.NeiliPunishAdd_Enemy;
            initenergyadd = h.GetOwner<PlayerData>().GrowProfile.InitEnergyAdd;
            attackenergyadd = h.GetOwner<PlayerData>().GrowProfile.AttackEnergyAdd;
            hurtenergyadd = h.GetOwner<PlayerData>().GrowProfile.HurtEnergyAdd;
            skillenergyadd = h.GetOwner<PlayerData>().GrowProfile.SkillEnergyAdd;


            Skill s;
            //第一招
            s = player.SkillMgr.Query(h.S1) as Skill;
            skillid_1 = (s == null) ? 0 : s.GetSkillID();
            s = player.SkillMgr.Query(h.S2) as Skill;
            skillid_2 = (s == null) ? 0 : s.GetSkillID();
            s = player.SkillMgr.Query(h.S3) as Skill;
            skillid_3 = (s == null) ? 0 : s.GetSkillID();
            // Combo chances are computed only after all three ids are known, since each comes from
            // a pair of adjacent slots; an empty slot is passed as 0.
            skillcombo_2 = BattleCalc.CalcSkillProb(skillid_1, skillid_2);
            skillcombo_3 = BattleCalc.CalcSkillProb(skillid_2, skillid_3, 0.8f);
            
            //生成技能
            if ( skillid_1 > 0 ) 
            { skillcost_1 = sInfo1.vitality; skill1 = SkillFactory.Instance.CreateSkill(sInfo1.script, skillid_1); }
            if ( skillid_2 > 0 ) 
            { skillcost_2 = sInfo2.vitality; skill2 = SkillFactory.Instance.CreateSkill(sInfo2.script, skillid_2); }
            if ( skillid_3 > 0 ) 
            { skillcost_3 = sInfo3.vitality; skill3 = SkillFactory.Instance.CreateSkill(sInfo3.script, skillid_3); }
        }
    }
}
