/*
 * A sort order: the feature to sort by and the direction.
 */
namespace PrilaDex
{
    public interface IListedDetailedSorter
    {
        IListedDetailedElementFeature ParentFeature { get; }
        bool Descending { get; }
    }
}
