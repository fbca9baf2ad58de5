/*
 * Damage skill whose boost percent is drawn from RandomRange(100, 200) on each cast and used when
 * a second roll is at most 50; otherwise it deals normal damage.
 */
using Swift;

namespace DraroTia.Battle {
public class SkillGp1056 : BattleSkill {

    public SkillGp1056(int sid) : base(sid) { }

	protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat) {

        int damage = 0;

        var times = RandomUtil.Instance.RandomRange(100, 200);
        if (RandomUtil.Instance.RandomRange(1, 101) <= 50) {
            damage = DamageCalc(me, enemy, times: times);
        } else {
            damage = DamageCalc(me, enemy);
        }

        Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);
    }

}
}
