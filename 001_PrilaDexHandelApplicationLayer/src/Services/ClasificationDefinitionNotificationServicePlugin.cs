/*
 * Turns changes to additional-field classification definitions into data change notifications that
 * name the document and position data using them. The constructor subscribes to the static
 * FClasifications.ChangedClasificationDef event, so each instance reacts to every definition
 * change raised after it is created. The handler matches the definition guid against pairs of
 * header and position guids. On a match it raises DataChanged with DataName
 * "ClasificationDefinition" and the matched names as RelatedData. Guids with no mapping, and the
 * own orders pair, raise nothing.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.Events;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Consts;
using Symfonia.Common.StructTree.Struct;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
    /// <summary>
    /// Plugin usługi powiadomień wykrywający zmiany w definicjach cech.
    /// </summary>
    public class ClasificationDefinitionNotificationServicePlugin : IDataNotificationsServicePlugin
    {
        /// <summary>
        /// Predefiniowane nazwy danych, de których potrzebne są powiadomienia.
        /// </summary>
        public static IList<string> DataNames
        {
            // A new array is built on every read, so no caller can change the list another caller
            // sees. Because it is an array, the returned IList has a fixed size.
            get
            {
                return (new string[]
                {
                    "ClasificationDefinition"
                });
            }
        }

        /// <summary>
        /// Powiadamia o zmianie w definicji cechy.
        /// </summary>
        public event DataNotificationHandler DataChanged;

        public ClasificationDefinitionNotificationServicePlugin()
        {
            // The event is static, so every instance attaches its own handler and raises its own
            // DataChanged for each definition change.
            FClasifications.ChangedClasificationDef += FClasifications_ChangedClasificationDef;
        }

        private void FClasifications_ChangedClasificationDef(object sender, FClasifications.ChangedClasificationDefEventArgs e)
        {
            var guid = e.Id.GuidId;
            // Stays null unless one of the branches below assigns it, and null suppresses the
            // notification.
            string[] dataXPath = null;

            // The header and position definitions of one document kind map to the same list. A
            // change to either one therefore reports both the document and its positions.
            if (guid == Clasifications.SaleDocumentsAdditionalFieldsClasificationDefinitionGuid ||
                guid == Clasifications.SaleDocumentsPositionsAdditionalFieldsClasificationDefinitionGuid)
            {
                dataXPath = new string[] { "SaleDocument", "SalePosition" };
            }
            else if (guid == Clasifications.ForeignOrdersPositionsAdditionalFieldsClasificationDefinitionGuid ||
                       guid == Clasifications.ForeignOrdersAdditionalFieldsClasificationDefinitionGuid)
            {
                dataXPath = new string[] { "ForeignOrderDocument", "ForeignOrderPosition" };
            }
            else if (guid == Clasifications.InventoryDocumentsPositionsAdditonalFieldsClasificationDefinitionGuid ||
                       guid == Clasifications.InventoryDocumentsAdditonalFieldsClasificationDefinitionGuid)
            {
                dataXPath = new string[] { "InventoryDocument", "InventoryPosition" };
            }
            else if (guid == Clasifications.OwnOrdersPositionsAdditionalFieldsClasificationDefinitionGuid ||
                       guid == Clasifications.OwnOrdersAdditionalFieldsClasificationDefinitionGuid)
            {
                /* no more support for own orders */
            }
            else if (guid == Clasifications.PurchaseDocumentsPositionsAdditionalFieldsClasificationDefinitionGuid ||
                       guid == Clasifications.PurchaseDocumentsAdditionalFieldsClasificationDefinitionGuid)
            {
                dataXPath = new string[] { "PurchaseDocument", "PurchasePosition" };
            }
            else if (guid == Clasifications.OffersPositionsAdditionalFieldsClasificationDefinitionGuidHMF||
                       guid == Clasifications.OffersAdditionalFieldsClasificationDefinitionGuidHMF)
            {
                dataXPath = new string[] { "OfferDocument", "OfferPosition" };
            }
            else if (guid == Clasifications.WarehouseDeliveryAdditionalFieldsClasificationDefinitionGuid)
            {
                // Warehouse deliveries have a single definition guid, and that one guid covers all
                // six related data names.
                dataXPath = new string[] { "Delivery", "ProductDelivery", "PositionDeliveryDetail",
                    "ReservationDelivery", "ReleaseDelivery", "BasePositionDetail" };
            }
            else if (guid == Clasifications.ProductsAdditonalFieldsClasificationDefinitionGuid)
            {
                dataXPath = new string[] { "Product" };
            }

            // The Any check matters only for an empty array; each branch above that assigns the
            // array gives it at least one name.
            if (dataXPath != null && dataXPath.Any())
            {
                // The null-conditional invoke skips the notification when nobody has subscribed.
                // ChangeType is always Updated, whatever kind of change was made to the
                // definition.
                DataChanged?.Invoke(new DataNotificationEventArgs()
                {
                    DataName = "ClasificationDefinition",
                    RelatedDataName = "DataXPath",
                    RelatedData = dataXPath,
                    ChangeType = DataChangeType.Updated
                });
            }
        }
    }
}
