using System; using System.Collections.Generic; using System.Text; namespace Game.Config { public class MapChapterInfo { 	public int id { get; set; }
	public string name { get; set; }
}
 }
