/*
 * Reads stock-operation data for inventory positions with raw SQL run through the context's
 * Database. GetInventoryPositionSettlement joins the HM.OP operation table to itself through HM.RO
 * links, in both link directions, to show how far an operation is settled and against which trade
 * position. Its query runs inside OperationContext.Resolve, keyed by position id.
 * GetReleasedDeliveryQuantityForPosition reads the quantity of a type 37 HM.PW row tied to one
 * HM.DW delivery. Each method opens and disposes its own context.
 */
using System.Data.SqlClient;
using System.Linq;
using PrilaDex.Common.Application;
using PrilaDex.Handel.BusinessLayer.DTO;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Repositories.Inventories;

namespace PrilaDex.Handel.Dal.Metadata.Repositories.Inventory
{
    public class InventoryPositionsRepository : IInventoryPositionsRepository
    {
        private readonly IMetadataTradeDbContextFactory tradeDbContextFactory;

        public InventoryPositionsRepository(IMetadataTradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        public InventoryPositionSettlementDTO GetInventoryPositionSettlement(
            int positionId,
            Tables tableId = Tables.MZ)
        {
            // The key passed to OperationContext.Resolve combines the DTO and method names with
            // positionId only. tableId is not passed to Resolve.
            var operationId = nameof(InventoryPositionSettlementDTO) + "." + nameof(GetInventoryPositionSettlement);
            return OperationContext.Resolve(operationId, positionId, () =>
            {
                using (var tradeDbContext = this.tradeDbContextFactory.Create())
                {
                    // The parameter names are given without "@" and bind to @owner_id and
                    // @owner_base in the SQL. tableId, which defaults to Tables.MZ, is passed as
                    // the owner_base value.
                    var parameters = new object[]
                    {
                        new SqlParameter("owner_id", positionId),
                        new SqlParameter("owner_base", tableId)
                    };

                    // The first branch takes the position's operations that are the id1 side of an
                    // RO link. Because of the LEFT JOIN it also takes unlinked operations whose
                    // flag has bit 0x8000 set; for those, ISNULL turns the missing partner into
                    // remaining quantity 0 and trade position 0. The second branch takes
                    // operations that are the id2 side of a link and reads the partner through
                    // id1. UNION ALL keeps rows from both branches. FirstOrDefault, with no ORDER
                    // BY, returns just one row, or null when nothing matches.
                    return tradeDbContext.Database.SqlQuery<InventoryPositionSettlementDTO>(
                            @"SELECT OP1.id AS OperationId,
										OP1.owner_id AS OwnerId,
										op1.owner_base AS OwnerBase,
										CAST(OP1.ilosc AS DECIMAL(24,4)) AS Quantity,
										CAST(OP1.ilosc_rozl AS DECIMAL(24,4)) AS CompletedQuantity,
										ISNULL(CAST(OP2.ilosc - OP2.ilosc_rozl AS DECIMAL(24,4)), 0) AS RemainingQuantity,
										ISNULL(OP2.owner_id, 0) AS TradePositionId
									FROM hm.OP AS OP1 LEFT JOIN hm.RO 
											ON RO.id1 = OP1.id
										LEFT JOIN hm.OP AS OP2
											ON RO.id2 = OP2.id
									WHERE OP1.owner_id = @owner_id AND op1.owner_base = @owner_base AND (RO.id IS NOT NULL OR OP1.flag & 0x8000 <> 0) --komplety

								UNION ALL

									SELECT OP1.id AS OperationId,
										OP1.owner_id AS OwnerId,
										op1.owner_base AS OwnerBase,
										CAST(OP1.ilosc AS DECIMAL(24,4)) AS Quantity,
										CAST(OP1.ilosc_rozl AS DECIMAL(24,4)) AS CompletedQuantity,
										CAST(OP2.ilosc - OP2.ilosc_rozl AS DECIMAL(24,4)) AS RemainingQuantity,
										OP2.owner_id AS TradePositionId
									FROM hm.OP AS OP1 JOIN hm.RO
											ON RO.id2 = OP1.id
										LEFT JOIN hm.OP AS OP2
											ON RO.id1 = OP2.id
									WHERE OP1.owner_id = @owner_id AND op1.owner_base = @owner_base"
                            , parameters).FirstOrDefault();
                }
            });
        }

        public decimal GetReleasedDeliveryQuantityForPosition(int positionId, int deliveryId)
        {
            using (var tradeDbContext = this.tradeDbContextFactory.Create())
            {
                var parameters = new object[]
                {
                    new SqlParameter("positionId", positionId),
                    new SqlParameter("deliveryId", deliveryId)
                };

                // FirstOrDefault on decimal yields 0 when no PW row matches, so a missing release
                // and a zero quantity look the same to the caller. When several rows match, only
                // one of them is returned.
                return tradeDbContext.Database.SqlQuery<decimal>(
                        @"SELECT CAST(pw.ilosc AS DECIMAL(24, 4)) AS Quantity
									FROM HM.PW PW
										JOIN HM.DW DW
											ON dw.id = pw.iddw
									WHERE pw.idmg = @positionId
										AND pw.typ = 37
										AND dw.id = @deliveryId"
                        , parameters).FirstOrDefault();
            }
        }
    }
}
