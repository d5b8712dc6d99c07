/*
 * Reads and writes foreign order documents and their related data in the trade database. It does
 * this through Entity Framework sets, raw SQL and stored procedures. Most methods open their own
 * short-lived context, either from the injected factory or by constructing a TradeDbContext, and
 * dispose it before returning. GetQueryable and the lock methods instead resolve a context through
 * the caller's WorkingContext. A lock taken with GetOrderLock is meant to be released through
 * ReleaseOrderLocks using the same working context. Issuing a document retries the stored
 * procedure a bounded number of times on one specific index error.
 */
using PrilaDex.Common.Application;
using PrilaDex.Common.Interfaces.StaticDependenciesWrappers.Entity;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using PrilaDex.Handel.Dal.Entities;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.DTO.DbLocks;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Enums.DbLocks;
using PrilaDex.Handel.Interfaces.Repositories.Orders;
using PrilaDex.Handel.BusinessLayer.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using Tables = PrilaDex.Handel.Interfaces.Enums.Tables;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class ForeignOrderRepository : IForeignOrderRepository
    {
        /// <summary>
        /// Creates a new context for each call; every method using it disposes that context in a
        /// using block.
        /// </summary>
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        public ForeignOrderRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        /// <summary>
        /// The context comes from the working context and is not disposed here, so the query stays
        /// usable for as long as the caller keeps that context; AsNoTracking keeps the results
        /// detached from change tracking.
        /// </summary>
        public IQueryable<ForeignOrderDBO> GetQueryable(WorkingContext ctx)
        {
            var dbContext = ctx.Resolve(() => new TradeDbContext());
            return dbContext.Set<ForeignOrderDBO>().AsNoTracking();
        }

        /// <summary>
        /// Pobiera dokument
        /// </summary>
        /// <param name="inventoryDocumentId">Id dokumentu</param>
        /// <returns>Dokument jako DTO.</returns>
        public ForeignOrderDBO Get(int inventoryDocumentId)
        {
            using (var ctx = tradeDbContextFactory.Create())
            {
                // Returns null when no document has this id; the address and contractor
                // navigations are loaded eagerly in the same query.
                var document = ctx.Set<ForeignOrderDBO>()
                    .Include(d => d.ContractorAddress)
                    .Include(d => d.Contractor)
                    .Include(d => d.ReceiverAddress)
                    .Where(d => d.Id == inventoryDocumentId)
                    .FirstOrDefault();

                if (document == null)
                    return null;

                // The result is discarded on purpose: the positions load into the same tracking
                // context, and relationship fix-up attaches them to document.Positions along with
                // their products.
                ctx.Set<ForeignOrderPositionDBO>()
                    .Include(pos => pos.Product)
                    .Where(pos => pos.DocumentId == document.Id)
                    .ToList();

                // Marks the collection as loaded so EF does not query the positions a second time
                // when Positions is read.
                ctx.Entry(document).Collection(d => d.Positions).IsLoaded = true;

                RenumeratePositions(document);

                return document;
            }
        }

        /// <summary>
        /// Renumeruje pozycje dokumentu
        /// </summary>
        /// <param name="document">Dokument do uzupełnienia</param>
        private void RenumeratePositions(ForeignOrderDBO document)
        {
            // Renumbers by current order starting at 1, so ordinals 3, 7, 10 become 1, 2, 3; a
            // null Positions collection is left untouched.
            short i = 0;
            document.Positions?
               .OrderBy(p => p.OrdinalNumber)
               .ToList()
               .ForEach(p => p.OrdinalNumber = ++i);
        }

        /// <summary>
        /// Pobiera status zamówienia przez id i sprawdza czy jest anulowane
        /// </summary>
        /// <param name="id"></param>
        /// <returns>Dwa stany: NowyZlecony i Anulowany</returns>
        public short GetOrderStateById(int id)
        {
            // Domyślnie NowyZlecony
            short state = 0x0004;

            using (var ctx = tradeDbContextFactory.Create())
            {
                // Sprawdz flagę anulowany
                var potwierdzona = ctx.Database.SqlQuery<short>("SELECT 128 FROM HM.ZO WHERE id = @p0 AND anulowany <> 0", new SqlParameter("p0", id)).ToList();
                // The query returns the literal 128 only when the order's anulowany flag is
                // nonzero, and that value is returned at once without checking further.
                if (potwierdzona.Count > 0)
                {
                    state = potwierdzona[0];
                    return state;
                }

                // Otherwise the first matching status row from hm.tr for this owner replaces the
                // default; with no such row the default 0x0004 is returned.
                var trans = ctx.Database.SqlQuery<short>("select top 1 status from hm.tr where owner_id= @p0 and owner_base=45 and typ=0", new SqlParameter("p0", id)).ToList();
                if (trans.Count > 0)
                {
                    state = trans[0];
                }
            }

            return state;
        }

        /// <summary>
        /// Pobiera notatkę rtf powiązaną z wydrukiem dokumentu
        /// </summary>
        /// <param name="orderDocumentId"></param>
        /// <returns>Zawartość notatki RTF. Null w przypadku braku wydruku, braku powiąznaia lub braku zawartości.</returns>
        public RtfNote GetRtfNote(int orderDocumentId)
        {
            using (TradeDbContext ctx = new TradeDbContext())
            {
                // Uses its own context rather than the factory and returns null when the order has
                // no note.
                return ctx.RtfNotes.FirstOrDefault(n => n.ElementId == orderDocumentId && n.TableId == (int)Tables.ZO);
            }

        }
        /// <summary>
        /// Ustawia zawartość notatki rtf co wydruku dokumentu
        /// </summary>
        /// <param name="documentId">Id dokumentu</param>
        /// <param name="content">Zawartość notatki rtf</param>
        public void UpdateRtfNote(int documentId, string content)
        {
            using (var ctx = tradeDbContextFactory.Create())
            {
                // SingleOrDefault throws if more than one note matches the document and table
                // pair.
                var rtfNote = ctx.RtfNotes.SingleOrDefault(x => x.ElementId == documentId && x.TableId == (int)Tables.ZO);

                // An existing note is overwritten in place; otherwise a new one is inserted below,
                // so each call ends with exactly one saved note.
                if (rtfNote != null)
                {
                    rtfNote.Text = content;
                    ctx.SaveChanges();
                    return;
                }

                var newRtfNote = new RtfNote()
                {
                    ElementId = documentId,
                    TableId = (int)Tables.ZO,
                    Text = content
                };

                ctx.RtfNotes.Add(newRtfNote);
                ctx.SaveChanges();
            }
        }

        #region Lock

        public IAppLock GetOrderLock(WorkingContext workingContext, int orderId, LockModes lockMode = LockModes.Exclusive)
        {
            var lockCtx = workingContext.Resolve(() => new LockContext());
            // A false result means the lock was not acquired, and the method then returns null
            // instead of a lock object.
            var arteryLock = lockCtx.CreateAppLock(Tables.ZO, orderId, lockMode);
            return arteryLock ? new OrderLock(orderId, 1, lockMode) : null;
        }

        public void ReleaseOrderLocks(WorkingContext workingContext, IEnumerable<IAppLock> appLocks)
        {
            var lockCtx = workingContext.Resolve(() => new LockContext());

            // Only OrderLock instances are released; other IAppLock implementations in the list
            // are skipped without error.
            foreach (var appLock in appLocks)
                if (appLock is OrderLock)
                    lockCtx.ReleaseAppLock(appLock.ResourceType, appLock.ResourceId, appLock.LockMode);
        }

        #endregion Lock

        public void SetForeignOrderDocumentIssued(int id, int userId, bool setNumberInSeries)
        {
            // Starts the retry chain with 5 retries, so the procedure can run up to six times in
            // total.
            SetForeignOrderDocumentIssued(id, userId, 5, setNumberInSeries);
        }

        // Próbuje wielokrotnie ponowić prawidłowe zatwierdzenie dokumentu.
        // Ponowienie celowe.
        private void SetForeignOrderDocumentIssued(int id, int userId, int repeatNo, bool setNumberInSeries)
        {
            try
            {
                // A fresh context is created on each attempt, so a retry never reuses a context
                // that has already failed.
                using (var ctx = tradeDbContextFactory.Create())
                {
                    SqlParameter idParam = new SqlParameter
                    {
                        ParameterName = "@id",
                        DbType = DbType.Int32,
                        Direction = ParameterDirection.Input,
                        Value = id
                    };
                    SqlParameter useridParam = new SqlParameter
                    {
                        ParameterName = "@userId",
                        DbType = DbType.Int32,
                        Direction = ParameterDirection.Input,
                        Value = userId
                    };

                    SqlParameter setNumberInSeriesParam = new SqlParameter
                    {
                        ParameterName = "@setNumberInSeries",
                        DbType = DbType.Boolean,
                        Direction = ParameterDirection.Input,
                        Value = setNumberInSeries
                    };

                    ctx.Database.ExecuteSqlCommand("exec HM.SetForeignOrderDocumentIssued @id, @userId, @setNumberInSeries", new object[] { idParam, useridParam, setNumberInSeriesParam });
                }
            }
            catch (Exception ex)
            {
                // Only an error whose message names IDX_ZO_TYP_KOD_BUFOR is retried, by recursing
                // with repeatNo decremented. Once repeatNo reaches 0, or for any other error, the
                // original exception is rethrown.
                if (ex.Message.Contains("IDX_ZO_TYP_KOD_BUFOR"))
                {
                    if (repeatNo > 0)
                    {
                        SetForeignOrderDocumentIssued(id, userId, repeatNo - 1, setNumberInSeries);
                    }
                    else
                    {
                        throw;
                    }
                }
                else
                {
                    throw;
                }
            }
        }
        public bool ForeignOrderUsePeriodicPrice(int idForeignOrder, DateTime? date)
        {
            // A missing date becomes SqlDateTime.MinValue, so the query always receives a valid
            // SQL datetime parameter.
            if (!date.HasValue || ((SqlDateTime)date.Value) < SqlDateTime.MinValue)
            {
                date = SqlDateTime.MinValue.Value;
            }

            using (var ctx = new TradeDbContext())
            {
                // True when at least one position of the order (zp.super) has a product with a
                // price in an active CK whose date range contains the date. A null dataod or
                // datado bound counts as open, because IsNull substitutes the date itself.
                var result = ((IDatabaseWrapper)ctx.Database).SqlQuery<IsDocumentSerieResult>(@"select top 1 1 as Ok 
                        from HM.zp
                        inner join HM.CN on cn.idpm = zp.idtw
                        inner join HM.CK on CK.id = CN.idck and CK.aktywny = 1 and @date between IsNull(CK.dataod, @date) and IsNull(CK.datado, @date) 
                        where zp.super = @id", new object[] {
                            new SqlParameter("date", SqlDbType.DateTime)
                            {
                                Value = date
                            },
                            new SqlParameter("id", SqlDbType.Int)
                            {
                                Value = idForeignOrder
                            }}).ToList().Any();

                return result;
            }
        }

        public List<KsefRelatedForeginOrder> GetAllRelatedForeginOrdersForSaleDocument(int saleDocumentId)
        {
            using (var ctx = new TradeDbContext())
            {
                // The table-valued function's columns are aliased to Number and Date so they map
                // onto KsefRelatedForeginOrder properties.
                var sqlText = @"SELECT [Id], [DocumentCode] AS [Number], [DateW] AS [Date] FROM HM.ft_GetAllRelatedForeginOrdersForSaleDocument(@cSaleDocId) ";
                object[] parameters = {
                            new SqlParameter("@cSaleDocId", saleDocumentId)
                };

                var list = ctx.Database.SqlQuery<KsefRelatedForeginOrder>(sqlText, parameters).ToList();
                return list;
            }
        }

        public bool ExistsDocumentWithLaterIssueDate(DateTime issueDate, string documentNumerationShortcut)
        {
            using (var ctx = tradeDbContextFactory.Create())
            {
                // Checks only issued documents (IsNotIssued == 0) in the same numeration that have
                // a non-null issue date strictly after the given one.
                return ctx.Set<OrderDocument>()
                    .Any(d => d.IsNotIssued == 0 && d.NumerationShortcut == documentNumerationShortcut
                        && d.IssueDate != null && d.IssueDate > issueDate);
            }
        }

        public List<ExtendedDataDBO> GetForeignOrderElementOfSetExtendedData(int elementOfSetCount, int foreignOrderId, int foreignOrderPositionId)
        {
            // Starts as an empty list, so any query failure caught below still returns an empty
            // list rather than null.
            var elements = new List<ExtendedDataDBO>();
            
            try
            {
                using (var ctx = new TradeDbContext())
                {
                    // A set's elements are the flagged rows (flag bit 0x4000) whose lp lies after
                    // the given position and before the next unflagged row of the same order, or
                    // below 32767 when none follows. For example, with the position at lp 3,
                    // flagged rows at lp 4 and 5, and an unflagged row at lp 6, elements 4 and 5
                    // are returned, capped at @top rows. ForSettlement is the element's walBrutto
                    // minus the summed walBrutto of linked DP rows, with unlinked rows counting as
                    // 0.
                    var sqlText = @" SELECT TOP(@top) ZP.id AS Id, CAST(ZP.cena AS DECIMAL(35, 15)) AS Price, CAST(ZP.walBrutto - SUM(ISNULL(DP.walBrutto, 0)) AS DECIMAL(24, 2)) AS ForSettlement " 
                        + " FROM HM.ZP "
                        + " LEFT OUTER JOIN HM.AdvanceInvoiceSettlementForeignOrder AS ai ON ZP.id = ai.ZpId "
                        + " LEFT OUTER JOIN HM.DP ON ai.DpId = DP.id "
                        + " WHERE ZP.super = @super AND ZP.id >= @id AND ZP.flag & 0x4000 = 0x4000 "
                        + " AND ZP.lp > (SELECT lp FROM HM.ZP WHERE id = @id) "
                        + " AND ZP.lp < ISNULL((SELECT TOP 1 lp FROM HM.ZP WHERE id > @id AND super = @super AND flag & 0x4000 = 0 ORDER BY lp ASC), 32767) "
                        + " GROUP BY ZP.id, ZP.lp, ZP.cena, ZP.walBrutto "
                        + " ORDER BY ZP.lp ASC";

                    object[] parameters = { new SqlParameter("top", elementOfSetCount), new SqlParameter("super", foreignOrderId), new SqlParameter("id", foreignOrderPositionId) };
                    elements = ctx.Database.SqlQuery<ExtendedDataDBO>(sqlText, parameters).ToList();
                }
            }
            catch (Exception)
            {
                //nie udało się został(y) znaleziony(e) jednostkow(e) zamówionych składników kompletu
            }

            return elements;
        }

        public List<ForeignOrderSetElementsDBO> GetForeignOrderSetElementsData(int foreignOrderId, int foreignOrderPositionId)
        {
            // Any exception leaves this empty list as the result.
            var elements = new List<ForeignOrderSetElementsDBO>();

            try
            {
                using (var ctx = new TradeDbContext())
                {
                    // Uses the same lp window as the extended-data query above, without the row
                    // limit or the settlement join; a null idtw is reported as product id 0.
                    var sqlText = @" SELECT ISNULL(idtw, 0) AS ProductId, opis AS Name, jmwp AS UnitOfMeasure, ilosc AS Amount " 
                        + " FROM HM.ZP "
                        + " WHERE super = @super AND id >= @id AND flag & 0x4000 = 0x4000 "
                        + " AND lp > (SELECT lp FROM HM.ZP WHERE id = @id) "
                        + " AND lp < ISNULL((SELECT TOP 1 lp FROM HM.ZP WHERE id > @id AND super = @super AND flag & 0x4000 = 0 ORDER BY lp ASC), 32767) "
                        + " ORDER BY lp ASC";

                    object[] parameters = { new SqlParameter("super", foreignOrderId), new SqlParameter("id", foreignOrderPositionId) };
                    elements = ctx.Database.SqlQuery<ForeignOrderSetElementsDBO>(sqlText, parameters).ToList();
                }
            }
            catch (Exception)
            {
                //nie udało się został(y) znaleziony(e) jednostkow(e) zamówionych składników kompletu
            }

            return elements;
        }

        public List<ForeginOrderCustomFieldsValuesDBO> GetForeginOrderDocumentCustomFieldsValues(IEnumerable<int> documentIdList, int? customField1Id, int? customField2Id)
        {
            // When neither custom field is requested, an empty list is returned without touching
            // the database.
            if (customField1Id == null && customField2Id == null)
            {
                return new List<ForeginOrderCustomFieldsValuesDBO>();
            }

            // The ids are passed as a table-valued parameter of type HM.IntListTypeUnique, so the
            // list can be any length and travels in a single call.
            DataTable idDataTable = new DataTable();
            idDataTable.Columns.Add("Id", typeof(int));
            foreach (int id in documentIdList)
            {
                idDataTable.Rows.Add(id);
            }

            using (var ctx = new TradeDbContext())
            {
                var parIdList = new SqlParameter()
                {
                    ParameterName = "@IdList",
                    SqlDbType = SqlDbType.Structured,
                    TypeName = "HM.IntListTypeUnique",
                    Value = idDataTable
                };

                // A null custom field id is sent as DBNull so the procedure receives a SQL NULL
                // for it.
                var par2 = new SqlParameter()
                {
                    ParameterName = "@customField1Id",
                    SqlDbType = SqlDbType.Int,
                    Value = customField1Id != null ? customField1Id.Value : (object)DBNull.Value,
                };

                var par3 = new SqlParameter()
                {
                    ParameterName = "@customField2Id",
                    SqlDbType = SqlDbType.Int,
                    Value = customField2Id != null ? customField2Id.Value : (object)DBNull.Value,
                };

                string query = "EXEC HM.GetForeginOrderDocumentCustomFieldsValues @IdList, @customField1Id, @customField2Id";

                return ctx.Database.SqlQuery<ForeginOrderCustomFieldsValuesDBO>(query, parIdList, par2, par3).ToList();
            }
        }
    }
}
