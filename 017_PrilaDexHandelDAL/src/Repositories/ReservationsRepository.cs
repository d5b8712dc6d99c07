/*
 * Reads reservations from the trade database, opening a new TradeDbContext for each call and
 * returning fully loaded lists; Save and Delete throw NotSupportedException.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using PrilaDex.Handel.BusinessLayer.Entities.Reservations;
using PrilaDex.Handel.Core.Interfaces.Repositories.Inventories;

namespace PrilaDex.Handel.Dal.Repositories
{
	public class ReservationsRepository : IReservationsRepository
	{
		public Reservation GetById(int id)
		{
			using (var context = new TradeDbContext())
			{
				var reservation = context.Reservations.FirstOrDefault(x => x.Id == id);
				return reservation;
			}
		}

		public List<Reservation> GetByContractorId(int contractorId)
		{
			using (var context = new TradeDbContext())
			{
				var reservations = context.Reservations.Where(x => x.ContractorId == contractorId).ToList();
				return reservations;
			}
		}

		public List<Reservation> GetByDocumentOrPosition(DocumentPositionIdentity documentPositionIdentity)
		{
			using (var context = new TradeDbContext())
			{
				// Because && binds tighter than ||, a reservation matches when both position ids
				// equal the given ones or when both document ids do. For example, a reservation on
				// another position of the same document still matches through the document ids.
				var reservations =
					context.Reservations.Where(x => x.OwnerPositionIdentity.PositionBaseId == documentPositionIdentity.PositionBaseId && x.OwnerPositionIdentity.PositionId == documentPositionIdentity.PositionId ||
													x.OwnerPositionIdentity.DocumentId == documentPositionIdentity.DocumentId && x.OwnerPositionIdentity.DocumentBaseId == documentPositionIdentity.DocumentBaseId).ToList();

				return reservations;
			}
		}

		public void Save(Reservation reservation)
		{
			throw new System.NotSupportedException();
		}

		public void Delete(int reservationId, List<ReservationPosition> positions)
		{
			throw new System.NotSupportedException();
		}
	}
}
