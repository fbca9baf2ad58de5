/*
 * Hits once with a grade-based chance of a fixed ratio-150 hit. SetParams turns the grade into the
 * roll threshold ratio, and RunSkill compares a RandomRange(1, 101) roll to it.
 */
using UnityEngine;
using Swift;

namespace DraroTia.Battle
{
public class SkillGp5 : BattleSkill {
	private int ratio;
	public SkillGp5(int sid) : base(sid) {}	
	
	
	protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
	{
		SetParams();
		int dmg = 0;


		// Here ratio is a threshold, not a damage ratio: at grade 1 a roll of 80 or less gives
		// 150.
		if (RandomUtil.Instance.RandomRange(1, 101) <= ratio)
		{
			dmg = DamageCalc(me, enemy, -1, 150, -1, 1);
		}
		else
		{
			dmg = DamageCalc(me, enemy, -1, 100, -1, 1);
		}

		Ibat.SkillDamage(enemy, info.damage_type, dmg, info.ignore_dodge == 0);

	}

	private void SetParams ()
	{
		// Grade 10 skips 89, and grades past 20 keep ratio.
		switch (info.grade) {
		case 1: ratio = 80; break;
		case 2: ratio = 81; break;
		case 3: ratio = 82; break;
		case 4: ratio = 83; break;
		case 5: ratio = 84; break;
		case 6: ratio = 85; break;
		case 7: ratio = 86; break;
		case 8: ratio = 87; break;
		case 9: ratio = 88; break;
		case 10: ratio = 90; break;
		case 11: ratio = 91; break;
		case 12: ratio = 92; break;
		case 13: ratio = 93; break;
		case 14: ratio = 94; break;
		case 15: ratio = 95; break;
		case 16: ratio = 96; break;
		case 17: ratio = 97; break;
		case 18: ratio = 98; break;
		case 19: ratio = 99; break;
		case 20: ratio = 100; break;
		}
	}
}
}
