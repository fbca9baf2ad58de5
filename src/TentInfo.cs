using System; using System.Collections.Generic; using System.Text; namespace Game.Config { public class TentInfo { 	public int id { get; set; }
	public string name { get; set; }
	public int building_icon { get; set; }
	public int product_icon { get; set; }
	public string upgrade_desc { get; set; }
	public int system_unlock_id { get; set; }
	public int sort { get; set; }
}
 }
