/*
 * Damage skill that rolls against 50 on each cast; on success it deals 150 percent, otherwise
 * normal damage.
 */
using Swift;

namespace DraroTia.Battle {
public class SkillGp1075 : BattleSkill {

    public SkillGp1075(int sid) : base(sid) { }

	protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat) {

        int damage = 0;

        if (RandomUtil.Instance.RandomRange(1, 101) <= 50) {
            damage = DamageCalc(me, enemy, times: 150);
        } else {
            damage = DamageCalc(me, enemy);
        }

        Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);
    }

}
}
