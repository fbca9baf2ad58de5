/*
 * Keeps NoticeData entities under the refresh key "notice" and finds a notice by its stored id,
 * not its index key.
 */
using Swift;
using Swift.Lib;

namespace DraroTia {
	public class NoticeContainer : Container {
		static CreatEntityCallback createEntityCb = NoticeData.CreateEntity;
		public NoticeContainer(IDataDomain domain, Dbase db =null) : base(domain,createEntityCb,db) {
			if (db == null){
				db = new Dbase();
			}
		}
		public override string RefreshKey{
			get { return "notice";}
		}

		/// <summary>
		/// Scans linearly: the first match wins if ids repeat, and null means no notice has this
		/// id.
		/// </summary>
		public NoticeData GetNotice_nid(int nid) {
			foreach(NoticeData data in Values){
				if(data.id == nid)
					return data;
			}
			return null;
		}
	}
}
