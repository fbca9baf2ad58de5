/*
 * Damage skill whose chance of dealing 200 percent comes from the skill grade; the roll is
 * compared against ratio.
 */
using Swift;

namespace DraroTia.Battle {
public class SkillGp1072 : BattleSkill {

    /// <summary>
    /// Set on each cast by SetParams; grades other than 1, 2, 4 and 8 keep the last value, which is
    /// 0 before any match.
    /// </summary>
    private int ratio;

    public SkillGp1072(int sid) : base(sid) { }

	protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat) {

        SetParams();

        int damage = 0;
        // At grade 4 the threshold is 80, so rolls of 80 or below deal 200 percent.
        if (RandomUtil.Instance.RandomRange(1, 101) <= ratio) {
            damage = DamageCalc(me, enemy, times: 200);
        } else {
            damage = DamageCalc(me, enemy);
        }

        Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);
    }

    private void SetParams() {

        switch (info.grade) {
        case 1:
            this.ratio = 70;
            break;

        case 2:
            this.ratio = 75;
            break;

        case 4:
            this.ratio = 80;
            break;

        case 8:
            this.ratio = 95;
            break;
        }
    }

}
}
