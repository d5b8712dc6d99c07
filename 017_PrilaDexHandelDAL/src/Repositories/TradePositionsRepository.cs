/*
 * Reads trade document positions for inventory document work. The sale and purchase entry points
 * differ only in the flag they pass to a shared helper. The helper calls
 * HM.GetTradePositionsRemainingQuantityForInventoryDocument through a raw ADO.NET command on the
 * context's connection and maps each result column by name onto a
 * TradePositionRemainingQuantityDTO. GetPositionsIdsForDocumentExcluding picks a table id from the
 * document base type and sends the ids to skip as a table-valued parameter to
 * HM.GetPositionsIdsForDocumentExcluding, returning the ids the procedure yields. Every call
 * creates and disposes its own context from the factory.
 */
using PrilaDex.Handel.Interfaces.DTO.Positions;
using PrilaDex.Handel.Interfaces.Repositories;
using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.Enums;
using System.Data;
using PrilaDex.Common.Interfaces.UnityProxy;
using PrilaDex.Common.Metadata.API;
using PrilaDex.Handel.BusinessLayer.Enums;
using System.Linq;
using System.Data.SqlClient;
using PrilaDex.Common.Controls.Helpers;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class TradePositionsRepository : ITradePositionsRepository
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        public TradePositionsRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        /// <summary>
        /// Same as the purchase variant except isSaleDocument is true.
        /// </summary>
        public IList<TradePositionRemainingQuantityDTO> GetSalePositionsRemainingQuantityForInventoryDocument(int saleDocumentId, int? inventoryDocumentId)
        {
            return GetTradePositionsRemainingQuantityForInventoryDocument(saleDocumentId, true, inventoryDocumentId);
        }

        public IList<TradePositionRemainingQuantityDTO> GetPurchasePositionsRemainingQuantityForInventoryDocument(int purchaseDocumentId, int? inventoryDocumentId)
        {
            return GetTradePositionsRemainingQuantityForInventoryDocument(purchaseDocumentId, false, inventoryDocumentId);
        }

        private IList<TradePositionRemainingQuantityDTO> GetTradePositionsRemainingQuantityForInventoryDocument(int tradeDocumentId, bool isSaleDocument, int? inventoryDocumentId)
        {
            using (var tradeDbContext = tradeDbContextFactory.Create())
            {
                // The command is built on the context's underlying connection, which is opened
                // explicitly below because ExecuteReader needs an open connection.
                using (var cmd = tradeDbContext.Database.Connection.CreateCommand())
                {
                    cmd.CommandText = "[HM].[GetTradePositionsRemainingQuantityForInventoryDocument]";
                    cmd.CommandType = CommandType.StoredProcedure;

                    // The bool is sent as int 1 or 0, and a missing inventory document id is sent
                    // as -1, e.g. null becomes -1 while 15 stays 15.
                    cmd.Parameters.Add(new SqlParameter("@TradeDocId", tradeDocumentId));
                    cmd.Parameters.Add(new SqlParameter("@IsSaleDocument", isSaleDocument ? 1 : 0));
                    cmd.Parameters.Add(new SqlParameter("@InventoryDocId", inventoryDocumentId.HasValue ? inventoryDocumentId.Value : -1));

                    cmd.Connection.Open();
                    using (var dataReader = cmd.ExecuteReader())
                    {
                        var tradePositions = new List<TradePositionRemainingQuantityDTO>();
                        while (dataReader.Read())
                        {
                            var tradePosition = new TradePositionRemainingQuantityDTO();
                            // Columns are matched by name, so their order does not matter. Unknown
                            // columns are ignored, and expected columns that are absent leave the
                            // DTO default. The typed getters require exact SQL types
                            // (OrdinalNumber smallint, quantities and factor decimal), and a NULL
                            // in any mapped column makes the getter throw.
                            for (var i = 0; i < dataReader.FieldCount; i++)
                            {
                                switch (dataReader.GetName(i))
                                {
                                    case "TradePositionId":
                                        tradePosition.TradePositionId = dataReader.GetInt32(i);
                                        break;
                                    case "OrdinalNumber":
                                        tradePosition.OrdinalNumber = dataReader.GetInt16(i);
                                        break;
                                    case "UserOrdinalNumber":
                                        tradePosition.UserOrdinalNumber = dataReader.GetString(i);
                                        break;
                                    case "ProductId":
                                        tradePosition.ProductId = dataReader.GetInt32(i);
                                        break;
                                    case "ProductCode":
                                        tradePosition.ProductCode = dataReader.GetString(i);
                                        break;
                                    case "Description":
                                        tradePosition.Description = dataReader.GetString(i);
                                        break;
                                    case "UnitOfMeasurement":
                                        tradePosition.UnitOfMeasurement = dataReader.GetString(i);
                                        break;
                                    case "ConversionFactorUoM":
                                        tradePosition.ConversionFactorUoM = dataReader.GetDecimal(i);
                                        break;
                                    case "TradeQuantity":
                                        tradePosition.TradeQuantity = dataReader.GetDecimal(i);
                                        break;
                                    case "InventoryQuantity":
                                        tradePosition.InventoryQuantity = dataReader.GetDecimal(i);
                                        break;
                                }
                            }

                            tradePositions.Add(tradePosition);
                        }
                        // The list is fully built before the reader and context are disposed; a
                        // procedure that returns no rows yields an empty list.
                        return tradePositions;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the ids of the document's positions that are not in excludedIds. The table id
        /// sent to the procedure is chosen from the base type: invoices and their corrections use
        /// DP, and inventory documents use MZ.
        /// </summary>
        public IEnumerable<int> GetPositionsIdsForDocumentExcluding(int documentId, DocumentBaseTypeEnum baseTypeEnum, IEnumerable<int> excludedIds)
        {
            var tableId = default(Tables);
            switch (baseTypeEnum)
            {
                case DocumentBaseTypeEnum.SaleInvoice:
                case DocumentBaseTypeEnum.CorrectionOfSaleInvoice:
                    tableId = Tables.DP;
                    break;
                case DocumentBaseTypeEnum.PurchaseInvoice:
                case DocumentBaseTypeEnum.CorrectionOfPurchaseInvoice:
                    tableId = Tables.DP;
                    break;
                case DocumentBaseTypeEnum.InventoryDocument:
                    tableId = Tables.MZ;
                    break;
                // Unlisted document types keep default(Tables), and its numeric value is still
                // passed to the procedure.
                default:
                    break;
            }

            using (var context = tradeDbContextFactory.Create())
            {
                // The single int column named Id gives the DataTable the row shape sent as the
                // HM.TableIds table type. Duplicate ids become duplicate rows, and an empty
                // excludedIds sends an empty table.
                var tableIds = new DataTable();
                tableIds.Columns.Add("Id", typeof(int));

                excludedIds.ForEach(x =>
                {
                    tableIds.Rows.Add(x);
                });

                // ToList runs the procedure while the context is open; the Tables value is sent as
                // its int value.
                return context.Database.SqlQuery<int>(
                    "exec HM.GetPositionsIdsForDocumentExcluding @documentId, @tableId, @excludedIds",
                    new SqlParameter("documentId", documentId),
                    new SqlParameter("tableId", (int)tableId),
                    new SqlParameter("excludedIds", SqlDbType.Structured) { TypeName = "HM.TableIds", Value = tableIds }).ToList();
            }
        }
    }
}
