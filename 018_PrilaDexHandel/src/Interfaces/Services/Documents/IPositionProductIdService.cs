using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// <para>
    /// Interfejs serwisu wykonującego operację na pozycji dokumentu wywoływaną, jeżeli
    /// zmieniony zostaje kod towaru w pozycji.
    /// </para>
    /// </summary>
    public interface IPositionProductIdService
    {
        /// <summary>
        /// <para>
        /// Wykonuje operację <b>wewnątrz transakcji</b> zdefiniowaną dla pozycji dokumentu wywoływaną, jeżeli
        /// zmieniony zostaje kod towaru między Sage'em a systemem obcym.
        /// </para>
        /// </summary>
        /// <param name="operationArgs">Argumenty operacji</param>
        /// <param name="eventParams">Parametry zdarzenia</param>
        /// <param name="doc">Dokument manięty o zmianie</param>
        /// <param name="position">Zmieniona pozycja dokumentu</param>
        /// <returns>Informację o wyniku wykonania operacji</returns>
        OperationResult ExecuteProductIdValueChanged(ExecuteOperationArgs operationArgs,
            ExecuteEventOperationParams eventParams, BaseDocument doc, BasePosition position);
    }
}
