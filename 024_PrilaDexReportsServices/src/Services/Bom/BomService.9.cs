/*
 * Fills in details for inventory documents and deliveries tied to production orders and document
 * positions, reading from a ProductionDbContext that each method opens itself and disposes before
 * it returns. GetCalculatedDocuments takes the documents recorded in history for an order, gives
 * each the code of its KH record and, where correction documents exist, a quantity after
 * correction. GetDeliveriesByRwDocumentPosition follows PW relations from a document position to
 * DW deliveries and builds a DeliveryDTO for each delivery it finds.
 */
namespace PrilaDex.Reports.Services.Services.Bom
{
    using System.Data.Entity;
    using System.Linq;


    /// <summary>
    /// Service for bill of materials (BOM) operations.
    /// </summary>
    public partial class BomService : Symfonia.MF.Reports.Interface.IServices.IBomService
    {
        /// <summary>
        /// Gets the calculated document.
        /// </summary>
        /// <param name="orderId">The order id.</param>
        /// <returns>IEnumerable&lt;InventoryDocumentDTO&gt;.</returns>
        public System.Collections.Generic.IEnumerable<Symfonia.MF.Reports.Models.Document.InventoryDocumentDTO> GetCalculatedDocuments(int? orderId)
        {
            // Null is passed as the BOM item id, so only the order id narrows the history lookup.
            System.Collections.Generic.IEnumerable<Symfonia.MF.Reports.Models.Document.InventoryDocumentDTO> documentsDTO = this.GetInventoryDocumentsFromHistoryByOrderIdAndBomItemId(orderId, null);
            using ( Symfonia.MF.Reports.Data.DbContext.ProductionDbContext context = new Symfonia.MF.Reports.Data.DbContext.ProductionDbContext() )
            {
                System.Collections.Generic.IEnumerable<int?> inputIds = from d in documentsDTO select d.InventoryId;
                // Distinct ids mean one KH query per inventory, not one per document.
                foreach ( int? inventoryid in inputIds.Distinct<int?>() )
                {
                    // The code stays empty when the lookup throws, and becomes null when no KH
                    // record matches.
                    string inventorycode = "";
                    try
                    {
                        inventorycode = context.KHs.FirstOrDefault( ( inventory =>  ( int? ) inventory.Id == inventoryid ) )?.Code;
                    }
                    catch ( System.Exception exception ){}
                    // Only documents of the current inventory are updated, from a list taken
                    // before the loop starts.
                    foreach ( Symfonia.MF.Reports.Models.Document.InventoryDocumentDTO doc in documentsDTO.Where( x =>  x.InventoryId == inventoryid ).ToList<Symfonia.MF.Reports.Models.Document.InventoryDocumentDTO>() )
                    {
                        try
                        {
                            doc.InventoryCode = inventorycode;
                            // Sums the QTY of child documents of this one that have Status 10,
                            // IsCorrection set and StockDocKind 75; with no such rows the sum is
                            // 0, not null.
                            decimal? qtyafercorrecion = context.ProductionInventorys.Where(x => x.ParentDocId == (int?)doc.ID && x.Status == 10 && x.IsCorrection == true && x.StockDocKind == 75).ToList<Symfonia.MF.Reports.Entities.ProductionInventory>().Select(x => x.QTY).Sum();
                            // A zero sum leaves QtyAfterCorrection untouched; for example QTY 10
                            // with corrections of -2 and -1 gives a sum of -3 and a
                            // QtyAfterCorrection of 7.
                            if ( qtyafercorrecion.HasValue && qtyafercorrecion.Value != default(decimal) )
                            {
                                doc.QtyAfterCorrection = doc.QTY + qtyafercorrecion;
                            } 
                        }
                        catch ( System.Exception ex4 ) {}
                    }
                }
            }

            return documentsDTO;
        }

        /// <summary>
        /// Gets the deliveries by rw document position.
        /// </summary>
        /// <param name="documentRwPositionId">The document rw position id.</param>
        /// <returns>System.Collections.Generic.ICollection&lt;DeliveryDTO&gt;.</returns>
        public System.Collections.Generic.ICollection<Symfonia.MF.Reports.Models.Delivery.DeliveryDTO> GetDeliveriesByRwDocumentPosition(int? documentRwPositionId)
        {
            try
            {
                using ( Symfonia.MF.Reports.Data.DbContext.ProductionDbContext context = new Symfonia.MF.Reports.Data.DbContext.ProductionDbContext() )
                {
                    System.Collections.Generic.ICollection<Symfonia.MF.Reports.Models.Delivery.DeliveryDTO> deliveriesDTO = new System.Collections.Generic.List<Symfonia.MF.Reports.Models.Delivery.DeliveryDTO>();
                    // Only relations of Type 37 or 39 for this position count as deliveries.
                    System.Collections.Generic.ICollection<Symfonia.MF.Reports.Entities.PW> relations = ( from relationship in context.PWs
                        where relationship.InventoryDocumentPositionId == documentRwPositionId && (relationship.Type == 37 || relationship.Type == 39)
                        select relationship ).ToList<Symfonia.MF.Reports.Entities.PW>();
                    foreach ( Symfonia.MF.Reports.Entities.PW relationship in relations )
                    {
                        // A separate query runs for each relation, and relations whose DW delivery
                        // is missing add nothing.
                        Symfonia.MF.Reports.Entities.DW delivery = context.DWs.Where( delivery1 =>  delivery1.Id == relationship.DeliveryId ).FirstOrDefault<Symfonia.MF.Reports.Entities.DW>();
                        if ( ( delivery is object ) )
                        {
                            Symfonia.MF.Reports.Models.Delivery.DeliveryDTO r = new Symfonia.MF.Reports.Models.Delivery.DeliveryDTO()
                            {
                                Code = delivery.Code,
                                InventoryId = delivery.InventoryId,
                                Id = delivery.Id,
                                Number = delivery.Number
                            };
                            Symfonia.MF.Reports.Models.Delivery.DeliveryDTO r2 = r;
                            // The released quantity comes from the relation, not from the
                            // delivery.
                            r2.ReleasedQuantity = (decimal?)relationship?.Quantity;
                            r = r2;
                            Symfonia.MF.Reports.Models.Delivery.DeliveryDTO cr_ = r;
                            deliveriesDTO.Add( cr_ );
                        }
                    }

                    // The list is empty when no matching relation has an existing delivery.
                    return deliveriesDTO;
                }
            }
            catch ( System.Exception ex5 )
            {
                // On any exception the method calls itself again with the same position id and
                // returns that result.
                return GetDeliveriesByRwDocumentPosition( documentRwPositionId );
            }
        }
    }
}
