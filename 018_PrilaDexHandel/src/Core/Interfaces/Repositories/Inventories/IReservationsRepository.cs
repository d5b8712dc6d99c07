/*
 * Declares storage for reservation records: loading one by id, loading lists by contractor or by
 * document position identity, saving, and deleting.
 */
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using PrilaDex.Handel.BusinessLayer.Entities.Reservations;
using System.Collections.Generic;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Inventories
{
    /// <summary>
    /// Operacje na bazie dotyczące ewidencji rezerwacji
    /// </summary>
    public interface IReservationsRepository
    {
        Reservation GetById(int id);
        List<Reservation> GetByContractorId(int contractorId);
        List<Reservation> GetByDocumentOrPosition(DocumentPositionIdentity documentPositionIdentity);
        void Save(Reservation reservation);
        /// <summary>
        /// The reservation's positions are passed alongside its id, so callers must hand over the
        /// position list they hold.
        /// </summary>
        void Delete(int reservationId, List<ReservationPosition> positions);
    }
}
