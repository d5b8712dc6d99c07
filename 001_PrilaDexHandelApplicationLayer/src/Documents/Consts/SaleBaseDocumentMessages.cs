/*
 * Holds Polish validation messages for sale documents about dates and payments: a register type
 * after the cash limit is exceeded, a required payment deadline, a sale date later than the issue
 * date, a deadline differing for an incidental contractor, and an issue date later than the
 * deadline.
 */
using System.Diagnostics.CodeAnalysis;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Consts
{
    [ExcludeFromCodeCoverage]
    public static class SaleBaseDocumentMessages
    {
        public const string InvalidRegistryTypeWhenCashLimitExceeded = "Przekroczono limit gotówkowy, wybrano niewłaściwy typ rejestru pieniężnego.";
        public const string PaymentDeadlineIsRequired = "Termin płatności jest wymagany.";
        public const string OperationDateIsLaterThenIssueDate= "Data sprzedaży dokumentu jest późniejsza od daty wystawienia dokumentu.";
        public const string PaymentDeadlineIsDifferentIssueDateForIncidentalContractor = "Termin płatności jest różny od daty dokumentu dla kontrahenta incydentalnego.";
        public const string IssueDatetIsLaterThanPaymentDeadline = "Data wystawienia dokumentu jest późniejsza od terminu płatności.";
    }
}
