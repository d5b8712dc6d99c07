/*
 * Returns the element read again for the given element type.
 */
namespace PrilaDex
{
    public interface IListedDetailedRefreshable
    {
        IListedDetailedElement RefreshElement(IListedDetailedElementType documentType);
    }
}
