/*
 * Models a skill entity. A stored base id, gid, and a level combine through
 * ConfigHelper.GetSkillID into a concrete skill id, which GetInfo resolves to a SkillInfo through
 * ConfigMgr. Info and isFullLevel both go through that pair, and Used becomes true once htoken
 * holds a non-empty string.
 */
using System;
using Swift;
using Game.Config;
using Swift.Lib;

namespace DraroTia {
	public class Skill : Entity {
		public bool IsCheck = true;
		private SkillInfo skillinfo;

		/// <summary>
		/// With no data, gid, htoken and priv get defaults. With data that lacks "gid", only gid is
		/// set to 0, and all other loaded fields stay as they are.
		/// </summary>
		public Skill(Container container, string index, Dbase db = null, bool isDirty = true) : base(container, index, db, isDirty) {
			Token = index;
			if (db == null){
				gid = 0;
				htoken = string.Empty;
				priv = false;
			}else if(!db.ContainsKey("gid")){
				gid = 0;
			}
		}

		public string Token{
			get{ return Get<string>("token"); }
			set { Set<string>("token", value); }
		}
		/// <summary>
		/// 技能基id
		/// </summary>
		public int gid{
			get{ return Get<int>("gid"); }
			set { Set<int>("gid", value); }
		}

		public string htoken{
			get{ return Get<string>("htoken"); }
			set { Set<string>("htoken", value); }
		}
			
		/// <summary>
		/// 是不是武功，必须自己拥有技能自身可以使用
		/// </summary>
		public bool priv{
			get{ return Get<bool>("priv"); }
			set { Set<bool>("priv", value); }
		}

		/// <summary>
		/// 1-10
		/// </summary>
		public int level{
			get{ return Get<int>("lvl"); }
			set { Set<int>("lvl", value); }
		}

		public int Exp{
			get{ return Get<int>("exp"); }
			set { Set<int>("exp", value); }
		}

		public SkillInfo Info{
			get{
				return GetInfo(level);
			}
		}

		public bool Used{
			get { return !String.IsNullOrEmpty(htoken); }
		}

		/// <summary>
		/// Compares the current level with the limit for the rank found in the current level's
		/// SkillInfo, so Info must resolve to a non-null value here.
		/// </summary>
		public bool isFullLevel{
			get{ return level >= ConfigHelper.GetSkillLimit(Info.rank);}
		}

		/// <summary>
		/// A lvl of 0 means the stored level, so GetSkillID() and GetSkillID(level) return the same
		/// id.
		/// </summary>
		public int GetSkillID(int lvl = 0){
			if(lvl == 0)
				return ConfigHelper.GetSkillID(gid,level);
			return ConfigHelper.GetSkillID(gid,lvl);
		}

		/// <summary>
		/// Builds a new config lookup on each call, which means Info reflects any change to gid or
		/// level at once.
		/// </summary>
		public SkillInfo GetInfo(int lvl = 0){
			int id = GetSkillID(lvl);
			return ConfigMgr.Instance.GetSkillInfo(id);
		}

		public override void Init() {
			base.Init();
		}

		public static Entity CreateEntity(Container container, string index, Dbase db, bool isDirty) {
			return new Skill(container, index, db, isDirty);
		}
	}
}
