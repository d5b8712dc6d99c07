using PrilaDex.Handel.BusinessLayer.Entities;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Repositories.Offers
{
    /// <summary>
    /// Repozytorium służące do operacji na statusach dokumentów ofertowych.
    /// </summary>
    public interface IOfferStatusRepository
    {
        /// <summary>
        /// Zwraca kolekcję wszystkich statusów
        /// </summary>
        /// <returns></returns>
        IEnumerable<OfferDocumentStatus> GetAll();

        /// <summary>
        /// Dodaje status
        /// </summary>
        /// <param name="offerDocumentStatus"></param>
        void AddOfferStatus(OfferDocumentStatus offerDocumentStatus);

        /// <summary>
        /// Aktualizuje status
        /// </summary>
        /// <param name="offerDocumentStatus"></param>
        void Update(OfferDocumentStatus offerDocumentStatus);

        /// <summary>
        /// Usuwa status
        /// </summary>
        /// <param name="item"></param>
        void Delete(OfferDocumentStatus item);

        /// <summary>
        /// Sprawdzenie czy wskazany status, jest wykorzystywany w dokumentach.
        /// </summary>
        /// <param name="id">Id statusu dokumentów</param>
        bool IsOfferStatusUsedByOffer(int id);

        /// <summary>
        /// Pobranie wskazanego statusu dokumentów ofertowych.
        /// </summary>
        /// <param name="id">IdStatusuDokumentówOfertowych</param>
        OfferDocumentStatus GetOfferStatusById(int id);

        /// <summary>
        /// Ze względu na to, że status jest obsługiwany przez parametry pracy, a parametry pracy 
        /// obsługują wyłącznie obiekty klasy <see cref="BusinessEntity"/>.
        /// Dlatego konieczne jest ujednolicenie dostępu i zawarcie w tej metodzie 
        /// wszystkich definicji (statusów) bez wyjątku
        /// Działanie metody polega na wyszukaniu wszystkich elementów słownika, 
        /// a z tej listy zwróceniu do poziomu wyżej jedynie wskazany rodzaj.
        /// </summary>
        /// <returns>Wszystkich rodzaje statusów, które są dostępne w oknie parametrów pracy</returns>
        IEnumerable<OfferDocumentStatusKind> GetAllKind();

        /// <summary>
        /// Gets the mapping of the offer status with the given id.
        /// </summary>
        OfferDocumentStatusMapping GetOfferDocumentStatusMapping(int id);
        /// <summary>
        /// Saves the mapping passed in, which holds its own id.
        /// </summary>
        void SetOfferDocumentStatusMapping(OfferDocumentStatusMapping offerDocumentStatusMapping);
    }
}
