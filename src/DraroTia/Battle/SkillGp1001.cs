/*
 * Damage skill that counts its own casts on this instance: casts 5, 10, 15 and so on deal 200
 * percent, and all other casts deal normal damage.
 */
namespace DraroTia.Battle {
public class SkillGp1001 : BattleSkill {

    private int count = 0;

    public SkillGp1001(int sid) : base(sid) { }

	protected override void RunSkill(BattleHeroData me, BattleHeroData enemy, IBattle Ibat) {

        count += 1;
        int damage = 0;
        if (count % 5 > 0) {
            damage = DamageCalc(me, enemy);
        } else {
            damage = DamageCalc(me, enemy, times: 200);
        }

        Ibat.SkillDamage(enemy, info.damage_type, damage, info.ignore_dodge == 0);
    }

}
}
