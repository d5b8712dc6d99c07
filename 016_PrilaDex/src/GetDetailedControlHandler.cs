/*
 * Callback that supplies a detail control on demand, as INavigationDetails.GetDetailsControl does.
 */
namespace PrilaDex
{
    public delegate IListedDetailedControl GetDetailedControlHandler();
}
