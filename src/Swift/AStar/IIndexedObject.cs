/*
 * Declares an integer Index that implementers both read and assign.
 */
namespace Swift.AStar
{
    public interface IIndexedObject
    {
        int Index
        {
            get;
            set;
        }
    }
}
