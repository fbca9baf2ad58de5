/*
 * Damage skill that deals 130 percent when the enemy carries buff 1035 and normal damage
 * otherwise; dodge follows the skill's config.
 */
namespace DraroTia.Battle {
public class SkillGp1084 : BattleSkill {

    public SkillGp1084(int sid) : base(sid) { }

	protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat) {

        int damage = 0;
        if (Ibat.HasBuff(enemy, 1035)) {
            damage = DamageCalc(me, enemy, times: 130);
        } else {
            damage = DamageCalc(me, enemy);
        }

        Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);
    }

}
}
