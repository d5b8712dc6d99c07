namespace PrilaDex.App.Interfaces.DynamicDataAccess
{
    /// <summary>
    /// Gives the descriptions of the dynamic grids by name ("OffersList" ...).
    /// </summary>
    public interface IColumnDescriptionNavigator
    {
        GridDescriptionDTO GetDescription(string gridName);
    }
}
