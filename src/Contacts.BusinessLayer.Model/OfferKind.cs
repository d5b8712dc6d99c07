using PrilaDex.Common.Interfaces;

namespace Contacts.BusinessLayer.Model
{
    /// <summary>
    /// A kind of offer documents, as the offers list's kinds side bar shows it (a row of the trade
    /// program's offer document kinds).
    /// </summary>
    public class OfferKind : ICartIndexKind
    {
        public int Id { get; set; }

        public short DocumentBaseType { get; set; }

        public string DocumentType { get; set; }

        public string CardName { get; set; }
    }
}
