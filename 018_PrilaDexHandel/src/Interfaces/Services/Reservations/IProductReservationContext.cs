/*
 * Describes one document position for reservation purposes, combining position and document
 * context with product, department, inventory, contractor, cart, quantity and reservation type.
 */
using PrilaDex.Handel.Interfaces.Services.Documents;

namespace PrilaDex.Handel.Interfaces.Services.Reservations
{
    public interface IProductReservationContext : IDocumentPositionContext, IDocumentContext
    {
        int? ProductId { get; }
        int? DepartmentId { get; }
        int? InventoryId { get; }
        int? ContractorId { get; }
        int? ReservationCartId { get; }
        decimal EvidenceQuantity { get; }
        Handel.BusinessLayer.Enums.ReservationType ReservationType { get; }
        bool SubjectToReservation { get; }
        Handel.BusinessLayer.Enums.ProductType? ProductType { get; }
        string ProductCode { get; }
        /// <summary>
        /// A method rather than a property because its result depends on the reserved amount passed
        /// in.
        /// </summary>
        decimal ReservationQuantity(decimal reserved);
        string ReservationUnits { get; }
    }
}
