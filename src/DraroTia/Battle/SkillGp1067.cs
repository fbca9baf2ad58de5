/*
 * Moves energy from an enemy holding 300 or less to the caster, then deals normal damage; the
 * drain percent comes from the skill grade.
 */
using System;

namespace DraroTia.Battle {
public class SkillGp1067 : BattleSkill {

    /// <summary>
    /// Grades not in the SetParams table keep the last value, 0 before any match, in which case
    /// nothing is drained.
    /// </summary>
    private int ratio;

    public SkillGp1067(int sid) : base(sid) { }

	protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat) {

        SetParams();

        if (enemy.energy <= 300) {
            // An enemy with 300 energy at grade 6 (ratio 65) loses 195, and the caster gains 195.
            int energyDrain = (int)Math.Round(enemy.energy * this.ratio / 100f);
            Ibat.LoseEnergy(enemy, energyDrain, default(BATTLE_ENERGY_TYPE));
            Ibat.EarnEnergy(me, energyDrain, default(BATTLE_ENERGY_TYPE));
        }

        int damage = DamageCalc(me, enemy);

        Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);
    }

    private void SetParams() {

        switch (info.grade) {
        case 1:
            this.ratio = 40;
            break;

        case 6:
            this.ratio = 65;
            break;

        case 7:
            this.ratio = 70;
            break;

        case 8:
            this.ratio = 75;
            break;

        case 9:
            this.ratio = 80;
            break;
        }
    }

}
}
