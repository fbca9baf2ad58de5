/*
 * Config row for one equipment slot type and grade. Its requirement fields are stored as raw
 * strings, next to a needed neili id and integer add_* values for hp, attack, defend, agi, str and
 * mag.
 */
using System; using System.Collections.Generic; using System.Text; namespace Game.Config { public class EquipSlotEnhanceInfo { 	public int id { get; set; }
	public int type { get; set; }
	public int grade { get; set; }
	public int required_neili_id { get; set; }
	public string required_enhance_type { get; set; }
	public string required_enhance_value { get; set; }
	public string required_item { get; set; }
	public string required_item_num { get; set; }
	public int add_hp { get; set; }
	public int add_attack { get; set; }
	public int add_defend { get; set; }
	public int add_agi { get; set; }
	public int add_str { get; set; }
	public int add_mag { get; set; }
}
 }
