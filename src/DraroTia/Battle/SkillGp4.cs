/*
 * Deals a multi-hit skill as one summed damage call. SetParams picks the hit count and the
 * last-hit bonus from the grade. RunSkill computes one ordinary hit, counts it for all but the
 * last hit, adds one stronger final hit and sends the total to Ibat.SkillDamage.
 */
using UnityEngine;

namespace DraroTia.Battle
{
public class SkillGp4 : BattleSkill {
	private int times;

	private int lastaddition;

	public SkillGp4(int sid) : base(sid) {}	
	
	protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
	{
		SetParams();	
		int dmg = 0;


		// Every non-final hit uses the same value, so it is computed once and multiplied by
		// times-1.
		int t = DamageCalc(me, enemy, 0, 100, -1, 1);
		dmg = t * (times-1);

		// The final hit adds lastaddition to 100, so at grade 6 the total is 3 copies of t plus
		// one hit at ratio 260.
		t = DamageCalc(me, enemy, -1,100+lastaddition, -1, 1);
		dmg += t;

		// This call passes false whatever info.ignore_dodge holds, unlike the single-hit skills.
		Ibat.SkillDamage(enemy, info.damage_type, dmg, false);

	}

	private void SetParams ()
	{
		switch (info.grade) {
		case 1: times = 3; lastaddition = 150; break;
		case 2: times = 3; lastaddition = 152; break;
		case 3: times = 3; lastaddition = 154; break;
		case 4: times = 3; lastaddition = 156; break;
		case 5: times = 3; lastaddition = 158; break;
		case 6: times = 4; lastaddition = 160; break;
		case 7: times = 4; lastaddition = 163; break;
		case 8: times = 4; lastaddition = 166; break;
		case 9: times = 4; lastaddition = 170; break;
		case 10: times = 4; lastaddition = 175; break;
		case 11: times = 5; lastaddition = 180; break;
		case 12: times = 5; lastaddition = 185; break;
		case 13: times = 5; lastaddition = 190; break;
		case 14: times = 5; lastaddition = 195; break;
		case 15: times = 5; lastaddition = 200; break;
		case 16: times = 5; lastaddition = 205; break;
		case 17: times = 5; lastaddition = 210; break;
		case 18: times = 5; lastaddition = 215; break;
		case 19: times = 5; lastaddition = 220; break;
		case 20: times = 5; lastaddition = 225; break;
		case 21: times = 6; lastaddition = 230; break;
		case 22: times = 6; lastaddition = 235; break;
		case 23: times = 6; lastaddition = 240; break;
		case 24: times = 6; lastaddition = 245; break;
		case 25: times = 6; lastaddition = 250; break;
		case 26: times = 6; lastaddition = 255; break;
		case 27: times = 6; lastaddition = 260; break;
		case 28: times = 6; lastaddition = 265; break;
		case 29: times = 6; lastaddition = 270; break;
		case 30: times = 6; lastaddition = 280; break;
		}
	}
}
}
