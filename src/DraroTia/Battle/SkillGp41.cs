/*
 * Hits once at ratio 100, then, if the enemy holds at least 400 energy, moves a tenth of it to the
 * caster.
 */
using UnityEngine;
namespace DraroTia.Battle
{
public class SkillGp41 : BattleSkill {
	public SkillGp41(int sid) : base(sid) {}
	

	
	protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat)
	{

		int dmg = DamageCalc(me, enemy, -1, 100, -1, 1);
		Ibat.SkillDamage(enemy, info.damage_type, dmg, info.ignore_dodge == 0);

		if(enemy.energy >= 400)
		{
			// For example, 450 energy moves 45.
			int tmp = (int)System.Math.Round(enemy.energy * 0.1F);
			Ibat.LoseEnergy(enemy, tmp, 0);
			Ibat.EarnEnergy(me, tmp, 0);				
		}

	}


}
}
