using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.DTO.Sale;
using System.Collections.Generic;

namespace PrilaDex.Handel.Core.Interfaces.Services.Sale
{
    public interface ISaleDocumentsService
    {
        /// <summary>
        /// Metoda zapisuje dokument sprzedaży (w tranzakcji).
        /// </summary>
        /// <param name="saleDocumentDTO">Zamówienie do zapisania.</param>
        /// <returns>Czy operacja zakończyła się powodzeniem.</returns>
        bool Save(ISaleDocumentDTO saleDocumentDTO);

        /// <summary>
        /// Zapisuje XML dokumentu do bazy.
        /// </summary>
        /// <param name="xml">XML zapisywanego dokumentu</param>
        /// <param name="id">Identyfikator zapisywanego dokumentu</param>
        /// <param name="documentBaseTypeEnum">Podstawowy typ dokumentu</param>
        /// <param name="saleDocumentDTO">DTO dokumentu</param>
        /// <param name="documentType">Typ dokumentu</param>
        /// <returns>Czy dokument został zapisany.</returns>
        bool SaveXMLToSQL(string xml, int? id, DocumentBaseTypeEnum documentBaseTypeEnum, ISaleDocumentDTO saleDocumentDTO, DocumentTypeEnum documentType);

        /// <summary>
        /// Takes XML and returns an untyped object array, so callers depend on the element order.
        /// </summary>
        object[] SaveJsonForRI(string xml, DocumentBaseTypeEnum documentBaseTypeEnum);

       /// <summary>
        /// Metoda zatwierdza dokument sprzedaży (w tranzakcji).
        /// </summary>
        /// <param name="saleDocumentDTO">Zamówienie do zatwierdzenia.</param>
        /// <returns>Czy operacja zakończyła się powodzeniem.</returns>
        bool Issue(ISaleDocumentDTO saleDocumentDTO);

        /// <summary>
        /// Metoda do wczytywania dokumentu sprzedaży do DTO.
        /// </summary>
        /// <param name="saleDocumentId">Id dokumentu sprzedaży</param>
        /// <returns>Wczytane zamówienie</returns>
        ISaleDocumentDTO Load(int saleDocumentId);

        /// <summary>
        /// Metoda do wczytywania koszyka do rpzeliczenia po rezerwacjach
        /// </summary>
        /// <param name="guid">GUID</param>
        /// <returns>Lista rezerwacji po GUID</returns>
        IList<ISalePositionSettlementDTO> LoadCartPositionReservations(System.Guid guid);

        /// <summary>
        /// Metoda uruchamiana asynchronicznie od weryfikacji kiedy rezerwacja wilościowa już nie istnieje. Usuwa rezerwacje (record+pur) z bazy. Jeżeli rozpoznamy, że okazała się rezerwacją trwałą, tylko rekord jest usuwany.
        /// </summary>
        /// <param name="documentGuid">GUID</param>
        void DeleteTemporaryProductReservationsForDocumentAsync(System.Guid documentGuid);
    }
}
