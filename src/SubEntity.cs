/*
 * A Dbase stored under the key Index inside an owning DataObject. Every write made through the
 * overridden setters is pushed up to the owner so the owner registers the change.
 */
using Swift.Lib;

public abstract class SubEntity : Dbase
{
	public SubEntity(string index = null, DataObject entity = null)
	{
		Index = index;

		Owner = entity;
	}

	public string Index {
		get;
		protected set;
	}

	public DataObject Owner
	{
		get;
        set;
	}

	public T GetOwner<T>()
	{
		// Returns default(T), which is null for reference types, when there is no owner or the
		// owner is not a T. The cast through object lets the generic cast compile.
		if (Owner is T) {
			return (T)(System.Object)Owner;
		} else {
			return default(T);
		}
	}

	public override void Set(string key, object value)
    {
        base.Set(key, value);

        SetToDirty();
    }

	public override void SetNum(string key, Float value)
    {
        base.SetNum(key, value);

        SetToDirty();
    }

	public override void SetString(string key, string value)
    {
        base.SetString(key, value);

        SetToDirty();
    }

	public override void SetInt(string key, int value)
    {
        base.SetInt(key, value);

        SetToDirty();
    }

	private void SetToDirty()
	{
		if (Owner == null) {
			return;
		}

		// An Entity owner is marked dirty directly. Any other owner gets its own value at Index
		// written back to itself, so its Set records the change.
		if (Owner is Entity) {
			Owner.SetToDirty();
		} else {
			Owner.Set<object>(Index, Owner.Get<object>(Index));
		}
	}
}
