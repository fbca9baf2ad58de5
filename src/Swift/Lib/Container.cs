/*
 * A keyed set of Entities (heroes, skills, stuff, shop slots, notices) built from a Dbase of
 * index -> entity data through the CreatEntityCallback its subclass passes. Refresh is
 * incremental: an index with data refreshes or creates its entity, an index whose value is null
 * removes it. New and removed entities go on the domain's dirty list.
 */
using System.Collections.Generic;

namespace Swift.Lib
{
    /// <summary>
    /// The container owns its entities and keys them by string index. The callback builds each
    /// entity from its sub-Dbase, and Remove and Dispose dispose them.
    /// </summary>
    public abstract class Container
    {
        private IDataDomain domain;

        private CreatEntityCallback createEntityCb;

        private Dictionary<string, Entity> entities = new Dictionary<string, Entity>();

        public Container(IDataDomain domain, CreatEntityCallback createEntityCb, Dbase db)
        {
            this.domain = domain;
            this.createEntityCb = createEntityCb;
            if (db != null)
            {
                // Entities made here are not initialised, so Init must be called afterwards;
                // entities that Refresh adds later are initialised when they are created.
                foreach (var kv in db)
                {
                    // Each value goes through Dbase.ToType<Dbase> first; the final true is the
                    // same flag that Refresh passes for entities it creates.
                    entities[kv.Key] = createEntityCb(this, kv.Key, Dbase.ToType<Dbase>(kv.Value), true);
                }
            }
        }

        public IDataDomain Domain
        {
            get { return domain; }
        }

        public abstract string RefreshKey { get; }

        public ICollection<Entity> Values
        {
            get { return entities.Values; }
        }

        public int Count
        {
            get { return entities.Count; }
        }

        public virtual void Init()
        {
            foreach (var entity in entities.Values)
            {
                entity.Init();
            }
        }

        public virtual void Dispose()
        {
            foreach (var entity in entities.Values)
            {
                entity.Dispose();
            }
            entities.Clear();
        }

        /// <summary>
        /// The entity of index, or null.
        /// </summary>
        public Entity Query(string index)
        {
            Entity entity;
            // The null check returns null for a null index instead of letting
            // Dictionary.TryGetValue throw.
            if (index != null && entities.TryGetValue(index, out entity))
            {
                return entity;
            }
            return null;
        }

        public void Refresh(Dbase db)
        {
            // db must not be null here, unlike in the constructor. Example: {"12": null, "13":
            // {...}} removes entity 12, then either passes the data to entity 13's Refresh or
            // creates and initialises entity 13.
            foreach (var kv in db)
            {
                Entity entity = Query(kv.Key);
                if (kv.Value == null)
                {
                    // A null value for an index with no entity does nothing, because Remove finds
                    // nothing to remove.
                    Remove(kv.Key);
                }
                else if (entity != null)
                {
                    entity.Refresh(Dbase.ToType<Dbase>(kv.Value));
                }
                else
                {
                    entity = createEntityCb(this, kv.Key, Dbase.ToType<Dbase>(kv.Value), true);
                    entities[kv.Key] = entity;
                    entity.Init();
                }
            }
        }

        public void Remove(string index)
        {
            Entity entity = Query(index);
            if (entity != null)
            {
                // The entity leaves the map before SetToDirty and Dispose run, so Query no longer
                // returns it while they execute.
                entities.Remove(index);
                entity.SetToDirty();
                entity.Dispose();
            }
        }

        public void Clear()
        {
            // Unlike Dispose and Remove, this drops the entities without disposing them or marking
            // them dirty.
            entities.Clear();
        }

        public ReadOnlyDbase GetReadOnlyDbase()
        {
            Dbase db = new Dbase();
            foreach (var kv in entities)
            {
                // The outer Dbase is new on each call and maps every index to that entity's own
                // read-only view.
                db[kv.Key] = kv.Value.GetReadOnlyDbase();
            }
            return new ReadOnlyDbase(db);
        }

        public Dbase GetRefreshDb()
        {
            // This is the same {rKey, rInfo} shape as the items of a PushMsg.RefreshPlayer push.
            return new Dbase()
            {
                { "rKey", RefreshKey },
                { "rInfo", GetReadOnlyDbase() },
            };
        }
    }
}
