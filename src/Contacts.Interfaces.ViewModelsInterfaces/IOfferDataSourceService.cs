namespace Contacts.Interfaces.ViewModelsInterfaces
{
    /// <summary>
    /// The data of an offer document that its print view model prints.
    /// </summary>
    public interface IOfferDataSourceService
    {
    }
}
