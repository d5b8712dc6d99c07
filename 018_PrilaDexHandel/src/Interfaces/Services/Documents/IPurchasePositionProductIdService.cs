using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// <para>
    /// Interfejs serwisu wykonującego operację na pozycji dokumentu zakupu wywoływaną, jeżeli
    /// zmieniony zostaje kod towaru w pozycji.
    /// </para>
    /// </summary>
    public interface IPurchasePositionProductIdService : IPositionProductIdService
    {
        /// <summary>
        /// <para>Wykonuje operację <b>wewnątrz transakcji</b> zdefiniowaną jeżeli
        /// zmieniony zostaje kod towaru między Sage a systemem obcym.
        /// </para>
        /// </summary>
        /// <param name="operationArgs">Argumenty operacji</param>
        /// <param name="doc">Dokument, do którego należy pozycja manięta o zmianie</param>
        /// <param name="position">Zmieniona pozycja dokumentu</param>
        void ExecuteForeignCodeValueChanged(ExecuteOperationArgs operationArgs, PurchaseDocument doc,
            PurchasePosition position);
    }
}
