/*
 * Static damage and skill-chance formulas that the battle uses. ADamageCalc turns attack and
 * defence into normal-attack damage by applying a random spread and then the attacker's damageadd.
 * CalcSkillProb chooses a combo chance from skill config, capped at 10000.
 */
using Game.Config;
using Swift;
using System;
namespace DraroTia.Battle
{
	public static class BattleCalc
	{
		/// <summary>
		/// Damage is attack*0.5 minus defence*0.3, then spread, then scaled by damageadd, with a
		/// floor of 1. For example, attack 200 and defence 100 give 70; with r=100 and damageadd 18
		/// this becomes 82.6, which rounds to 83.
		/// </summary>
		public static int ADamageCalc(BattleHeroData attacker, BattleHeroData defender, IBattle ibat)
		{
			int att = attacker.GetAttrib(ibat, "attack");
			int def = defender.GetAttrib(ibat, "defence");
			
			float ret = att * 0.5f - def * 0.3f;
			
			ret = DamageAdjust(ret);
			ret = DamagePress(attacker,ret);

			ret = Math.Max(1, ret);

			return (int)Math.Round(ret);
		}
        /// <summary>
        /// 计算战斗的伤害浮动
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
		public static float DamageAdjust(float val)
		{
            // The roll r is taken from RandomRange(95, 106) and divided by 100, which makes a
            // multiplier near 1.
            int r = Swift.RandomUtil.Instance.RandomRange(95, 106);
			return val * r / 100;
		}
        /// <summary>
        /// 计算战斗的伤害加成
        /// </summary>
        /// <param name="attacker"></param>
        /// <param name="val"></param>
        /// <returns></returns>
		public static float DamagePress(BattleHeroData attacker, float val)
		{
			// damageadd is a percent bonus: -20 scales damage by 0.8. The result never drops below
			// 1.
			val = val * (100 + attacker.damageadd) / 100;
			return Math.Max(1,val);
		}
        /// <summary>
        /// 计算战斗的伤害加成并取整
        /// </summary>
        /// <param name="attacker"></param>
        /// <param name="val"></param>
        /// <returns></returns>
		public static int DamagePress_Int(BattleHeroData attacker, float val)
		{
			val = val * (100 + attacker.damageadd) / 100;
			return (int)Math.Round(Math.Max(1, val));
		}

		public static int CalcSkillProb_Gid(int skgid_1,int skgid_2, float ratio=1f)
		{
			int skillid_1 = ConfigHelper.GetSkillID(skgid_1,1);
			int skillid_2 = ConfigHelper.GetSkillID(skgid_2,1);
			
			return CalcSkillProb(skillid_1,skillid_2,ratio);
		}
		
		/// <summary>
		/// The result is 0 unless both skill ids are positive. Combo type 2 on the first skill uses
		/// its own combo_update_effect. Otherwise the second skill's type chooses the rule: types 0
		/// and 2 use the vitality-based chance scaled by ratio, type 1 uses a fixed effect value,
		/// and type 3 scales the vitality chance by effect/10000, so a chance of 5000 with effect
		/// 5000 becomes 2500.
		/// </summary>
		public static int CalcSkillProb(int skillid_1, int skillid_2, float ratio = 1f)
		{
			int prob = 0;

			if (skillid_1 > 0 && skillid_2 > 0)
			{
				SkillInfo me = ConfigMgr.Instance.GetSkillInfo(skillid_1);
				SkillInfo skill = ConfigMgr.Instance.GetSkillInfo(skillid_2);

				if (me.combo_update_type == 2)
                {//天脉众生
					prob = me.combo_update_effect;
				}
				else
				{
					switch (skill.combo_update_type)
					{
						case 0:
							prob = ConfigHelper.GetSkillProb(me.vitality, skill.vitality);
							prob = ratio == 1f? prob: (int)Math.Round(prob * ratio);
							break;
						case 1:
							prob = skill.combo_update_effect;
							break;
						case 2:
							prob = ConfigHelper.GetSkillProb(me.vitality, skill.vitality);
							prob = ratio == 1f? prob: (int)Math.Round(prob * ratio);
							break;
						case 3:
							prob = (int)Math.Round(ConfigHelper.GetSkillProb(me.vitality, skill.vitality) * skill.combo_update_effect / 10000f);
							break;
					}
				}
			}
			return Math.Min(prob,10000);
		}		
	}
}
