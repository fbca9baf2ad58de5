/*
 * Hits once, with a grade-dependent chance of a stronger hit. SetParams sets ratio as the roll
 * threshold and times as the boosted DamageCalc ratio, and RunSkill chooses between times and 100
 * before calling Ibat.SkillDamage.
 */
using UnityEngine;
using Swift;

namespace DraroTia.Battle
{
public class SkillGp43 : BattleSkill {
	/// <summary>
	/// Threshold for the random roll, 70 to 100 by grade.
	/// </summary>
	private int ratio;

	/// <summary>
	/// Ratio passed to DamageCalc on a successful roll, from 150 to 325.
	/// </summary>
	private int times;
	public SkillGp43(int sid) : base(sid) {}
	
	
	protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
	{
		SetParams();
		int dmg = 0;

		// At grade 1, a roll of 70 or less deals damage at ratio 150, and a roll of 71 or more
		// deals it at 100.
		if (RandomUtil.Instance.RandomRange(1, 101) <= ratio)
		{
			dmg = DamageCalc(me, enemy, -1, times, -1, 1);
		}
		else
		{
			dmg = DamageCalc(me, enemy, -1, 100, -1, 1);
		}

		Ibat.SkillDamage(enemy, info.damage_type, dmg, info.ignore_dodge == 0);

	}

	private void SetParams ()
	{
		// Grades outside 1–25 keep the last values.
		switch (info.grade) {
		case 1: ratio = 70; times = 150; break;
		case 2: ratio = 71; times = 155; break;
		case 3: ratio = 72; times = 160; break;
		case 4: ratio = 73; times = 165; break;
		case 5: ratio = 74; times = 170; break;
		case 6: ratio = 75; times = 175; break;
		case 7: ratio = 76; times = 180; break;
		case 8: ratio = 77; times = 185; break;
		case 9: ratio = 78; times = 190; break;
		case 10: ratio = 79; times = 195; break;
		case 11: ratio = 80; times = 200; break;
		case 12: ratio = 81; times = 205; break;
		case 13: ratio = 82; times = 210; break;
		case 14: ratio = 83; times = 215; break;
		case 15: ratio = 84; times = 225; break;
		case 16: ratio = 85; times = 235; break;
		case 17: ratio = 86; times = 245; break;
		case 18: ratio = 87; times = 255; break;
		case 19: ratio = 88; times = 265; break;
		case 20: ratio = 90; times = 275; break;
		case 21: ratio = 92; times = 285; break;
		case 22: ratio = 94; times = 295; break;
		case 23: ratio = 96; times = 305; break;
		case 24: ratio = 98; times = 315; break;
		case 25: ratio = 100; times = 325; break;
		}
	}
}
}
