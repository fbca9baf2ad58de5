/*
 * Sums a many-hit attack into one damage call. SetParams reads the grade to set the hit count and
 * the ratio of the final hit. RunSkill prices one ordinary hit, multiplies it by the other hits,
 * adds the final hit and hands the total to Ibat.SkillDamage with false as the last argument.
 */
using UnityEngine;

namespace DraroTia.Battle
{
public class SkillGp42 : BattleSkill {
	private int times;

	private int lastaddition;

	public SkillGp42(int sid) : base(sid) {}	
	
	protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
	{
		SetParams();
		int dmg = 0;


		int t = DamageCalc(me, enemy, 0, 100, -1, 1);
		// At grade 1, times is 10, so nine identical hits are counted here.
		dmg = t * (times-1);

		// Unlike SkillGp4, lastaddition is the whole ratio, not a bonus on 100: grade 1 gives 110
		// and grade 30 gives 155.
		t = DamageCalc(me, enemy, -1, lastaddition, -1, 1);
		dmg += t;

		Ibat.SkillDamage(enemy, info.damage_type, dmg, false);

	}

	private void SetParams ()
	{
		// Grades outside 1–30 keep the previous times and lastaddition.
		switch (info.grade) {
		case 1: times = 10; lastaddition = 110; break;
		case 2: times = 10; lastaddition = 111; break;
		case 3: times = 10; lastaddition = 112; break;
		case 4: times = 10; lastaddition = 113; break;
		case 5: times = 11; lastaddition = 114; break;
		case 6: times = 11; lastaddition = 115; break;
		case 7: times = 11; lastaddition = 116; break;
		case 8: times = 11; lastaddition = 117; break;
		case 9: times = 11; lastaddition = 118; break;
		case 10: times = 12; lastaddition = 119; break;
		case 11: times = 12; lastaddition = 120; break;
		case 12: times = 12; lastaddition = 121; break;
		case 13: times = 12; lastaddition = 122; break;
		case 14: times = 12; lastaddition = 123; break;
		case 15: times = 13; lastaddition = 125; break;
		case 16: times = 13; lastaddition = 127; break;
		case 17: times = 13; lastaddition = 129; break;
		case 18: times = 14; lastaddition = 131; break;
		case 19: times = 14; lastaddition = 133; break;
		case 20: times = 14; lastaddition = 135; break;
		case 21: times = 15; lastaddition = 137; break;
		case 22: times = 15; lastaddition = 139; break;
		case 23: times = 15; lastaddition = 141; break;
		case 24: times = 16; lastaddition = 143; break;
		case 25: times = 16; lastaddition = 145; break;
		case 26: times = 16; lastaddition = 147; break;
		case 27: times = 17; lastaddition = 149; break;
		case 28: times = 17; lastaddition = 151; break;
		case 29: times = 17; lastaddition = 153; break;
		case 30: times = 18; lastaddition = 155; break;
		}
	}
}
}
