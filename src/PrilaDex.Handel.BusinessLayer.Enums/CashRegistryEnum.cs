// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its caller (001 EArchiveInvoiceV2Service, the payment of an FA(2) invoice).
namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>A cash registry's stored RegistryType, read as CashRegistryTypeEnum reads it (0 a cash register).</summary>
    public enum CashRegistryEnum
    {
        CashRegister = PrilaDex.Handel.ApplicationLayer.CashRegistryTypeEnum.Cash
    }
}
