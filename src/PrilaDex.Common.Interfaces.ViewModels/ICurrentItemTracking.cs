namespace PrilaDex.Common.Interfaces.ViewModels
{
    /// <summary>
    /// A details view part that knows the id of the item it shows; null while it shows none.
    /// </summary>
    public interface ICurrentItemTracking
    {
        int? GetCurrentItemId();
    }
}
