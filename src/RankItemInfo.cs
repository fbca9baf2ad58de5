/*
 * Config row for one rank with its name, neili id, compose_star and enhance_point.
 */
using System; using System.Collections.Generic; using System.Text; namespace Game.Config { public class RankItemInfo { 	public int rank { get; set; }
	public string name { get; set; }
	public int neili_id { get; set; }
	public int compose_star { get; set; }
	public int enhance_point { get; set; }
}
 }
