/*
 * Config row for one map grid cell, giving its section, category, icon, board position and unlock
 * data. GridCataDefine holds the named category numbers, compared as plain ints.
 */
using System; using System.Collections.Generic; using System.Text; namespace Game.Config { public class MapGridInfo { 	public int id { get; set; }
	public int section_id { get; set; }
	public string name { get; set; }
	public int category { get; set; }
	public int icon { get; set; }
	public string tip { get; set; }
	public string level_id { get; set; }
	public int examine_id { get; set; }
	public int pos_x { get; set; }
	public int pos_y { get; set; }
	public int initial { get; set; }
	public string unlock { get; set; }
	public string sequence { get; set; }
	public int route_id { get; set; }
	public int is_special { get; set; }
	public int level_require { get; set; }
}

/// <summary>
/// Category ids 1 to 4 as int constants, so callers can compare them without casting.
/// </summary>
public class GridCataDefine {
	public const int Challenge = 1;
	public const int Tower = 2;
	public const int Trial = 3;
	public const int Dialogue = 4;
}
 }
