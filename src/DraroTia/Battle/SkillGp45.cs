/*
 * Hits once and strengthens the hit when the enemy carries buff 33. SetParams maps grades 1–30 to
 * a ratio of 120–150, and RunSkill uses that ratio instead of 100 only while Ibat.HasBuff reports
 * the buff.
 */
using UnityEngine;

namespace DraroTia.Battle
{
public class SkillGp45 : BattleSkill {
	private int ratio;
	public SkillGp45(int sid) : base(sid) {}
	
	protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
	{
		SetParams();
		int dmg = 0;
		// For example, at grade 10 a target with buff 33 takes ratio 129, and any other target
		// takes 100.
		if (Ibat.HasBuff(enemy, 33))
		{
			dmg = DamageCalc(me, enemy, -1,ratio, -1, 1);
		}
		else
		{
			dmg = DamageCalc(me, enemy, -1, 100, -1, 1);
		}

		Ibat.SkillDamage(enemy, info.damage_type, dmg, info.ignore_dodge == 0);
	}

	private void SetParams ()
	{
		// Grade 30 jumps to 150 after 148 at grade 29, and unlisted grades keep ratio.
		switch (info.grade) {
		case 1: ratio = 120; break;
		case 2: ratio = 121; break;
		case 3: ratio = 122; break;
		case 4: ratio = 123; break;
		case 5: ratio = 124; break;
		case 6: ratio = 125; break;
		case 7: ratio = 126; break;
		case 8: ratio = 127; break;
		case 9: ratio = 128; break;
		case 10: ratio = 129; break;
		case 11: ratio = 130; break;
		case 12: ratio = 131; break;
		case 13: ratio = 132; break;
		case 14: ratio = 133; break;
		case 15: ratio = 134; break;
		case 16: ratio = 135; break;
		case 17: ratio = 136; break;
		case 18: ratio = 137; break;
		case 19: ratio = 138; break;
		case 20: ratio = 139; break;
		case 21: ratio = 140; break;
		case 22: ratio = 141; break;
		case 23: ratio = 142; break;
		case 24: ratio = 143; break;
		case 25: ratio = 144; break;
		case 26: ratio = 145; break;
		case 27: ratio = 146; break;
		case 28: ratio = 147; break;
		case 29: ratio = 148; break;
		case 30: ratio = 150; break;
		}
	}
}
}
