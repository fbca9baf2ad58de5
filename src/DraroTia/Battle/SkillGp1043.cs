/*
 * Damages the enemy, then heals the caster by the same computed amount, not by anything
 * SkillDamage reports.
 */
namespace DraroTia.Battle {
public class SkillGp1043 : BattleSkill {

    public SkillGp1043(int sid) : base(sid) { }

	protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat) {

        int damage = DamageCalc(me, enemy);

        Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);
        Ibat.Heal(me, damage, BATTLE_HEAL_TYPE.SELF_RECOVERY);
    }

}
}
