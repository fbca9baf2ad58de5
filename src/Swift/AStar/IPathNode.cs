/*
 * Lets a node report walkability for a caller-supplied context.
 */
namespace Swift.AStar
{
    public interface IPathNode<TUserContext>
    {
        bool IsWalkable(TUserContext inContext);
    }
}
