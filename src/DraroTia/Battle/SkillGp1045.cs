/*
 * Deals one combined hit: 17 hits at 100 percent without the skill bonus plus one at 1000 percent
 * with it. The dodge flag is passed as false, as when ignore_dodge is set.
 */
namespace DraroTia.Battle {
public class SkillGp1045 : BattleSkill {

    public SkillGp1045(int sid) : base(sid) { }

	protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat) {

        int times = 18;

        int damage = 0;

        int signle = DamageCalc(me, enemy, addDamage: 0, times: 100);
        damage = signle * (times - 1);

        signle = DamageCalc(me, enemy, times: 1000);
        damage += signle;

        Ibat.SkillDamage(enemy, info.damage_type, damage, false);
    }

}
}
