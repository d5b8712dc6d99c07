using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Interfaces.Repositories
{
    /// <summary>
    /// Repozytorium rodzajów dokumentów ofertowych
    /// </summary>
    public interface IOfferDocumentKindsRepository : ICardIndexKindRepository<OfferDocumentKind>
    {
        /// <summary>
        /// Dodanie nowego dokumentu ofertowego
        /// </summary>
        /// <param name="offerDocumentKind">Dokument ofertowy do dodania</param>
        void Add(OfferDocumentKind offerDocumentKind);

        /// <summary>
        /// Aktualizacja istniejącego dokumentu ofertowego
        /// </summary>
        /// <param name="offerDocumentKind">Dokument ofertowy do zaktualizowania</param>
        void Update(OfferDocumentKind offerDocumentKind);

        /// <summary>
        /// Pobiera dokument ofertowy na podstawie nazwy
        /// </summary>
        /// <param name="name">Nazwa dokumentu ofertowego</param>
        /// <returns>Rodzaj dokumentu lub null na nie znaleziono</returns>
        OfferDocumentKind GetByName(string name);
    }
}
