/*
 * Pairs a connected element with the handler that builds its detail control.
 */
namespace PrilaDex
{
    public interface INavigationDetails<T>
    {
        GetDetailedControlHandler GetDetailsControl { get; }
        T ConnectedElement { get; }
    }
}
