/*
 * Runs a single hit against the enemy: RunSkill refreshes ratio from the skill grade, then a
 * random roll picks either ratio or 100 as the DamageCalc ratio argument before the result goes to
 * Ibat.SkillDamage.
 */
using UnityEngine;
using Swift;

namespace DraroTia.Battle
{
public class SkillGp39 : BattleSkill {
	private int ratio;	/*?< 伤害比例 */

	public SkillGp39(int sid) : base(sid) {}
	
	protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
	{
		SetParams();
		int dmg = 0;

		// A roll at or below 85 uses ratio (150 at grade 1, 225 at grade 25), and any higher roll
		// uses plain 100.
		if (RandomUtil.Instance.RandomRange(1, 101) <= 85)
		{
			dmg = DamageCalc(me, enemy, -1, ratio, -1, 1);
		}
		else {
			dmg = DamageCalc(me, enemy, -1, 100, -1, 1);
		}

		Ibat.SkillDamage(enemy, info.damage_type, dmg, info.ignore_dodge == 0);
	}

	private void SetParams ()
	{
		// Grades outside 1–25 match no case and leave ratio as it was.
		switch (info.grade) {
		case 1: ratio = 150; break;
		case 2: ratio = 152; break;
		case 3: ratio = 154; break;
		case 4: ratio = 156; break;
		case 5: ratio = 158; break;
		case 6: ratio = 160; break;
		case 7: ratio = 163; break;
		case 8: ratio = 166; break;
		case 9: ratio = 169; break;
		case 10: ratio = 172; break;
		case 11: ratio = 175; break;
		case 12: ratio = 178; break;
		case 13: ratio = 181; break;
		case 14: ratio = 184; break;
		case 15: ratio = 187; break;
		case 16: ratio = 190; break;
		case 17: ratio = 193; break;
		case 18: ratio = 196; break;
		case 19: ratio = 200; break;
		case 20: ratio = 204; break;
		case 21: ratio = 208; break;
		case 22: ratio = 212; break;
		case 23: ratio = 216; break;
		case 24: ratio = 220; break;
		case 25: ratio = 225; break;
		}
	}
}
}
