// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>
    /// Owners of accounting schemes; the value of an owner name is the DocumentTypeId of its schemes.
    /// </summary>
    public class AccountingSchemeOwner
    {
        public enum AccountingSchemeOwnerName
        {
            Sprzedaż,
            Zakup,
            Magazyn
        }
    }
}
