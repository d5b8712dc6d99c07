/*
 * Payment state for KSeF, with Polish display labels. The values are 0, 1, 2 and 4, so 3 has no
 * name.
 */
using System.ComponentModel;

namespace PrilaDex.Handel.Interfaces.Enums
{
    public enum KSeFPaymentInfo
    {
        [Description("Brak zapłaty")]
        Unpaid = 0,
        [Description("Zapłata częściowa")]
        PartialPayment = 1,
        [Description("Zapłacono")]
        Paid = 2,
        [Description("Zapłacono całość w ratach")]
        InstallmentsPaid = 4
    }
}
