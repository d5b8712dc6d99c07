using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// Fills a new trade document with defaults for its type; kind, catalog and department are
    /// optional and may be null.
    /// </summary>
    public interface INewDocumentDefaultDataService
    {
        /// <summary>
        ///  Ustawia wartości domyślne odpowiednie dla typu dokumentu <see cref="TradeBaseDocument"/>.
        /// </summary>
        /// <param name="doc">Otwierany dokument</param>
        /// <param name="docTypeId">id typu dokumentu</param>
        /// <param name="kindId">id rodzaju dokumentu</param>
        /// <param name="catalogId">id katalogu dokumentu</param>
        /// <param name="departmentId">id wydziału dokumentu</param>
        /// <typeparam name="T">Typ oczekiwanego dokumentu</typeparam>
        void Fill<T>(T doc, int docTypeId, int? kindId, int? catalogId, int? departmentId)
            where T : TradeBaseDocument;

    }
}
