/*
 * Prepares the detail panel of a document position. It creates a BasePositionDetail DTO from the
 * arguments and sets its caption. It shows the evidence unit and conversion factor only when they
 * differ from the base unit. It then picks the visible reservation grid from the reservation type.
 * For inventory reservations, each row is marked reservable when its inventory is active. For
 * delivery reservations, rows with a negative Id are marked not reservable. The factory then
 * builds the result from the modified DTO.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Metadata
{
    public class BasePositionDetailUIMetadataService : IUIMetadataService
    {
        private readonly IMetadataDTOFactory _metadataDTOFactory;

        public BasePositionDetailUIMetadataService(IMetadataDTOFactory metadataDTOFactory)
        {
            _metadataDTOFactory = metadataDTOFactory;
        }

        public UIOperationResult GetUIMetadata(ExecuteUIOperationArgs uiArgs)
        {
            var dto = _metadataDTOFactory.Create<BasePositionDetail>(uiArgs, true);
            // The caption suffix depends on IsInventoryPosition: "wydania" when true,
            // "rozliczenia" otherwise.
            var acceptanceType = (dto.IsInventoryPosition.Value) ? "wydania" : "rozliczenia";
            dto.VisibleName = $"{"Rezerwacje"}/{acceptanceType}";
            
            // The two unit fields share one visibility, which is true only when the evidence unit
            // and the base unit differ.
            if (dto.EvidenceUnitOfMeasurment.Value != dto.UnitOfMeasurment.Value)
            {
                dto.EvidenceUnitOfMeasurment.IsVisible = true;
                dto.ConversionFactorUoM.IsVisible = true;
            }
            else
            {
                dto.EvidenceUnitOfMeasurment.IsVisible = false;
                dto.ConversionFactorUoM.IsVisible = false;
            }

            // ProductId 0 means no product is chosen. Both reservation grids are hidden and the
            // result returns early, without reading the reservation type.
            if (dto.ProductId.Value == 0)
            {
                dto.Reservations.IsVisible = false;
                dto.ReservationsDelivery.IsVisible = false;
                return _metadataDTOFactory.GetResult(dto, uiArgs);
            }

            // The raw value is cast to the enum. A value that matches none of the three cases
            // leaves the visibility of both grids as the DTO was created.
            var reservationType = (ReservationType)dto.ReservationType.Value;

            switch (reservationType)
            {
                case ReservationType.FromStock:
                    dto.Reservations.IsVisible = true;
                    dto.ReservationsDelivery.IsVisible = false;
                    break;

                case ReservationType.FromInventory:
                    dto.Reservations.IsVisible = true;
                    // Only active Inventories dictionary entries are kept. The Where is lazy, so
                    // the filter is evaluated again for each row's Any call.
                    var inventoryActive = dto.GetDictionaryElements("Inventories", true, false).Where(c => c.IsActive);

                    foreach (var reservation in dto.Reservations.GetItems<Reservation>())
                    {
                        // A row is reservable only when its InventoryId equals the Id of an active
                        // inventory. For example, InventoryId 5 with inventory 5 inactive gives
                        // false.
                        reservation.CanReserved.Value =
                            inventoryActive.Any(x => x.Id == reservation.InventoryId.Value);
                    }

                    dto.ReservationsDelivery.IsVisible = false;
                    break;
                
                case ReservationType.FromDelivery:
                    dto.Reservations.IsVisible = false;
                    dto.ReservationsDelivery.IsVisible = true;
                    foreach (var reservation in dto.ReservationsDelivery.GetItems<ReservationDelivery>())
                    {
                        // Rows with an Id of 0 or above keep their CanReserved value; only rows
                        // with a negative Id are set to false.
                        if (reservation.Id.Value >= 0)
                        {
                            continue;
                        }
                        
                        reservation.CanReserved.Value = false;
                    }

                    break;
            }

            return _metadataDTOFactory.GetResult(dto, uiArgs);
        }
        
        public static IList<string> DataXPaths => new[]
        {
            XPathExtensions.JoinWithRoot("BasePositionDetail"),
        };
    }
}
