/*
 * Queries reservations and their delivery reservations from the metadata context. A reservation
 * row is found by its position id together with PositionBaseId. GetPositionReservations works out
 * the PositionBaseId value from a ReservableDocumentType through the private mapping method, while
 * GetReservation uses a fixed value. Each method creates and disposes its own context.
 */
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Reservations;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using System;
using System.Linq;
using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.Enums;

namespace PrilaDex.Handel.Dal.Metadata.Repositories.Reservations
{
    /// <summary>
    /// Reservation repository
    /// </summary>
    public class ReservationRepository : IReservationRepository
    {
        private readonly IMetadataTradeDbContextFactory metadataTradeDbContextFactory;

        /// <summary>
        /// ReservationRepository
        /// </summary>
        /// <param name="metadataTradeDbContextFactory"></param>
        public ReservationRepository(IMetadataTradeDbContextFactory metadataTradeDbContextFactory)
        {
            this.metadataTradeDbContextFactory = metadataTradeDbContextFactory;
        }

        /// <summary>
        /// Get reservation by position id
        /// </summary>
        public Reservation GetReservation(int positionId)
        {
            using (var context = metadataTradeDbContextFactory.Create())
            {
                // Considers only rows whose PositionBaseId is 18. There is no ordering, so if
                // several rows match, the first one the database returns wins. Null comes back
                // when nothing matches.
                return context.Reservations.Where(x => x.PositionId == positionId && x.PositionBaseId == 18).FirstOrDefault();
            }
        }

        /// <summary>
        /// GetPositionReservations
        /// </summary>
        public IList<Reservation> GetPositionReservations(int positionId, ReservableDocumentType documentType)
        {
            using (var context = metadataTradeDbContextFactory.Create())
            {
                // Computed before the query, so the expression tree captures a plain int; Entity
                // Framework could not translate a call to the private method inside the lambda
                // into SQL. An unmapped document type throws here, inside the using, so the
                // context is still disposed.
                var tableId = (int)GetTableFromReservableDocumentType(documentType);
                return context.Reservations.Where(x => x.PositionId == positionId && x.PositionBaseId == tableId).ToList();
            }
        }

        /// <summary>
        /// GetDeliveryReservations
        /// </summary>
        public IList<DeliveryReservation> GetDeliveryReservations(int reservationId)
        {
            using (var context = metadataTradeDbContextFactory.Create())
            {
                // Returns the delivery reservations linked to one reservation id, or an empty list
                // when there are none.
                return context.DeliveryReservations.Where(x => x.ReservationId == reservationId).ToList();
            }
        }

        private Tables GetTableFromReservableDocumentType(ReservableDocumentType reservableDocumentType)
        {
            // For example, both Sale and TradeDocumentPosition map to Tables.DP, so
            // GetPositionReservations returns the same rows for either. Any other value, including
            // an integer cast to the enum that matches no member, throws
            // ArgumentOutOfRangeException.
            switch (reservableDocumentType)
            {
                case ReservableDocumentType.ForeignOrder:
                    return Tables.ZO;
                case ReservableDocumentType.Availability:
                    return Tables.AvailabilityDocuments;
                case ReservableDocumentType.TransferOrder:
                    return Tables.TransferOrderDocuments;
                case ReservableDocumentType.TradeDocumentPosition:
                case ReservableDocumentType.Sale:
                    return Tables.DP;
                case ReservableDocumentType.InventoryRelease:
                    return Tables.MZ;
                default:
                    throw new ArgumentOutOfRangeException("reservableDocumentType");
            }
        }
    }
}
