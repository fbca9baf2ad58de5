/*
 * Config row for one tent category at one level, holding its cost and output. TentCateDefine names
 * the five category ids. allLst lists them in declared order, and TentDlg copies that list before
 * sorting by config.
 */
using System; using System.Collections.Generic; using System.Text; namespace Game.Config { public class TentUpgradeInfo { 	public int id { get; set; }
	public int level { get; set; }
	public int category { get; set; }
	public int require_type { get; set; }
	public int require_num { get; set; }
	public int product_type { get; set; }
	public int product_num { get; set; }
}

public class TentCateDefine
{
	public const int Money = 1;
	public const int Gold = 2;
	public const int Disband = 3;
	public const int GfPoint = 4;
	public const int Bread = 5;

	public static readonly List<int> allLst = new List<int>
	{
		Money,
		Gold,
		Disband,
		GfPoint,
		Bread,
	};
}
 }
