/*
 * Type-level action that carries a settable filter set.
 */
namespace PrilaDex
{
    public interface IListedDetailedFilteredElementTypeAction : IListedDetailedElementTypeAction, IListedDetailedElementAction
    {
        IListedDetailedElementFeatureFilterSet FilterSet { get; set; }
    }
}
