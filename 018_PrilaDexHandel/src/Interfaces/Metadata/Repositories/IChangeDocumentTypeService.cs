namespace PrilaDex.Handel.Interfaces.Metadata.Repositories
{
    using PrilaDex.Common.Metadata.API.DTO;

    /// <summary>
    /// Serwis konwersji typu dokumentu
    /// </summary>
    public interface IChangeDocumentTypeService
    {
        /// <summary>
        /// Konwertuje dokument korygowany do typu NKZ
        /// </summary>
        /// <param name="saleDoc">Dokument sprzedaży</param>
        /// <param name="args">Argumenty operacji</param>
        /// <returns>Rezultat wykonania operacji</returns>
        OperationResult ChangeToNKZ(Metadata.DTO.SaleDocument saleDoc, ExecuteOperationArgs args);

        /// <summary>
        /// Konwertuje dokument korygowany do typu NKW
        /// </summary>
        /// <param name="saleDoc">Dokument sprzedaży</param>
        /// <param name="args">Argumenty operacji</param>
        /// <returns>Rezultat wykonania operacji</returns>
        OperationResult ChangeToNKW(Metadata.DTO.SaleDocument saleDoc, ExecuteOperationArgs args);

        /// <summary>
        /// Konwertuje dokument korygowany do typu NZW
        /// </summary>
        /// <param name="saleDoc">Dokument sprzedaży</param>
        /// <param name="args">Argumenty operacji</param>
        /// <returns>Rezultat wykonania operacji</returns>
        OperationResult ChangeToNZW(Metadata.DTO.SaleDocument saleDoc, ExecuteOperationArgs args);

        /// <summary>
        /// Konwertuje dokument korygowany do typu NZZ
        /// </summary>
        /// <param name="saleDoc">Dokument sprzedaży</param>
        /// <param name="args">Argumenty operacji</param>
        /// <returns>Rezultat wykonania operacji</returns>
        OperationResult ChangeToNZZ(Metadata.DTO.SaleDocument saleDoc, ExecuteOperationArgs args);
    }
}
