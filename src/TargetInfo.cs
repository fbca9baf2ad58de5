/*
 * Config row for one target with its group, level, icon, exp, reward and rank.
 */
using System; using System.Collections.Generic; using System.Text; namespace Game.Config { public class TargetInfo { 	public int id { get; set; }
	public string name { get; set; }
	public int group { get; set; }
	public int level { get; set; }
	public int icon { get; set; }
	public int exp { get; set; }
	public int reward { get; set; }
	public int rank { get; set; }
}
 }
