/*
 * Defines the base battle skill and a factory that builds per-class skill variants by reflection.
 * Fire checks the caster, stores the battle interface, applies the configured caster and enemy
 * buffs, then runs the effect; the stored interface is what attribute reads during damage and heal
 * math go through. DamageCalc and HealCalc both start from PropDamageCalc, which mixes attack with
 * per-stat terms from AdditionTypeCalc using per-mille ratios. SkillFactory maps a class id to a
 * type named SkillGp plus that id, caching the type and its int constructor.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using UnityEngine;

using Swift;
using Swift.Lib;

using Game;
using Game.Config;

namespace DraroTia.Battle {
public class BattleSkill {

	public int id;
    public SkillInfo info;

    /// <summary>
    /// Set by Fire and read by the calc methods; before the first Fire it is null.
    /// </summary>
    private IBattle ibattle;

    public BattleSkill(int sid) {
        this.id = sid;
        // Skill settings are loaded from config once, at construction.
        this.info = ConfigMgr.Instance.GetSkillInfo(id);
    }

	public void Fire(BattleHeroData me, BattleHeroData enemy, IBattle Ibat) {
		if (!CheckFire(me, enemy)) {
			return;
		}

        // Stored before buffs and damage so the attribute reads inside the calc methods go through
        // this battle.
        this.ibattle = Ibat;

        // Buffs are added before the effect runs; swapping the two calls changes which buffs exist
        // when damage is computed.
        DealBuff(me, enemy, Ibat);
        RunSkill(me, enemy, Ibat);
    }

    protected virtual bool CheckFire(BattleHeroData me, BattleHeroData enemy) {
        return me != null && me.alive;
    }

    protected virtual void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat) {
        // Type 1 damages the enemy, with dodge allowed unless ignore_dodge is non-zero; type 2
        // heals the caster; types 3 and 4 do nothing here.
        switch (info.effect_type) {
            case 1: //伤害
                int damage = DamageCalc(me, enemy);
                Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);
                break;

            case 2: //治疗
                int heal = HealCalc(me, enemy);
                Ibat.Heal(me, heal, BATTLE_HEAL_TYPE.SELF_RECOVERY);
                break;

            case 3: //变身
			    break;
				
		case 4: //Buff

			    break;
        }
    }
		
    protected virtual void DealBuff(BattleHeroData me, BattleHeroData enemy, IBattle Ibat) {
        // Both buff fields are '#'-separated id lists; caster buffs are added first, then enemy
        // buffs.
        List<int> buffList = ConfigHelper.SplitToIntList(info.self_buff, '#');
        for (int i = 0; i < buffList.Count; i++) {
            Ibat.AddBuff(me, buffList[i]);
        }
        buffList = ConfigHelper.SplitToIntList(info.enemy_buff, '#');
        for (int i = 0; i < buffList.Count; i++) {
            Ibat.AddBuff(enemy, buffList[i]);
        }
    }

    /// <summary>
    /// An addDamage of -1 means the caster's skill bonus is applied to add_damage; times scales the
    /// base as a percent; ignore_defense 0 forces defense, 1 skips it, -1 follows the config; press
    /// 1 applies DamagePress.
    /// </summary>
    protected virtual int DamageCalc(BattleHeroData me, BattleHeroData enemy, int addDamage = -1, int times=100, int ignore_defense = -1, int press = 1) {

        SkillInfo si = info;
        // A base of 250 at times 200 gives 500. A base of zero or below returns 0 here, before the
        // minimum of 1 further down.
        int propDamage = (int)Math.Round(PropDamageCalc(me, enemy) * times / 100f);
        if (propDamage <= 0) {
            return 0;
        }

        float damage = 0;
        float defense = 0;

        if (addDamage == -1) {
            addDamage = me.GetSkillAdd().ApplyToVal_Int(si.add_damage);
        }

        if (ignore_defense == 0 || (ignore_defense == -1 && si.ignore_defense == 0)) {
            defense = enemy.GetAttrib(ibattle, "defence");
        }

		// With base 500, bonus 100, defense 200 and resistance 2000 (ten-thousandths): (600 × 0.8
		// − 200 × 0.7) × (1 − 0.2) = 340 × 0.8 = 272. A damage type other than 1, 2 or 3 leaves
		// damage at 0 before the adjustments.
		switch(si.damage_type)
		{
		case 2:
			damage = ((propDamage + addDamage) * 0.8f - defense * 0.7f) * (1 - enemy.weapon_resistance / 10000f);
			break;

		case 1:
			damage = ((propDamage + addDamage) * 0.8f - defense * 0.7f) * (1 - enemy.surgery_resistance / 10000f);
			break;

		case 3:
			damage = ((propDamage + addDamage) * 0.8f - defense * 0.7f) * (1 - enemy.magic_resistance / 10000f);
			break;
		}

        //调整损伤值
        damage = BattleCalc.DamageAdjust(damage);

        //击穿
        if (press == 1)
            damage = BattleCalc.DamagePress(me, damage);

        //最低伤害为1
        damage = Math.Max(1, damage);

        return (int)Math.Round(damage);
    }

    protected virtual int HealCalc(BattleHeroData me, BattleHeroData enemy, int times = 100) {

        SkillInfo si = info;

        // Uses the same scaled base as DamageCalc, always adds the caster's bonus, and applies no
        // defense or resistance; base 500 with bonus 100 gives 480 before adjustment.
        int propDamage = (int)Math.Round(PropDamageCalc(me, enemy) * times / 100f);
        if (propDamage <= 0) {
            return 0;
        }

        int addDamage = me.GetSkillAdd().ApplyToVal_Int(si.add_damage);

        //系数为0.8
        float heal = (propDamage + addDamage) * 0.8f;
        heal = BattleCalc.DamageAdjust(heal);

        //最低治疗为0
        heal = Math.Max(0, heal);

        return (int)Math.Round(heal);
    }

    /// <summary>
    /// 属性伤害计算: 基础伤害
    /// </summary>
    private float PropDamageCalc(BattleHeroData me, BattleHeroData enemy) {
        // Ratios are per mille: attack 1000 with attack_ratio 1200 contributes 1200, and each stat
        // term is added the same way.
        SkillInfo si = info;

        //计算基本属性
        int atk = me.GetAttrib(ibattle, "attack");

        //基础伤害
        float damage = atk * (si.attack_ratio / 1000f) +
            AdditionTypeCalc(me, enemy, 1) * (si.agi_ratio / 1000f) +
            AdditionTypeCalc(me, enemy, 2) * (si.str_ratio / 1000f) +
            AdditionTypeCalc(me, enemy, 3) * (si.magi_ratio / 1000f);

        return damage;
    }

    /// <summary>
    /// 伤害指定属性附加性能
    /// </summary>
    private int AdditionTypeCalc(BattleHeroData me, BattleHeroData enemy, int proptype) {

        // The proptype picks agi, str or mag for both sides; the ratio type then picks the
        // caster's value, the target's value, or caster minus target, which is negative when the
        // target's is higher. Any other proptype or ratio type yields 0.
        int v1 = 0;
        int v2 = 0;
        int rtype = 0; //proptype为0,仅仅计算基础攻击

        //计算基本属性
        switch (proptype) {

        case 1: //敏捷
            v1 = me.GetAttrib(ibattle, "agi");
            v2 = enemy.GetAttrib(ibattle, "agi");
            rtype = info.agi_ratio_type;
            break;

        case 2: //暴力
            v1 = me.GetAttrib(ibattle, "str");
            v2 = enemy.GetAttrib(ibattle, "str");
            rtype = info.str_ratio_type;
            break;

        case 3: //魔法
            v1 = me.GetAttrib(ibattle, "mag");
            v2 = enemy.GetAttrib(ibattle, "mag");
            rtype = info.magi_ratio_type;
            break;
        }

        //基础伤害
        switch (rtype) {

        case 0: //攻击方属性
            return v1;

        case 1: //目标属性(法作用于攻击方, 效果会更差)
            return v2;

        case 2: //差值(互动型属性, 例如压制)
            return v1 - v2;

        default:
            return 0;
        }
    }

}


public class SkillFactory {

    /// <summary>
    /// Keyed by full type name; a failed lookup is cached as null, so later calls for that id skip
    /// Type.GetType.
    /// </summary>
    private readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
    /// <summary>
    /// Constructors taking one int, cached per type name.
    /// </summary>
    private readonly Dictionary<string, ConstructorInfo> constructors = new Dictionary<string, ConstructorInfo>();

	/// <summary>
	/// A shared instance; the constructor is public, so separate factories with their own caches
	/// can also be made.
	/// </summary>
	public static SkillFactory Instance = new SkillFactory();

    public SkillFactory() { }

	public T Create<T>(int classID, int sid) where T : class {
        // Unknown class ids throw here, whereas CreateSkill falls back to the base skill.
        string key = string.Format("DraroTia.Battle.SkillGp{0}", classID);
        Type type;
		if (!this.types.ContainsKey(key))
		{
                type = Type.GetType(key);
                this.types[key] = type;
            }
            else
            {
                type = this.types[key];
            }
            if (type == null)
                throw new Exception("no such a class: " + classID);

            ConstructorInfo constructorInfo;
        if (!this.constructors.ContainsKey(key))
        {
                // Only a public constructor with a single int parameter is found; without one,
                // null is cached and Invoke fails. The result is cast with as, so a type that is
                // not T yields null.
                constructorInfo = type.GetConstructor(new Type[]{typeof(int)});
                this.constructors[key] = constructorInfo;
            }
            else
            {
                constructorInfo = this.constructors[key];
            }
            return constructorInfo.Invoke(new object[]{sid}) as T;
        }

        public BattleSkill CreateSkill(int classID, int sid)
        {
            string key = string.Format("DraroTia.Battle.SkillGp{0}", classID);
            Type type;
            if (!this.types.ContainsKey(key))
            {
                type = Type.GetType(key);
                this.types[key] = type;
            }
            else
            {
                type = this.types[key];
            }
            // With no SkillGp class for the id, a plain BattleSkill is returned, which uses the
            // config-driven RunSkill.
            if (type == null)
                return new BattleSkill(sid);

            ConstructorInfo constructorInfo;
            if (!this.constructors.ContainsKey(key))
            {
                constructorInfo = type.GetConstructor(new Type[] { typeof(int) });
                this.constructors[key] = constructorInfo;
            }
            else
            {
                constructorInfo = this.constructors[key];
            }
            // Passes the skill id on to the subclass constructor, which loads its config through
            // the base.
            return constructorInfo.Invoke(new object[] { sid }) as BattleSkill;
        }

	}
}
