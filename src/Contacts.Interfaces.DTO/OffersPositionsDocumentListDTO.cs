namespace Contacts.Interfaces.DTO
{
    /// <summary>
    /// Row of the offer lines list (view OffersPositionsDocumentsCardIndexView); the grid's columns
    /// come from the view's description, so only the key is declared here.
    /// </summary>
    public class OffersPositionsDocumentListDTO
    {
        public int Id { get; set; }
    }
}
