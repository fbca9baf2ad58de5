/*
 * Defines a shop entity and three containers that differ only in their refresh keys, "shop0",
 * "shop1" and "shop2". All three build ShopData through the same factory. Each ShopData parses its
 * index key into a config id, and Info uses that id to fetch a fresh ShopInfo from ConfigMgr on
 * every read.
 */
using Swift;
using Swift.Lib;

namespace DraroTia {
	public class ShopData : Entity {
		/// <summary>
		/// Set once from the index key and used only for the config lookup in Info.
		/// </summary>
		private int id = 0;

		public ShopData(Container container, string index, Dbase db, bool isDirty) : base(container, index, db, isDirty) {
			// int.Parse throws for a non-numeric index, so every shop entry's key must be an
			// integer string, such as "3".
			id = int.Parse(index);
		}

		public Game.Config.ShopInfo Info{
			get{
				return Game.Config.ConfigMgr.Instance.GetShopInfo(id);
			}
		}

		/// <summary>
		/// Db { id:num }
		/// </summary>
		/// <value>The item.</value>
		public Dbase Item{
			get{ return Get<Dbase>("item"); }
			set { Set<Dbase>("item", value); }
		}

		public bool SellOut{
			get{ return Get<bool>("so"); }
			set { Set<bool>("so", value); }
		}

		/// <summary>
		/// Each of the three shop containers holds this method as its entity factory.
		/// </summary>
		public static Entity CreateEntity(Container container, string index, Dbase db, bool isDirty) {
			return new ShopData(container, index, db, isDirty);
		}
	}

	public class ShopContainer0 : Container{
		static CreatEntityCallback createEntityCb = ShopData.CreateEntity;
		public ShopContainer0(IDataDomain domain, Dbase db =null) : base(domain,createEntityCb,db) {
			if (db == null){
				db = new Dbase();
			}
		}
		public override string RefreshKey{
			get { return "shop0";}
		}

	}

	public class ShopContainer1 : Container{
		static CreatEntityCallback createEntityCb = ShopData.CreateEntity;
		public ShopContainer1(IDataDomain domain, Dbase db =null) : base(domain,createEntityCb,db) {
			if (db == null){
				db = new Dbase();
			}
		}
		public override string RefreshKey{
			get { return "shop1";}
		}

	}

	public class ShopContainer2 : Container{
		static CreatEntityCallback createEntityCb = ShopData.CreateEntity;
		public ShopContainer2(IDataDomain domain, Dbase db =null) : base(domain,createEntityCb,db) {
			if (db == null){
				db = new Dbase();
			}
		}
		public override string RefreshKey{
			get { return "shop2";}
		}

	}
}
