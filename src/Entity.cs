/*
 * One keyed item of a Container (a hero, skill, stuff, shop slot or notice): a DataObject of the
 * container's domain whose Index is its key in the container.
 */
using Swift.Lib;

public class Entity : DataObject
{
    public Entity(Container container, string index, Dbase db, bool isDirty)
        : base(container.Domain, index, db, isDirty)
    {
    }
}
