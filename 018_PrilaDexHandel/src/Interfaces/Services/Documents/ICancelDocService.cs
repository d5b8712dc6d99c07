namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using PrilaDex.Common.Metadata.API.DTO;
    using PrilaDex.Handel.Interfaces.Metadata.DTO;

    /// <summary>
    /// Marking a document as cancelled, an administrative step.
    /// </summary>
    public interface ICancelDocService
    {
        /// <summary>
        /// Metoda sprawdza czy można procedować z procesem administracyjnym zaznaczenia jako anulowany
        /// </summary>
        /// <param name="doc">Dokument</param>
        /// <param name="isInEditMode">Czy jest w trybie edycji</param>
        bool CanCancel(BaseDocument doc, bool isInEditMode);

        /// <summary>
        /// Metoda sprawdza czy można procedować z procesem administracyjnym zaznaczenia jako anulowany
        /// </summary>
        /// <param name="isInEditMode">Czy jest w trybie edycji</param>
        /// <param name="isIssued">Czy zatwierdzony</param>
        /// <param name="isCanceled">Czy anulowany</param>
        /// <param name="fkExported">Czy wysłany do Finansów i Księgowości</param>
        /// <param name="baseType">BaseType dokument (time sheet, purchase, sale, etc.)</param>
        bool CanCancel(bool isInEditMode, bool isIssued, bool isCanceled, bool fkExported, short baseType, bool hmImported);

        /// <summary>
        /// Metoda wykonuje proces administracyjny zaznaczenia jako anulowany
        /// </summary>
        /// <param name="args">Execute operation args</param>
        OperationResult CancelDoc(ExecuteOperationArgs args);
    }
}
