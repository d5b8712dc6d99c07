/*
 * Generates and checks document numbers in the trade database. GetDocAndSerieNo passes the
 * document's data to the HM.GenerateDocumentNumber procedure and reads the generated code, series
 * number, period and department-in-series back from output parameters. IsDocumentSerie and
 * IsDocumentNo look for another row, with a different ID, that already holds the same series parts
 * or the same full number. Offer documents are queried in hm.OfferDocuments with their own column
 * names, and every other type gets its table from GetTableFromTypeOfDocument. Each call opens and
 * disposes its own context from the injected factory, so calls share no database state.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using PrilaDex.Common.Interfaces.UnityProxy;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.Repositories;

namespace PrilaDex.Handel.Dal.Repositories
{
    [ExcludeFromCodeCoverage]
    public class DocumentNumberRepository : IDocumentNumberRepository
    {
        /// <summary>
        /// Only used to create a short-lived context inside each method; no context outlives a
        /// call.
        /// </summary>
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        public DocumentNumberRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        // ReSharper disable once InconsistentNaming
        public GetDocAndSerieNoResult GetDocAndSerieNo(
            int documentId,
            int documentTypeId,
            string documentNumerationCode,
            int userId,
            int contractorId,
            int departmentId,
            string currency,
            bool isInBuffer,
            DateTime? date,
            int tableId,
            int numberInSeries = 0)
        {
            using (var tradeDbContext = this.tradeDbContextFactory.Create())
            {
                // The procedure always receives a date: null, or anything earlier than
                // SqlDateTime.MinValue (1753-01-01), is raised to that minimum, e.g.
                // DateTime.MinValue (0001-01-01) becomes 1753-01-01, which SQL Server datetime can
                // hold.
                date = date == null || date < (DateTime)SqlDateTime.MinValue ? (DateTime)SqlDateTime.MinValue : date;

                // These four parameters are declared as outputs so the procedure can fill them;
                // code is limited to 40 characters and period is a smallint, which matches the
                // Convert.ToInt16 read later.
                var sqlparam_code = new SqlParameter("code", SqlDbType.VarChar, 40) { Direction = ParameterDirection.Output, Value = string.Empty };
                var sqlparam_numberInSeries = new SqlParameter("numberInSeries", SqlDbType.Int) { Direction = ParameterDirection.Output, Value = numberInSeries };
                var sqlparam_period = new SqlParameter("period", SqlDbType.SmallInt) { Direction = ParameterDirection.Output, Value = 0 };
                var sqlparam_departmentInSeries = new SqlParameter("departmentInSeries", SqlDbType.Int) { Direction = ParameterDirection.Output, Value = 0 };

                // Arguments in the exec text are positional, so their order must follow the
                // procedure's parameter order, while each SqlParameter name must match its @
                // placeholder. A null currency is sent as an empty string, and isInBuffer is sent
                // as byte 0 or 1 for the bit column.
                tradeDbContext.Database.ExecuteSqlCommand(@"exec HM.GenerateDocumentNumber
                        @id_dok,  
                        @DocumentTypeId,
                        @DocumentNumerationCode,
                        @userId,
                        @contractorId,
                        @departmentId,
                        @currency,
                        @buffer,
                        @date,
                        @tableId,
                        @code OUT,
                        @numberInSeries OUT,
                        @period OUT,
                        @departmentInSeries OUT",
                        new SqlParameter("id_dok", SqlDbType.Int) { Value = documentId },
                        new SqlParameter("DocumentTypeId", SqlDbType.Int) { Value = documentTypeId },
                        new SqlParameter("DocumentNumerationCode", SqlDbType.VarChar, 10) { Value = documentNumerationCode },
                        new SqlParameter("userId", SqlDbType.Int) { Value = userId },
                        new SqlParameter("contractorId", SqlDbType.Int) { Value = contractorId },
                        new SqlParameter("departmentId", SqlDbType.Int) { Value = departmentId },
                        new SqlParameter("currency", SqlDbType.VarChar, 3) { Value = currency ?? string.Empty },
                        new SqlParameter("buffer", SqlDbType.Bit) { Value = Convert.ToByte(isInBuffer) },
                        new SqlParameter("date", SqlDbType.Date) { Value = date },
                        new SqlParameter("tableId", SqlDbType.Int) { Value = tableId },
                        sqlparam_code,
                        sqlparam_numberInSeries,
                        sqlparam_period,
                        sqlparam_departmentInSeries);

                // The output parameters are read inside the using block, after ExecuteSqlCommand
                // has returned and filled them.
                return new GetDocAndSerieNoResult
                {
                    SeriesNo = Convert.ToInt32(sqlparam_numberInSeries.Value),
                    DocumentNumber = Convert.ToString(sqlparam_code.Value),
                    Period = Convert.ToInt16(sqlparam_period.Value),
                    DepartmentInSeries = Convert.ToInt32(sqlparam_departmentInSeries.Value)
                };
            }
        }

        /// <summary>
        /// Returns the first other document, excluding row Id, whose series shortcut,
        /// department-in-series, period and series number all equal the given values, or null when
        /// none exists. For example, seria "A", seriaDzial 1, okres 3 and seriaNr 7 match only a
        /// row holding exactly those four values.
        /// </summary>
        public IsDocumentSerieResult IsDocumentSerie(int Id, string seria, int seriaDzial, int okres, int seriaNr, TypeOfDocument typeOfDocument)
        {
            // For offers, InBuffer is the inverse of IsIssued: IsIssued = 1 gives 0, any other
            // value gives 1. Other types read the bufor column cast to bit. Both queries alias
            // their columns DocNo and InBuffer so SqlQuery can map them to the result's properties
            // by name.
            string query = typeOfDocument == TypeOfDocument.OfferDocument 

                ? @"SELECT DocumentNumber DocNo, CONVERT(BIT, IIF(IsIssued = 1, 0, 1)) InBuffer
                    FROM hm.OfferDocuments where DocumentNumerationShortcut = @Seria AND DepartmentInSeries = @SeriaDzial AND [Period] = @Okres AND SeriesNo = @SeriaNr AND ID <> @Id
                    ORDER BY DocumentNumerationShortcut ASC, DepartmentInSeries ASC, [Period] ASC, SeriesNo ASC"
            
                : @"select kod as DocNo, cast(bufor as bit) as InBuffer
                    from HM." + this.GetTableFromTypeOfDocument(typeOfDocument) + @" where seria = @Seria AND seriadzial = @SeriaDzial AND okres = @Okres AND serianr = @SeriaNr and ID<> @Id
                    order by seria ASC, seriadzial ASC, okres ASC, serianr ASC";

            using (var tradeDbContext = this.tradeDbContextFactory.Create())
            {
                // ToList runs the query while the context is still open.
                var results = tradeDbContext.Database.SqlQuery<IsDocumentSerieResult>(query, 
                    new SqlParameter("Seria", SqlDbType.VarChar) { Value = seria },
                    new SqlParameter("SeriaDzial", SqlDbType.Int) { Value = seriaDzial },
                    new SqlParameter("Okres", SqlDbType.Int) { Value = okres },
                    new SqlParameter("SeriaNr", SqlDbType.Int) { Value = seriaNr },
                    new SqlParameter("Id", SqlDbType.Int) { Value = Id }).ToList();

                // Every ORDER BY column is fixed by an equality filter, so the row returned when
                // several match is not decided by that ordering.
                return results.Any() ? results.First() : null;
            }
        }

        /// <summary>
        /// Unlike IsDocumentSerie, this always returns an object: Exist is true when any other row
        /// (ID not equal to Id) has exactly this number.
        /// </summary>
        public IsDocumentNoResult IsDocumentNo(int Id, string docNo, TypeOfDocument typeOfDocument)
        {
            string query = typeOfDocument == TypeOfDocument.OfferDocument

                            ? @"SELECT CONVERT(BIT, 1) Exist, CONVERT(BIT, IIF(IsIssued = 1, 0, 1)) InBuffer FROM hm.OfferDocuments WHERE DocumentNumber = @DocNo AND Id <> @id"

                            : @"select cast(1 as bit) Exist, cast(bufor as bit) InBuffer from HM." + this.GetTableFromTypeOfDocument(typeOfDocument) + @" where kod = @DocNo and ID <> @Id";

            using (var tradeDbContext = this.tradeDbContextFactory.Create())
            {
                var results = tradeDbContext.Database.SqlQuery<IsDocumentNoResult>(query,
                    new SqlParameter("DocNo", SqlDbType.VarChar) { Value = docNo },
                    new SqlParameter("Id", SqlDbType.Int) { Value = Id }).ToList();

                // InBuffer comes from the first matching row and is false when there are no rows.
                return new IsDocumentNoResult
                {
                    Exist = results.Any(),
                    InBuffer = (results.FirstOrDefault()?.InBuffer) ?? false
                };
            }
        }

        /// <summary>
        /// Maps a document type to the HM table name used in the non-offer queries. Sale and
        /// purchase documents share DK. Any other type, including OfferDocument, throws
        /// ArgumentException, but both callers handle offers before reaching this method.
        /// </summary>
        private string GetTableFromTypeOfDocument(TypeOfDocument typeOfDocument)
        {
            switch (typeOfDocument)
            {
                case TypeOfDocument.SaleDocument:
                case TypeOfDocument.PurchaseDocument:
                    return "DK";
                case TypeOfDocument.ForeignOrder:
                    return "ZO";
                case TypeOfDocument.InventoryDocument:
                    return "MG";
                default:
                    throw new ArgumentException("Nieobsługiwany typ dokumentu do wyliczania numeru.");
            }
        }
    }
}
