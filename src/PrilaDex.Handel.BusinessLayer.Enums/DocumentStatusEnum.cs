// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its caller (the waybill repository compares the stored status text with None's name:
// a waybill with no status is not approved yet and may be deleted).

namespace PrilaDex.Handel.BusinessLayer.Enums
{
    public enum DocumentStatusEnum
    {
        None
    }
}
