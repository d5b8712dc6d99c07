namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using PrilaDex.Common.Metadata.API.DTO;
    using PrilaDex.Handel.Interfaces.Metadata.DTO;

    /// <summary>
    /// Adds buffer data to a document.
    /// </summary>
    public interface IBufferDataServiceWithGui
    {
        /// <summary>
        /// Opcja dla dokumentu GO "Pobierz dane z bufora" oraz dla dokumentu GO "Dodaj dane z bufora" w przypadku FK oraz KPiR-u
        /// </summary>
        /// <param name="doc">dokument</param>
        /// <param name="args">Operation args</param>
        /// <returns>Operation result</returns>
        OperationResult<bool> IncludeBufferData(BaseDocument doc, ExecuteOperationArgs args);

        /// <summary>
        /// Should be checked before IncludeBufferData is called.
        /// </summary>
        bool CanIncludeBufferData(BaseDocument doc);
    }
}
