/*
 * Counts its own casts: every third cast deals 400 percent and ignores defense, and the others
 * deal normal damage with defense always applied.
 */
namespace DraroTia.Battle {
public class SkillGp1107 : BattleSkill {

    private int count = 0;

    public SkillGp1107(int sid) : base(sid) { }

	protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat) {

        count += 1;
        int damage = 0;
        if (count % 3 > 0) {
            damage = DamageCalc(me, enemy, ignore_defense: 0);
        } else {
            damage = DamageCalc(me, enemy, times: 400, ignore_defense: 1);
        }

        Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);
    }

}
}
