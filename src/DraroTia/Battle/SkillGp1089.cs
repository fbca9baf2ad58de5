/*
 * Moves a share of energy from an enemy holding 500 or more to the caster, then deals normal
 * damage; the share comes from the skill grade.
 */
using System;

namespace DraroTia.Battle {
public class SkillGp1089 : BattleSkill {

    /// <summary>
    /// Grades not in the SetParams table keep the last value, 0 before any match, in which case
    /// nothing is drained.
    /// </summary>
    private int ratio;

    public SkillGp1089(int sid) : base(sid) { }

	protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat) {

        SetParams();

        if (enemy.energy >= 500) {
            // An enemy with 800 energy at grade 5 (ratio 15) loses 120, and the caster gains 120.
            int energyDrain = (int)Math.Round(enemy.energy * this.ratio / 100f);
            Ibat.LoseEnergy(enemy, energyDrain, default(BATTLE_ENERGY_TYPE));
            Ibat.EarnEnergy(me, energyDrain, default(BATTLE_ENERGY_TYPE));
        }

        int damage = DamageCalc(me, enemy);

        Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);
    }

    private void SetParams() {

        switch (info.grade) {
        case 3:
            this.ratio = 11;
            break;

        case 4:
            this.ratio = 13;
            break;

        case 5:
            this.ratio = 15;
            break;

        case 6:
            this.ratio = 17;
            break;

        case 8:
            this.ratio = 22;
            break;

        case 9:
            this.ratio = 22;
            break;
        }
    }

}


}
