/*
 * Config row linking a system unlock id to its condition, sort order and arrow_id.
 */
using System; using System.Collections.Generic; using System.Text; namespace Game.Config {
public class SystemUnlockInfo {
        public int id { get; set; }
        public int condition { get; set; }
        public int sort { get; set; }
        public int arrow_id { get; set; }
    }
}
