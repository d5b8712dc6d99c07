// Part of the trade contracts (PrilaDex.Handel.Interfaces.*) that no part of the first commit holds; written
// from its callers: 001 PositionDetailsViewerService stores it in a position detail's PositionDocumentType,
// which ReservationsService, BasePositionDetailDataOperationService and the sale detail services read back as
// an IReservationRepository.ReservableDocumentType, so the numbers are those of that enum.
using PrilaDex.Handel.Interfaces.Metadata.Repositories;

namespace PrilaDex.Handel.Interfaces.DTO.Reservations
{
    /// <summary>Kind of document a line whose details (deliveries, reservations) are shown belongs to.</summary>
    public enum PositionType
    {
        SalePosition = ReservableDocumentType.Sale,
        ForeignOrder = ReservableDocumentType.ForeignOrder,
        InventoryDocument = ReservableDocumentType.InventoryRelease
    }
}
