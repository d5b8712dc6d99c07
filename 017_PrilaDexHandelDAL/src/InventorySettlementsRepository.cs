/*
 * Read-only queries for reservation settlements, position settlements and warehouse deliveries.
 * Each method opens a fresh trade context from the injected factory, runs one query, and
 * materializes it with ToList before the context is disposed. Any exception is written to the
 * console and turned into a null return, so callers must treat null as failure and an empty list
 * as no matches.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.Repositories.Inventories;
using PrilaDex.Handel.BusinessLayer.Enums;
using Unity;

namespace PrilaDex.Handel.Dal
{
    public class InventorySettlementsRepository : IInventorySettlementsRepository
    {
        /// <summary>
        /// Set by Unity property injection; if it is left unset, Create throws inside the try block
        /// and the method returns null.
        /// </summary>
        [Dependency]
        public ITradeDbContextFactory TradeDbContextFactory { get; set; }

        /// <summary>
        /// The filter column depends on the document type, and every case also matches
        /// SalePositionGuid. For example, ForeignOrderPosition with positionId 5 returns rows whose
        /// ForeignOrderPositionId is 5 or whose SalePositionGuid equals positionGuid. Include loads
        /// WarehouseDelivery eagerly, so it stays readable after the context is disposed.
        /// </summary>
        public IList<DocumentReservationSettlementDBO> GetPositionReservationSettlements(
            DocumentBaseTypeEnum documentBaseType, int positionId, Guid positionGuid)
        {
            try
            {
                using (var ctx = TradeDbContextFactory.Create())
                {
                    switch (documentBaseType)
                    {
                        case DocumentBaseTypeEnum.WarehouseDeliveryPosition:
                            // ToList runs the query while the context is still open; a deferred
                            // query would fail once the using block ends.
                            return
                                ctx.DocumentReservationSettlementDBO.Include(s => s.WarehouseDelivery)
                                    .Where(s => s.SalePositionId == positionId ||
                                                s.SalePositionGuid == positionGuid)
                                    .ToList();
                        case DocumentBaseTypeEnum.ForeignOrderPosition:
                            return
                                ctx.DocumentReservationSettlementDBO.Include(s => s.WarehouseDelivery)
                                    .Where(s => s.ForeignOrderPositionId == positionId ||
                                                s.SalePositionGuid == positionGuid)
                                    .ToList();
                        case DocumentBaseTypeEnum.ProductionTaskOrderPosition:
                            return
                                ctx.DocumentReservationSettlementDBO.Include(s => s.WarehouseDelivery)
                                    .Where(s => s.InventoryPositionId == positionId ||
                                                s.SalePositionGuid == positionGuid)
                                    .ToList();
                        // Any other document type returns null, the same result as a failed query.
                        default:
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is swallowed here, so callers only see the null return below.
                Console.WriteLine(e.Message);
            }

            return null;
        }

        /// <summary>
        /// Returns only deliveries not marked exhausted, meaning stock that can still be drawn;
        /// GetAllProductDeliveriesFromInventory returns the same query without this filter.
        /// </summary>
        public IList<WarehouseDeliveryDBO> GetProductDeliveriesFromInventory(int productId, int inventoryId)
        {
            try
            {
                using (var ctx = TradeDbContextFactory.Create())
                {
                    return ctx.WarehouseDeliveriesDBO.Where(s => s.ProductId == productId &&
                                                                 s.InventoryId == inventoryId &&
                                                                 s.IsExhausted == false).ToList();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return null;
        }

        /// <summary>
        /// Same as GetProductDeliveriesFromInventory, but exhausted deliveries are included.
        /// </summary>
        public IList<WarehouseDeliveryDBO> GetAllProductDeliveriesFromInventory(int productId, int inventoryId)
        {
            try
            {
                using (var ctx = TradeDbContextFactory.Create())
                {
                    return ctx.WarehouseDeliveriesDBO.Where(s => s.ProductId == productId &&
                                                                 s.InventoryId == inventoryId).ToList();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return null;
        }

        /// <summary>
        /// Settlements are returned without related entities, so navigation properties are not
        /// loaded once the context is gone.
        /// </summary>
        public IList<ForeignOrderPositionSettlementDBO> GetForeignOrderPositionSettlements(int foreignOrderPositionId)
        {
            try
            {
                using (var ctx = TradeDbContextFactory.Create())
                {
                    return ctx.ForeignOrderPositionSettlementsDBO
                        .Where(s => s.OrderPositionId == foreignOrderPositionId).ToList();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return null;
        }

        public IList<SalePositionSettlementDBO> GetSalePositionSettlements(int salePositionId)
        {
            try
            {
                using (var ctx = TradeDbContextFactory.Create())
                {
                    return ctx.SalePositionSettlementsDBO.Where(s => s.SalePositionId == salePositionId).ToList();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return null;
        }

        /// <summary>
        /// Matches on the position GUID alone, which suits cart positions that may not yet have a
        /// numeric id, and eagerly loads WarehouseDelivery.
        /// </summary>
        public IList<DocumentReservationSettlementDBO> GetCartPositionReservations(Guid positionGuid)
        {
            try
            {
                using (var ctx = TradeDbContextFactory.Create())
                {
                    return ctx.DocumentReservationSettlementDBO.Include(s => s.WarehouseDelivery)
                        .Where(s => s.SalePositionGuid == positionGuid).ToList();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return null;
        }
    }
}
