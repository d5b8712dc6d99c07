using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Subjects.Interfaces.Contractors.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// Sets the default payment fields on a document; per the remarks it does nothing for a
    /// document that is not new.
    /// </summary>
    public interface IPaymentService
    {
        /// <summary>
        /// Ustawia domyślne parametry płatności dla nowego dokumentu.
        /// <para>Ustawiane wartości: <see cref="TradeBaseDocument.PaymentFormId"/>, <see cref="TradeBaseDocument.PaymentDays"/>, <see cref="TradeBaseDocument.PaymentDeferredDays"/></para>
        /// <para>Domyślny środek płatności i wzór dokumentu do wydruku.</para>
        /// <remarks>Jeżeli <paramref name="doc"/> nie jest nowym dokumentem, to serwis nie będzie działał.</remarks>
        /// </summary>
        /// <param name="doc">Dokument, dla którego ma zostać ustawiony parametr płatności.</param>
        /// <param name="contractor">Kontrahent dokumentu.</param>
        void SetPayment(TradeBaseDocument doc, Contractor contractor);
    }
}
