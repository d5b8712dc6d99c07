/*
 * Payment method codes for KSeF, with Polish display labels. Cash to Mobile take 1 to 7, and Other
 * takes 0, so default(KSeFPaymentMethod) is Other.
 */
using System.ComponentModel;

namespace PrilaDex.Handel.Interfaces.Enums
{
    public enum KSeFPaymentMethod
    {
        [Description("Gotówka")]
        Cash = 1,
        [Description("Karta")]
        Card = 2,
        [Description("Bon")]
        Voucher = 3,
        [Description("Czek")]
        Check = 4,
        [Description("Kredyt")]
        Credit = 5,
        [Description("Przelew")]
        Transfer = 6,
        [Description("Mobilna")]
        Mobile = 7,
        [Description("Płatność inna")]
        Other = 0
    }
}
