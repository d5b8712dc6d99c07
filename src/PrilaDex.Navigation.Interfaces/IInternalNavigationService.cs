namespace PrilaDex.Navigation.Interfaces
{
    /// <summary>
    /// The navigation tree of the program, to which modules add their items.
    /// </summary>
    public interface IInternalNavigationService
    {
        void RegisterNavigationItem(InternalNavigationItem item);
    }
}
