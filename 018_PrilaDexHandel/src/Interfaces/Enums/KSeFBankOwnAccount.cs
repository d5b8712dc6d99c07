/*
 * Purpose of the seller's own bank account for KSeF, with Polish display labels. None is 0 with an
 * empty label, and the purposes take 1 to 3.
 */
using System.ComponentModel;

namespace PrilaDex.Handel.Interfaces.Enums
{
    public enum KSeFBankOwnAccount
    {
        [Description("")]
        None = 0,
        [Description("Rachunek do rozliczeń wierzytelności")]
        Receivables = 1,
        [Description("Rachunek do obsługi faktur")]
        Invoices = 2,
        [Description("Rachunek do gospodarki własnej")]
        SelfManagement = 3
    }
}
