// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its caller (001 EArchiveInvoiceV2Service, the bank accounts of an FA(2) invoice).
namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>
    /// The bank account setting's selector (KsefAdditionalSettingsEnum.BankAccount) as the FA(2) invoice reads it:
    /// the account from the document's own fields (the fields the settings screen keeps in SettingUserValue and
    /// SettingUserValue2), or the accounts of the document's payment registry.
    /// </summary>
    public enum KsefAdditionalSettingsSelectorEnum
    {
        FromPaymentsForCustomField = (int)KsefAdditionalSettingsBankAccountsEnum.InvoiceOwnFields,
        FromCashRegisters = (int)KsefAdditionalSettingsBankAccountsEnum.BrakPobierania
    }
}
