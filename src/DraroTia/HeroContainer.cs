/*
 * Keeps Hero entities, each built by Hero.CreateEntity, and picks out the one hero whose IsRole is
 * set.
 */
using Swift;
using Swift.Lib;

namespace DraroTia {
	public class HeroContainer : Container {
		static  CreatEntityCallback createEntityCb = Hero.CreateEntity;
		public HeroContainer(IDataDomain domain, Dbase db =null) : base(domain,createEntityCb,db) {
			if (db == null){
				db = new Dbase();
			}
		}
		public override string RefreshKey{
			get { return "heroP";}
		}
		public override void Init() {
			base.Init();
		}

		/// <summary>
		/// Scans in the container's enumeration order and returns the first hero with IsRole set,
		/// or null if none is found.
		/// </summary>
		public Hero GetHero(){
			foreach(Hero hero in Values){
				if(hero.IsRole)
					return hero;
			}
			return null;
		}

		/// <summary>
		/// Uses the same scan as GetHero, but returns that hero's Token, or an empty string instead
		/// of null.
		/// </summary>
		public string GetHeroToken() {
			foreach(Hero hero in Values){
				if(hero.IsRole)
					return hero.Token;
			}
			return string.Empty;
		}
	}
}
