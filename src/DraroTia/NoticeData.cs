/*
 * Exposes a notice's fields as typed properties. Each property reads or writes one short key in
 * the entity's Dbase, and the container creates notices through CreateEntity.
 */
using Swift;
using Swift.Lib;

namespace DraroTia {
	public class NoticeData : Entity {
		/// <summary>
		/// Token always copies the index key. id is reset to 0 only when the data has no "id"
		/// entry, so a stored id is kept.
		/// </summary>
		public NoticeData(Container container, string index, Dbase db, bool isDirty) : base(container, index, db, isDirty) {
			Token = index;
			if(db == null || !db.ContainsKey("id"))
				id = 0;
		}

		public string Token{
			get{ return Get<string>("token"); }
			set { Set<string>("token", value); }
		}
		public int id{
			get{ return Get<int>("id"); }
			set { Set<int>("id", value); }
		}
		public bool isRead{
			get{ return Get<bool>("isR"); }
			set { Set<bool>("isR", value); }
		}
		public bool isGet{
			get{ return Get<bool>("isG"); }
			set { Set<bool>("isG", value); }
		}
		public bool isDelete{
			get{ return Get<bool>("isD"); }
			set { Set<bool>("isD", value); }
		}
		public string title{
			get{ return Get<string>("title"); }
			set { Set<string>("title", value); }
		}
		public long receiveTime{
			get{ return Get<long>("rT"); }
			set { Set<long>("rT", value); }
		}
		public double duration{
			get{ return Get<double>("duration"); }
			set { Set<double>("duration", value); }
		}
		public bool haveAddress{
			get{ return Get<bool>("haveA"); }
			set { Set<bool>("haveA", value); }
		}
		public string address{
			get{ return Get<string>("address"); }
			set { Set<string>("address", value); }
		}

		/// <summary>
		/// This is the factory that NoticeContainer holds as its CreatEntityCallback, so each
		/// notice that container creates goes through this constructor.
		/// </summary>
		public static Entity CreateEntity(Container container, string index, Dbase db, bool isDirty) {
			return new NoticeData(container, index, db, isDirty);
		}
	}
}
