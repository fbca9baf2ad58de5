/*
 * Base for player profiles stored as a DataObject; each subclass names itself through RefreshKey,
 * and GetRefreshDb packages either the whole store or only the listed keys under that name.
 */
using UnityEngine;
using Swift;
using Swift.Lib;

namespace DraroTia {
	public abstract class IProfile : DataObject {
		public IProfile(IDataDomain domain, Dbase db = null) : base(domain, null, db, true) {}
		public abstract string RefreshKey { get; }

		public virtual Dbase GetRefreshDb(params string[] profileKeys) {
			Dbase refreshDb = new Dbase();
			refreshDb["rKey"] = RefreshKey;
			// With no keys, the read-only view of the whole store is sent; otherwise only the
			// named keys are copied.
			if(profileKeys.Length == 0) {
				refreshDb["rInfo"] = GetReadOnlyDbase();
			}
			else {
				Dbase infoDb = new Dbase();
				for(int i=0; i<profileKeys.Length; ++i) {
					infoDb[profileKeys[i]] = Get<object>(profileKeys[i]);
				}
				refreshDb["rInfo"] = infoDb;
			}
			return refreshDb;
		}

		public void Clear() {
			GetDbase().Clear();
		}
	}
}
