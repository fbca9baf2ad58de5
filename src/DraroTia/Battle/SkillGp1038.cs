/*
 * Damage skill that rolls against 30 for boosted damage, with the boost percent drawn from
 * RandomRange(200, 301). The percent is drawn on every cast, even when the roll fails and it goes
 * unused.
 */
using Swift;

namespace DraroTia.Battle {
public class SkillGp1038 : BattleSkill {

    public SkillGp1038(int sid) : base(sid) { }

	protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat) {

        int damage = 0;
        int times = RandomUtil.Instance.RandomRange(200, 301);
        if (RandomUtil.Instance.RandomRange(1, 101) <= 30) {
            damage = DamageCalc(me, enemy, times: times);
        } else {
            damage = DamageCalc(me, enemy);
        }

        Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);
    }

}
}
