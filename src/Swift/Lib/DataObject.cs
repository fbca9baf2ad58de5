/*
 * A keyed part of a data domain (a profile, or an Entity of a Container) over one Dbase. Set
 * stores the value, records the key as dirty, puts the object on its domain's dirty list and calls
 * the key's listeners with (old value, new value) even when the value is the same object, so
 * re-assigning a Dbase to itself announces a change made inside it. The domain's
 * FlushDirtyObject calls Sync, which hands (object, data, dirty fields) to the sync routines
 * registered on IDirtyObject and clears the dirty fields.
 */
using System;
using System.Collections.Generic;

namespace Swift.Lib
{
    public class DataObject : IDirtyObject
    {
        private IDataDomain domain;

        private Dbase db;

        private bool isDirty;

        private Dictionary<string, Action<object, object>> listeners = new Dictionary<string, Action<object, object>>();

        public DataObject(IDataDomain domain, string index, Dbase db, bool isDirty)
        {
            this.domain = domain;
            Index = index;
            this.db = db ?? new Dbase();
            dirtyFields = new Dbase();
            if (isDirty)
            {
                dirtyFields.ImportDbase(this.db);
                SetToDirty();
            }
        }

        public string Index { get; private set; }

        public virtual void Init()
        {
        }

        public virtual void Dispose()
        {
            listeners.Clear();
        }

        public T Get<T>(string key)
        {
            return Dbase.ToType<T>(db[key]);
        }

        public T[] GetArray<T>(string key)
        {
            return Dbase.ToType<T[]>(db[key]);
        }

        public void Set<T>(string key, T value)
        {
            object old = db[key];
            db[key] = value;
            dirtyFields[key] = value;
            SetToDirty();

            Action<object, object> listener;
            if (listeners.TryGetValue(key, out listener) && listener != null)
            {
                listener(old, value);
            }
        }

        /// <summary>
        /// Sets each key of db (an incremental update: keys db lacks keep their values).
        /// </summary>
        public void Refresh(Dbase db)
        {
            foreach (var kv in db)
            {
                Set(kv.Key, kv.Value);
            }
        }

        public void AddListener(string key, Action<object, object> listener)
        {
            Action<object, object> old;
            listeners.TryGetValue(key, out old);
            listeners[key] = old + listener;
        }

        public void RemoveListener(string key, Action<object, object> listener)
        {
            Action<object, object> old;
            if (listeners.TryGetValue(key, out old))
            {
                listeners[key] = old - listener;
            }
        }

        public Dbase GetDbase()
        {
            return db;
        }

        public ReadOnlyDbase GetReadOnlyDbase()
        {
            return new ReadOnlyDbase(db);
        }

        public T GetOwner<T>()
        {
            if (domain is T)
            {
                return (T)domain;
            }
            return default(T);
        }

        public override void SetToDirty()
        {
            if (isDirty)
            {
                return;
            }
            isDirty = true;
            if (domain != null)
            {
                domain.AddDirtyObject(this);
            }
        }

        /// <summary>
        /// Runs the routines registered for syncIndex; a negative index (a domain that names
        /// none) runs those of every index.
        /// </summary>
        public override void Sync(int syncIndex)
        {
            for (int i = 0; i < MAX_SYNC_LENGTH; i++)
            {
                if ((syncIndex >= 0 && i != syncIndex) || syncRoutineDicArr[i] == null)
                {
                    continue;
                }
                // a routine may register or unregister others while it runs
                foreach (var routine in new List<SyncRoutine>(syncRoutineDicArr[i].Values))
                {
                    routine(this, db, dirtyFields);
                }
            }
            dirtyFields = new Dbase();
            isDirty = false;
        }
    }
}
