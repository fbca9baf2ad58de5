/*
 * Holds a shared table of sync callbacks, one dictionary per sync slot, keyed by string id, for
 * subclasses to use when they sync their changed fields. Registration, removal and clearing all
 * check the slot index first. Subclasses must provide a way to mark themselves dirty and a Sync
 * for a given slot.
 */
using System;
using System.Collections.Generic;
using Swift;
using Swift.Lib;

public abstract class IDirtyObject
{
	public const int MAX_SYNC_LENGTH = 3;

	/// <summary>
	/// Each slot is created only on its first registration, so an entry stays null until
	/// RegisterSyncRoutine runs for that index.
	/// </summary>
	protected static Dictionary<string, SyncRoutine>[] syncRoutineDicArr = new Dictionary<string, SyncRoutine>[MAX_SYNC_LENGTH];

	public delegate void SyncRoutine(IDirtyObject d, Dbase db, Dbase dirtyFields);

	protected Dbase dirtyFields;

	protected IDirtyObject()
	{
	}

	public static void RegisterSyncRoutine(int syncIndex, string id, SyncRoutine syncRoutine)
	{
		// Only indexes 0 to 2 are accepted; anything else, including -1, throws.
		if (syncIndex < 0 || syncIndex >= MAX_SYNC_LENGTH) {
			throw new Exception(string.Format("not support more syncType {0}", syncIndex));
		}

		var dic = syncRoutineDicArr[syncIndex];
		if (dic == null) {
			dic = new Dictionary<string, SyncRoutine>();
			syncRoutineDicArr[syncIndex] = dic;
		}

        // A duplicate id is only logged, and the newer routine replaces the older one.
        if (dic.ContainsKey(id))
        {
            LogManager.Instance.Info("Duplicated {0} registerSyncRoutine", id);
        }

        dic[id] = syncRoutine;
    }

    public static void UnregisterSyncRoutine(int syncIndex, string id)
    {
        if (syncIndex < 0 || syncIndex >= MAX_SYNC_LENGTH)
        {
            throw new Exception(string.Format("not support more syncType {0}", syncIndex));
        }

        // A slot that was never registered is null and is skipped, and removing an unknown id does
        // nothing.
        var dic = syncRoutineDicArr[syncIndex];
        if (dic != null)
        {
            dic.Remove(id);
        }
    }

    public static void ClearSynRoutine(int syncIndex)
    {
        if (syncIndex < 0 || syncIndex >= MAX_SYNC_LENGTH)
        {
            throw new Exception(string.Format("not support more syncType {0}", syncIndex));
        }

        var dic = syncRoutineDicArr[syncIndex];
        if (dic != null)
        {
            dic.Clear();
        }
    }

    public abstract void SetToDirty();

    public abstract void Sync(int syncIndex);
}
