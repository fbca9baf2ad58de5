/*
 * Plain config row for one arrow entry, holding id, name, prefabs, position, rotation, dev_x and
 * dev_y.
 */
using System; using System.Collections.Generic; using System.Text; namespace Game.Config { public class ArrowInfo { 	public int id { get; set; }
	public string name { get; set; }
	public string prefabs { get; set; }
	public string position { get; set; }
	public int rotation { get; set; }
	public int dev_x { get; set; }
	public int dev_y { get; set; }
}
 }
