/*
 * Manages offer document statuses, their kinds, and the default statuses mapped to each status
 * type. Every method opens its own short-lived context, and all query results are materialized
 * into lists before that context is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Helpers;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Interfaces.Repositories.Offers;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class OfferStatusRepository : IOfferStatusRepository
    {
        private readonly ITradeDbContextFactory _tradeDbContextFactory;

        public OfferStatusRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            _tradeDbContextFactory = tradeDbContextFactory;
        }


        public IEnumerable<OfferDocumentStatus> GetAll()
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                return context.OfferStatuses.ToList();
            }
        }

        public void AddOfferStatus(OfferDocumentStatus offerDocumentStatus)
        {
            using (var context = _tradeDbContextFactory.Create())
            {

                context.OfferStatuses.Add(offerDocumentStatus);
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Edycja statusu
        /// </summary>
        /// <param name="offerDocumentStatus">Konenkst statusu</param>
        /// <exception cref="InvalidOperationException">Rzutuje jeżeli nie znajdzie wskazanego statusu</exception>
        public void Update(OfferDocumentStatus offerDocumentStatus)
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                // SingleOrDefault throws if more than one row shares the Id.
                var existing = context.OfferStatuses.SingleOrDefault(x => x.Id == offerDocumentStatus.Id);

                if (existing == null)
                {
                    throw new InvalidOperationException("Brak wskazanego elementu!");
                }
       
                // Only Name, IsActive and StatusKindId are copied onto the stored row, so any
                // other fields keep their stored values.
                existing.Name = offerDocumentStatus.Name;
                existing.IsActive = offerDocumentStatus.IsActive;
                existing.StatusKindId = offerDocumentStatus.StatusKindId;

                context.SaveChanges();
            }
        }

        /// <summary>
        /// Usuwanie wskazanego statusu
        /// </summary>
        /// <param name="offerDocumentStatus">Konenkst statusu</param>
        public void Delete(OfferDocumentStatus offerDocumentStatus)
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                // A stub carrying only the Id is attached and removed, so the row is deleted by
                // key without being loaded and the caller's object is left untracked. If no row
                // has that Id, SaveChanges fails because no row is affected.
                var item = new OfferDocumentStatus
                {
                    Id = offerDocumentStatus.Id
                };

                context.OfferStatuses.Attach(item);
                context.OfferStatuses.Remove(item);
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Pobierz status po identyfikatorze
        /// </summary>
        /// <param name="id">Identyfikator statusu do pobrania</param>
        public OfferDocumentStatus GetOfferStatusById(int id)
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                var entity = context.Set<OfferDocumentStatus>().FirstOrDefault(x => x.Id == id);

                // A missing status yields a new, unsaved instance with default values instead of
                // null.
                return entity ?? new OfferDocumentStatus();

            }
        }

        /// <summary>
        /// Sprawdza czy status jest używany przez ofertę
        /// </summary>
        /// <param name="id">Wartość do walidacji</param>
        /// <returns>TRUE oznacza że status jest używany</returns>
        public bool IsOfferStatusUsedByOffer(int id)
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                // Returns true when at least one offer document references this status id.
                return context.OfferDocuments.Any(o => o.OfferStatusId == id);
            }
        }

        /// <summary>
        /// Pobranie wszystkich rodzajów statusów
        /// </summary>
        /// <returns>Kolekcja</returns>
        public IEnumerable<OfferDocumentStatusKind> GetAllKind()
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                return context.OfferStatusKinds.ToList();
            }
        }

        public OfferDocumentStatusMapping GetOfferDocumentStatusMapping(int id)
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                // The lookup key is OfferStatusTypeId, not the mapping's own key. A missing
                // mapping yields a new instance with default values.
                var entity = context.Set<OfferDocumentStatusMapping>().FirstOrDefault(x => x.OfferStatusTypeId == id);

                return entity ?? new OfferDocumentStatusMapping();
            }
        }
        /// <summary>
        /// Acts as an upsert keyed by OfferStatusTypeId. An existing mapping has its three default
        /// statuses overwritten, and otherwise the passed object is added as a new row.
        /// </summary>
        public void SetOfferDocumentStatusMapping(OfferDocumentStatusMapping offerDocumentStatusMapping)
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                if (context.OfferDocumentStatusMappings.Any(o => o.OfferStatusTypeId == offerDocumentStatusMapping.OfferStatusTypeId))
                {
                    var current = context.Set<OfferDocumentStatusMapping>().FirstOrDefault(e => e.OfferStatusTypeId == offerDocumentStatusMapping.OfferStatusTypeId);

                    if (current != null)
                    {
                        current.DefaultBufferStatus = offerDocumentStatusMapping.DefaultBufferStatus;
                        current.DefaultIssuedStatus = offerDocumentStatusMapping.DefaultIssuedStatus;
                        current.DefaultFinishedStatus = offerDocumentStatusMapping.DefaultFinishedStatus;
                    }

                }
                else
                {
                    context.OfferDocumentStatusMappings.Add(offerDocumentStatusMapping);
                }

                // One SaveChanges call persists whichever branch ran.
                context.SaveChanges();
            }
        }
    }
}
