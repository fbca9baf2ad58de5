/*
 * Skill effect codes 1 to 4, with Both given its own value of 3.
 */
namespace Game.Config
{
	public static class SkillEffectTypeDefine
	{
		public const int Damage = 1;
		public const int Heal = 2;
		public const int Both = 3;
		public const int Assist = 4;
	}
}
