/*
 * Shop type codes, where Normal is 1 and Severance is 2.
 */
namespace Game.Config
{
	public static class ShopTypeDefine
	{
		public const int Normal = 1;
		public const int Severance = 2;
	}
}
