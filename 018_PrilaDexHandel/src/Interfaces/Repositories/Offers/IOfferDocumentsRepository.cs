using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Interfaces.DTO.DbLocks;
using PrilaDex.Handel.Interfaces.Enums.DbLocks;
using System;
using System.Collections.Generic;
using PrilaDex.Common.Application;

namespace PrilaDex.Handel.Interfaces.Repositories.Offers
{
    /// <summary>
    /// Repozytorium służące do operacji na dokumentach ofertowych
    /// </summary>
    public interface IOfferDocumentsRepository
    {
        /// <summary>
        /// Usuwa konkretny dokument ofertowy wg identyfikatora z bufora lub rejestru
        /// </summary>
        /// <param name="id"></param>
        /// <param name="ignoreLock"></param>
        /// <returns></returns>
        bool DeleteById(int id, bool ignoreLock = false);

        /// <summary>
        /// Sprawdza czy wybrany kontrahent ma ofertę handlową
        /// </summary>
        /// <param name="contactIds"></param>
        /// <returns></returns>
        IEnumerable<int> GetContactIdsWithOffers(IEnumerable<int> contactIds);

        /// <summary>
        /// Marks the offer as issued by the given user; when setNumberInSeries is false the offer
        /// gets no number in its numbering series.
        /// </summary>
        void SetOfferDocumentIssued(int id, int userId, bool setNumberInSeries);

        /// <summary>
        /// Zwraca pojedynczy dokument ofertowy na podstawie numeru ID.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        OfferDocument GetById(int id);

        /// <summary>
        /// Lock mode defaults to exclusive. Every lock taken here should go back through
        /// ReleaseOfferDocumentLocks with the same working context.
        /// </summary>
        IAppLock GetOfferDocumentLock(WorkingContext workingContext, int documentId, LockModes lockMode = LockModes.Exclusive);

        /// <summary>
        /// Releases locks taken through GetOfferDocumentLock in the same working context.
        /// </summary>
        void ReleaseOfferDocumentLocks(WorkingContext workingContext, IEnumerable<IAppLock> appLocks);
        /// <summary>
        /// Checks whether a document in the given numbering series has an issue date later than
        /// issueDate.
        /// </summary>
        bool ExistsDocumentWithLaterIssueDate(DateTime issueDate, string documentNumerationShortcut);
        /// <summary>
        /// A null date leaves the reference date to the implementation.
        /// </summary>
        bool OfferDocumentUsePeriodicPrice(int offerId, DateTime? date);
    }
}
