/*
 * A Dbase-backed domain named by DomainKey. It queues dirty objects and syncs them all at once on
 * flush, using the sync slot fixed at construction. Subclasses supply export and single-Dbase
 * refresh, and the array overload applies that refresh in order. lastAccessTime is set at creation
 * and updated on each flush.
 */
using System.Collections.Generic;
using Swift;
using Swift.Lib;

namespace Swift
{
    public abstract class DataDomain : Dbase, IDataDomain
    {
        private List<IDirtyObject> dirtyObjects;

        private int lastAccessTime;

        private int syncIndex = -1;

        public DataDomain(string domainKey, Dbase db, int syncIndex = -1)
        {
            DomainKey = domainKey;

            this.syncIndex = syncIndex;

            lastAccessTime = TimeUtil.GetTickCount();

            dirtyObjects = new List<IDirtyObject>();
        }

        public bool IsInit { get; private set; }

        public string DomainKey { get; set; }
        
        public bool IsVirtual { get; set; }

        public abstract Dbase ExportToDbase();

        public void AddDirtyObject(IDirtyObject ob)
        {
            // There is no duplicate check, so an object added twice is synced twice on the next
            // flush.
            dirtyObjects.Add(ob);
        }

        public void FlushDirtyObject()
        {
            // Count is read on every pass, so objects added during a Sync call are also synced
            // before the list is cleared.
            for (int i = 0; i < dirtyObjects.Count; i++) {
                dirtyObjects[i].Sync(syncIndex);
            }

            dirtyObjects.Clear();

            // The access time marks the last flush, and GetLastAccessTime reports it to callers.
            lastAccessTime = TimeUtil.GetTickCount();
        }

        public abstract void Refresh(Dbase db);

        public int GetLastAccessTime()
        {
            return lastAccessTime;
        }

        public virtual void Init()
        {
            IsInit = true;
        }

        public void Refresh(Dbase[] dbArr)
        {
            for (int i = 0; i < dbArr.Length; i++)
            {
                Refresh(dbArr[i]);
            }
        }

        public virtual void Dispose()
        {

        }
    }
}
