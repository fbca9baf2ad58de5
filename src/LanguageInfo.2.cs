using System; using System.Collections.Generic; using System.Text; namespace Game.Config { public class LanguageInfo { 	public string index { get; set; }
	public string content { get; set; }
}
 }
