// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>
    /// A document's VAT register method (its RegisterMethod field): 1 by the document type's date,
    /// 2 cash basis, where an unsettled document has no register date yet (or the operation date
    /// plus 180 days in a register of type 181), as the 017 dictionary "RegisterMethods" names them.
    /// </summary>
    public enum BookRegisterMethodEnum : short
    {
        AccrualBasis = 1,
        CashBasis = 2
    }

}
