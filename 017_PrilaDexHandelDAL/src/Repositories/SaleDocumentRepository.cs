/*
 * Reads and updates sale documents and their related data: document headers, positions,
 * contractors, addresses, payments, corrections, advance invoices, reservations and application
 * locks. Most methods open a short-lived context from the injected factory, run one Entity
 * Framework query or raw SQL command, and dispose the context before returning. A few create a
 * TradeDbContext directly, and a few take a context from the caller's WorkingContext. Scalar
 * answers from SQL functions and procedures come back through output parameters. Lock methods
 * share one LockContext per WorkingContext, so locks taken there are released through that same
 * context.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using PrilaDex.Common.Application;
using PrilaDex.Handel.BusinessLayer.DTO;
using PrilaDex.Handel.Dal.Entities;
using PrilaDex.Handel.Dal.EFExtensions;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.DTO.DbLocks;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Enums.DbLocks;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Interfaces.Navigators;

namespace PrilaDex.Handel.Dal.Repositories
{
	public class SaleDocumentRepository : ISaleDocumentRepository
	{
		private readonly IContractorsNavigator _contractors;
		private readonly ISalePositionRepository _salePositionRepository;
		private readonly ITradeDbContextFactory _tradeDbContextFactory;

		public SaleDocumentRepository(ITradeDbContextFactory tradeDbContextFactory, IContractorsNavigator contractors, ISalePositionRepository salePositionRepository)
		{
			_tradeDbContextFactory = tradeDbContextFactory;
			_contractors = contractors;
			_salePositionRepository = salePositionRepository;
		}

		public decimal? GetDocumentAmountToPay(int saleDocumentId)
		{
			using (var dbContext = _tradeDbContextFactory.Create())
			{
				// Find looks in the context's tracked entities before querying the database, and
				// returns null when no row has this key, which gives a null amount.
				var saleDocument = dbContext.SaleDocumentsDto.Find(saleDocumentId);
				return saleDocument?.AmountToPay;
			}
		}

		public IQueryable<SaleDocumentDBO> GetQueryable(WorkingContext ctx)
		{
			// The context is resolved from, or first created in, the caller's WorkingContext and
			// is not disposed here, so the returned query can be composed and enumerated after
			// this method returns. AsNoTracking keeps the loaded documents out of change tracking.
			return ctx.Resolve<TradeDbContext>(() => new TradeDbContext())
					  .Set<SaleDocumentDBO>()
					  .AsNoTracking();
		}

		public SaleDocumentDBO Get(int saleDocumentId)
		{
			using (var dbContext = _tradeDbContextFactory.Create())
			{
				// Only the address and contractor navigations are included here; positions are
				// loaded by the separate query below.
				var document = dbContext.Set<SaleDocumentDBO>()
										.Include(d => d.ContractorAddress)
										.Include(d => d.Contractor)
										.Include(d => d.ReceiverAddress)
										.Where(d => d.Id == saleDocumentId)
										.FirstOrDefault();

				if (document == null)
				{
					return null;
				}

				//załadowanie pozycji
				dbContext.Set<SalePositionDBO>()
						 .Include(pos => pos.Product)
						 .Where(pos => pos.DocumentId == document.Id)
						 .ToList();
				// The list from the previous query is discarded on purpose: the context tracks
				// those positions and attaches them to document.Positions through relationship
				// fixup. Marking the collection loaded stops a later access, after the context is
				// disposed, from trying to load it again.
				dbContext.Entry(document)
						 .Collection(d => d.Positions)
						 .IsLoaded = true;

				this.RenumeratePositions(document);

				return document;
			}
		}

		/// <summary>
		/// Reorders positions by their stored OrdinalNumber and renumbers them 1..n in that order,
		/// so gaps and repeats disappear. For example, stored numbers 3, 7, 7 become 1, 2, 3, and
		/// the two sevens keep their current order because OrderBy is stable. A null Positions
		/// collection is left untouched.
		/// </summary>
		private void RenumeratePositions(SaleDocumentDBO document)
		{
			short ordinalNumber = 0;
			var orderedPositions = document.Positions?.OrderBy(p => p.OrdinalNumber);
			if (orderedPositions != null)
			{
				foreach (var p in orderedPositions)
				{
					p.OrdinalNumber = ++ordinalNumber;
				}
			}
		}


		public SaleDocumentNew GetSaleDocumentNewById(int saleDocumentId)
		{

			// Any exception inside the try gives null. That includes the NullReferenceException
			// raised when Find returns no document and doc.BuyerId is read.
			try
			{
				using (var dbContext = _tradeDbContextFactory.Create())
				{
					// Pobierz dokument do pamięci
					var doc = dbContext.SaleDocumentsDto.Find(saleDocumentId);
					// Pobierz pozycje do pamięci
					var positions = _salePositionRepository.GetSalePositionsByDocumentId(saleDocumentId);
					// Buyer and recipient come from the contractors navigator, but addresses are
					// read through this same context. Each part is filled only when its id on the
					// document is set.
					var saleDoc = new SaleDocumentNew
					{
						Document = doc, // info o dokumencie
						Positions = positions // pozycje dokumentu
					};
					// Kontrahent
					if (doc.BuyerId != null) saleDoc.Buyer = _contractors.GetContractor(doc.BuyerId.Value);
					// Odbiorca
					if (doc.RecipientId != null) saleDoc.Recipient = _contractors.GetContractor(doc.RecipientId.Value);
					// Adres kontrahenta
					if (doc.BuyerAddressId != null) saleDoc.BuyerAddress = dbContext.Addresses.Find(saleDoc.Document.BuyerAddressId);
					// Adres odbiorcy
					if (doc.DeliveryAddressId != null) saleDoc.RecipientAddress = dbContext.Addresses.Find(saleDoc.Document.DeliveryAddressId);
					return saleDoc;
				}
			}
			catch
			{
			}

			return null;
		}



		public DateTime? GetLatestDocumentIssueDate()
		{
			using (var dbContext = _tradeDbContextFactory.Create())
			{
				var result = new SqlParameter
				{
					ParameterName = "@latestIssueDate",
					DbType = DbType.DateTime,
					Direction = ParameterDirection.Output,
				};

				// The procedure writes the date into the output parameter, which is read only
				// after ExecuteSqlCommand returns.
				dbContext.Database.ExecuteSqlCommand("exec HM.GetLatestDocumentIssueDate @latestIssueDate OUT",
					result);

				return Convert.ToDateTime(result.Value);
			}
		}

		public bool IsExistsDocumentsWithALaterIssueDate(DateTime? issueDate, string documentNumerationShortcut,
			int departmentInSeries)
		{
			// A missing date becomes SqlDateTime.MinValue, the earliest value SQL Server datetime
			// accepts, so the check covers every issue date.
			if (issueDate == null)
			{
				issueDate = SqlDateTime.MinValue.Value;
			}

			using (var dbContext = _tradeDbContextFactory.Create())
			{
				var result = new SqlParameter
				{
					ParameterName = "@result",
					DbType = DbType.Boolean,
					Direction = ParameterDirection.Output,
				};

				// A null numeration shortcut is sent as an empty string, because a SqlParameter
				// whose Value is null is not sent to the server at all.
				dbContext.Database.ExecuteSqlCommand(
					"SELECT @result = [HM].[IsExistsDocumentsWithALaterIssueDate](@issueDate, @documentNumerationShortcut, @departmentInSeries)",
					new SqlParameter("@issueDate", issueDate),
					new SqlParameter("@documentNumerationShortcut", documentNumerationShortcut ?? string.Empty),
					new SqlParameter("@departmentInSeries", departmentInSeries),
					result);

				return Convert.ToBoolean(result.Value);
			}
		}

		/// <summary>
		/// Returns only the header record, with no positions or contractors. Any exception, such as
		/// a failed connection, gives null instead of being rethrown.
		/// </summary>
		public SaleDocumentDTO GetSaleDocumentWithoutPosById(int saleDocumentId)
		{
			try
			{
				using (var dbContext = _tradeDbContextFactory.Create())
				{
					// Pobierz dokument do pamięci
					var doc = dbContext.SaleDocumentsDto.Find(saleDocumentId);
					// Zwróć dokument
					return doc;
				}
			}
			catch
			{
			}

			return null;
		}


		public List<object> GetSaleDocumentPositionClassificationsDimensionsValues(int saleDocumentId)
		{
			using (var dbContext = _tradeDbContextFactory.Create())
			{
				// One row is returned per position (DP.SUPER equals the document id).
				// Classification columns come from a left join, so a position with no
				// classification still appears with those columns empty.
				return dbContext.MakeDynamicListFromSql(@"  SELECT 
                      DK.KOD
                      ,DP.SUPER
                      ,DP.ID
                      ,DKPC.*
                 FROM HM.DK DK
                 INNER JOIN HM.DP DP ON DK.ID = DP.SUPER
                 LEFT JOIN [sscommon].HMF_SalesInvoicePositionClassification DKPC ON DP.id = DKPC.ElementId
                 WHERE DP.SUPER = @a",
					new Dictionary<string, object>
					{
						{"a", saleDocumentId},
					}).ToList();
			}
		}

		public List<object> GetSaleDocumentClassificationsDimensionsValues(int saleDocumentId)
		{
			using (var dbContext = _tradeDbContextFactory.Create())
			{
				// The document id is matched against ElementId in the header classification table.
				// The result is a list of dynamic rows whose shape follows the table's columns.
				return dbContext.MakeDynamicListFromSql(
					@"SELECT * FROM [sscommon].[HMF_SalesInvoiceClassification] WHERE ElementId=@a",
					new Dictionary<string, object>
					{
						{"a", saleDocumentId},
					}).ToList();
			}
		}

		/// <summary>
		/// Returns a lock object only when CreateAppLock grants the lock on this document's DK
		/// resource in the requested mode. Otherwise it returns null, and the caller must check for
		/// null before relying on the lock.
		/// </summary>
		public IAppLock GetSaleDocumentLock(WorkingContext workingContext, int documentId, LockModes lockMode = LockModes.Exclusive)
		{
			var lockContext = workingContext.Resolve<LockContext>(() => new LockContext());

			if (lockContext.CreateAppLock(Tables.DK, documentId, lockMode))
			{
				return new SaleDocumentLock(documentId, 1, lockMode);
			}

			return null;
		}

		/// <summary>
		/// Works the same way as the sale document lock, but on the PN resource of the connected
		/// due document.
		/// </summary>
		public IAppLock GetConnectedDueDocumentLock(WorkingContext workingContext, int dueDocumentId, LockModes lockMode = LockModes.Exclusive)
		{
			var lockContext = workingContext.Resolve<LockContext>(() => new LockContext());

			if (lockContext.CreateAppLock(Tables.PN, dueDocumentId, lockMode))
			{
				return new PaymentDocumentLock(dueDocumentId, 1, lockMode);
			}

			return null;
		}

		/// <summary>
		/// Null entries are skipped, and so are locks of any type other than the two lock classes
		/// created above. Each lock is released in the mode it records, through the LockContext
		/// held by the WorkingContext.
		/// </summary>
		public void ReleaseSaleDocumentLocks(WorkingContext workingContext, IEnumerable<IAppLock> appLocks)
		{
			var lockContext = workingContext.Resolve<LockContext>(() => new LockContext());

			foreach (var appLock in appLocks)
			{
				if (appLock == null)
				{
					continue;
				}

				if (appLock is SaleDocumentLock || appLock is PaymentDocumentLock)
				{
					lockContext.ReleaseAppLock(appLock.ResourceType, appLock.ResourceId, appLock.LockMode);
				}
			}
		}

		/// <summary>
		/// Reads the document row from the documents view with raw SQL, so the result reflects the
		/// current database state. No navigation properties or positions are loaded.
		/// </summary>
		public SaleDocumentDBO GetSaleDocumentCurrentData(int id)
		{
			using (var dbContext = _tradeDbContextFactory.Create())
			{
				return dbContext.Database
					.SqlQuery<SaleDocumentDBO>(
						"SELECT * FROM [HM].[dbo_SaleDocumentsView] WHERE id= @p0",
						new SqlParameter("p0", id))
					.ToList()
					.FirstOrDefault();
			}
		}

		/// <summary>
		/// Gives null when no view row matches the id, because FirstOrDefault of an empty list of
		/// int? is null. The same holds when ContractorId in the row is null.
		/// </summary>
		public int? GetContractorForDocument(int id)
		{
			using (var dbContext = _tradeDbContextFactory.Create())
			{
				return
					dbContext.Database
						.SqlQuery<int?>(
							"SELECT ContractorId FROM [HM].[dbo_SaleDocumentsView] WHERE id= @p0",
							new SqlParameter("p0", id))
						.ToList()
						.FirstOrDefault();
			}
		}

		public int? GetReceiverForDocument(int id)
		{
			using (var dbContext = _tradeDbContextFactory.Create())
			{
				return
					dbContext.Database
						.SqlQuery<int?>(
							"SELECT ReceiverId FROM [HM].[dbo_SaleDocumentsView] WHERE id= @p0",
							new SqlParameter("p0", id))
						.ToList()
						.FirstOrDefault();
			}
		}

		/// <summary>
		/// Picks the latest document with an id below correctionId from three candidate sets:
		/// documents whose CorrectedDocumentId is the corrected document, documents linked to it
		/// through ZZ rows, and the corrected document itself. For example, with corrected document
		/// 100 and corrections 120 and 130, correctionId 130 gives 120 and correctionId 120 gives
		/// 100.
		/// </summary>
		public SaleDocumentDBO GetPreviousDocumentForCorrection(int correctionId, int correctedDocId)
		{
			using (var dbContext = _tradeDbContextFactory.Create())
			{
				return
					dbContext.Database
						.SqlQuery<SaleDocumentDBO>(
							@"SELECT * FROM [HM].[dbo_SaleDocumentsView] WHERE ( CorrectedDocumentId = @correctedDocId
                                                              OR Id IN 
                                                              ( 
														      SELECT DISTINCT ZZ.id1
														      FROM hm.ZZ
														      WHERE ZZ.typ = 201 AND ZZ.baza1 = 16 AND ZZ.baza2 = 16 AND ZZ.id2 = @correctedDocId 
														      )
                                                              OR Id = @correctedDocId)
															  AND id < @correctionId ORDER BY id DESC",
							new SqlParameter("correctionId", correctionId),
							new SqlParameter("correctedDocId", correctedDocId))
						.ToList()
						.FirstOrDefault();
			}
		}

		/// <summary>
		/// Adds up ropn.wartosc across all PN rows whose dkid is this document. When no rows exist,
		/// the query returns nothing and the sum stays 0.0.
		/// </summary>
		public double GetDocumentPaymentsSum(int documentId)
		{
			var sum = 0.0;
			using (var dbContext = new TradeDbContext())
			{
				var result = dbContext.Database.SqlQuery<double>(
					@" SELECT SUM(ropn.wartosc) documentPaymentsSum 
                       FROM [HM].[PN] pn INNER JOIN [HM].[ROPN] ropn ON pn.id = ropn.id2
                       GROUP BY pn.dkid 
                       HAVING pn.dkid = @p0",
					new SqlParameter("p0", documentId))
					.ToList();
				if (result.Any())
					sum = result[0];
			}

			return sum;
		}

		/// <summary>
		/// Returns the id of the first PN row for this document whose subtyp is in the range 58 to
		/// 67, or 0 when there is none. The query has no ORDER BY, so with several matches the row
		/// returned is whichever the server yields first.
		/// </summary>
		public int GetConnectedDueDocumentId(int documentId)
		{
			int dueDocumentId = 0;
			using (var dbContext = new TradeDbContext())
			{
				var result = dbContext.Database.SqlQuery<int>(
					@" SELECT id as dueDocumentId 
                       FROM [HM].[PN]
                       WHERE subtyp between 58 and 67 and dkid = @p0
                       ",
					new SqlParameter("p0", documentId))
					.ToList();
				if (result.Any())
					dueDocumentId = result[0];
			}
			return dueDocumentId;
		}

		/// <summary>
		/// Each settlement comes with its warehouse delivery included. On any exception the message
		/// is written to the console and the method returns null, so callers see null rather than
		/// an empty list.
		/// </summary>
		public IList<DocumentReservationSettlementDBO> GetCartPositionReservations(Guid positionGuid)
		{
			try
			{
				using (var dbContext = _tradeDbContextFactory.Create())
				{
					return dbContext.DocumentReservationSettlementDBO
									.Include(s => s.WarehouseDelivery)
									.Where(s => s.SalePositionGuid == positionGuid)
									.ToList();
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
			}

			return null;
		}

		/// <summary>
		/// Takes the first row of the table function's result, or null when the function returns no
		/// rows.
		/// </summary>
		public GetContractorSettlementsResult GetContractorSettlements(int ContractorId, int typKh)
		{
			using (var dbContext = new TradeDbContext())
			{
				return dbContext.Database
					.SqlQuery<GetContractorSettlementsResult>("select Receivables, Liabilities, Payments, Withdrawals from HM.hm_ContractorSettlements(@ContractorId, @typKh)",
					new SqlParameter("ContractorId", SqlDbType.Int) { Value = ContractorId },
					new SqlParameter("typKh", SqlDbType.Int) { Value = typKh })
					.ToList()
					.FirstOrDefault();
			}
		}

		public int GetCorrectionFromBuff(int docId)
		{
			using (var dbContext = new TradeDbContext())
			{
				// The parameter receives the procedure's return value through the "exec @ret =
				// ..." form, not a SELECT result.
				var result = new SqlParameter("ret", SqlDbType.Int)
				{
					Direction = ParameterDirection.Output
				};
				dbContext.Database.ExecuteSqlCommand("exec @ret = hm.hm_DkUtilsIsExistKorektyInBuforDk @docid",
					result,
					new SqlParameter("docid", SqlDbType.Int) { Value = docId });
				return Convert.ToInt32(result.Value);
			}
		}

		/// <summary>
		/// Null or empty input returns an empty list without touching the database.
		/// </summary>
		public IList<CorrectionDocumentValidationResultDBO> ValidateDocumentsForCorrection(IList<int> documentIds, string mode)
		{
			if (documentIds == null || documentIds.Count == 0)
			{
				return new List<CorrectionDocumentValidationResultDBO>();
			}

			// Non-positive ids and duplicates are removed before the call. For example, [5, 0, 5,
			// -2, 9] becomes [5, 9], and an input with no positive id also returns an empty list.
			var normalizedDocumentIds = documentIds
				.Where(documentId => documentId > 0)
				.Distinct()
				.ToList();
			if (normalizedDocumentIds.Count == 0)
			{
				return new List<CorrectionDocumentValidationResultDBO>();
			}

			var table = CreateDocumentIdsTable(normalizedDocumentIds);
			using (var dbContext = _tradeDbContextFactory.Create())
			{
				// The ids travel as a table-valued parameter, so the table built below must match
				// the column layout of HM.IntListType.
				var result = dbContext.Database
					.SqlQuery<CorrectionDocumentValidationResultDBO>(
						"[HM].[ValidateDocumentsForCorrection] @mode, @documentIds",
						new SqlParameter("mode", SqlDbType.NVarChar) { Value = mode ?? string.Empty },
						new SqlParameter("documentIds", SqlDbType.Structured) { TypeName = "HM.IntListType", Value = table })
					.ToList();

				return result;
			}
		}

		/// <summary>
		/// Builds a single-column int table named Id, one row per id, in the order given.
		/// </summary>
		private static DataTable CreateDocumentIdsTable(IEnumerable<int> documentIds)
		{
			var table = new DataTable();
			table.Columns.Add("Id", typeof(int));

			foreach (var documentId in documentIds)
			{
				table.Rows.Add(documentId);
			}

			return table;
		}

		public SaleDocumentEInvoiceInformationDBO GetSaleDocumentEInvoiceInformation(Guid guid)
		{
			using (var dbContext = _tradeDbContextFactory.Create())
			{
				// Calls the procedure with the document's guid and gives null when it returns no
				// rows.
				var result = dbContext.Database
					.SqlQuery<SaleDocumentEInvoiceInformationDBO>(
						@"[HM].[hmf_GetSaleDocumentEInvoiceInformation] @saleDocumentGuid",
						new SqlParameter("saleDocumentGuid", SqlDbType.UniqueIdentifier) { Value = guid })
					.FirstOrDefault();

				return result;
			}
		}

		public bool CheckReservationsInWarehousesToWhichTheUserHasNoRights(int docId, int currentUserId)
		{

			using (var dbContext = _tradeDbContextFactory.Create())
			{
				// Counts reservation rows (RZ) of this document whose warehouse has no
				// UserRightsToWarehouses row for the user. The left join leaves urtw.WarehouseId
				// null exactly for those warehouses.
				var sql = @" SELECT @result = COUNT(RZ.idtw)
                           FROM HM.DK
                             INNER JOIN HM.RZ ON DK.id = RZ.iddokrz AND RZ.bazadokrz = 16
                             LEFT OUTER JOIN HM.UserRightsToWarehouses AS urtw ON RZ.magazyn = urtw.WarehouseId AND urtw.UserId = @currentUserId
                           WHERE DK.id = @docId AND urtw.WarehouseId IS NULL";

				var result = new SqlParameter
				{
					ParameterName = "@result",
					SqlDbType = SqlDbType.Int,
					Direction = ParameterDirection.Output,
				};

				dbContext.Database.ExecuteSqlCommand(sql, result, new SqlParameter("docId", SqlDbType.Int) { Value = docId }, new SqlParameter("currentUserId", SqlDbType.Int) { Value = currentUserId });

				// COUNT always returns a number, so the output value is an int and the method
				// returns true when at least one reservation falls outside the user's warehouses.
				return (int)result.Value > 0;
			}
		}

		public bool SaleDocumentUsePeriodicPrice(int documentId, DateTime? forDay)
		{
			// A missing date, or one earlier than SQL Server datetime allows, is replaced by
			// SqlDateTime.MinValue.
			if (forDay == null || forDay.Value < SqlDateTime.MinValue)
			{
				forDay = SqlDateTime.MinValue.Value;
			}

			// IsNull(CK.dataod, @date) and IsNull(CK.datado, @date) treat a missing start or end
			// date as open, so a price list with no dates matches any day.
			var sql = @"select top 1 1 as Ok 
                        from HM.DP p
                        inner join HM.CN on cn.idpm = p.idtw
                        inner
                        join HM.CK on CK.id = CN.idck and CK.aktywny = 1 and @date between IsNull(CK.dataod, @date) and IsNull(CK.datado, @date)
                        where p.super = @id";

			using (var dbContext = new TradeDbContext())
			{
				var res = dbContext.Database.SqlQuery<IsDocumentSerieResult>(sql,
					new SqlParameter("date", SqlDbType.DateTime) { Value = forDay },
					new SqlParameter("id", SqlDbType.Int) { Value = documentId })
					.ToList();
				// Only whether a row exists matters; the selected value is not read.
				return res.Any();
			}
		}

		public IList<(int forOrderPositionId, decimal valueGross)> GetAdvancePaymentAmountForSaleDocument(int documentId)
		{
			using (var dbContext = _tradeDbContextFactory.Create())
			{
				// A null ForSettlement from the procedure becomes zero in the returned pair.
				return dbContext.Database.SqlQuery<ReadAdvancePaymentAmountForSaleDocumentDto>("[HM].[ReadAdvancePaymentAmountForSaleDocument] @docId",
					new SqlParameter("docId", SqlDbType.Int) { Value = documentId })
					.Select(x => (x.ZpId, x.ForSettlement.HasValue ? x.ForSettlement.Value : Decimal.Zero)).ToList();
			}
		}

		public (decimal?, decimal?) GetForSettlementForEditedAdvanceInvoicePosition(int documentId, int foreingOrderDocumentId)
		{
			using (var dbContext = _tradeDbContextFactory.Create())
			{
				// Both amounts are read from the row matching the given order id in the table
				// function's output for this document.
				var result = dbContext.Database.SqlQuery<ReadAdvancePaymentAmountForSaleDocumentDto>("select ForSettlement, ForSettlementPLN from HM.ft_AdvanceInvoicePositionForSettlement(@DkId) where ZpId = @ZpId",
					new SqlParameter("DkId", SqlDbType.Int) { Value = documentId },
					new SqlParameter("ZpId", SqlDbType.Int) { Value = foreingOrderDocumentId })
					.ToList();
				return (result?.FirstOrDefault()?.ForSettlement.Value, result?.FirstOrDefault()?.ForSettlementPLN.Value);
			}
		}

		public IList<(string, string)> GetAdvanceInvoiceSettlementDocumentsForSaleDocument(int documentId)
		{
			using (var dbContext = _tradeDbContextFactory.Create())
			{

				// Lists each distinct number and KSeF number pair of the advance invoices settled
				// against this document's positions. Settlements with a ValueGross of zero are
				// skipped.
				var sql = @"select zdk.kod as DocumentNumber, zdk.numberKsef as DocumentKsefNumber
                        FROM HM.DP dp
	                    JOIN HM.AdvanceInvoiceSettlementSaleDocument s on s.SaleDocumentDpId = dp.id AND s.ValueGross <> 0
	                    JOIN HM.DP zdp on zdp.id = s.AdvanceInvoiceDpId
	                    JOIN HM.DK zdk on zdk.id = zdp.super
                        WHERE dp.super = @docId
	                    group by zdk.kod, zdk.numberKsef";

				return dbContext.Database.SqlQuery<AdvanceInvoiceSettlementDocumentsForSaleDocument>(sql,
						new SqlParameter("docId", SqlDbType.Int) { Value = documentId })
					.Select(x => (x.DocumentNumber, x.DocumentKsefNumber)).ToList();
			}
		}

		public IList<(string, string)> GetPreviousAdvanceInvoices(int foreignOrderId, int advanceInvoiceId)
		{
			using (var dbContext = _tradeDbContextFactory.Create())
			{

				// Returns advance invoices linked to the order through ZZ rows whose ids are lower
				// than the current advance invoice, so only invoices before it are listed.
				var sql = @"SELECT ZZ.kod2 AS DocumentNumber, DK.numberKsef AS DocumentKsefNumber
                        FROM HM.ZZ
	                         INNER JOIN HM.DK ON ZZ.id2 = DK.id
                       WHERE ZZ.typ = 157 AND ZZ.baza1 = 45 AND ZZ.id1 = @foreignOrderId AND ZZ.baza2 = 16 AND ZZ.id2 < @advanceInvoiceId";

				return dbContext.Database.SqlQuery<PreviousAdvanceInvoices>(sql,
						new SqlParameter("foreignOrderId", SqlDbType.Int) { Value = foreignOrderId }, new SqlParameter("advanceInvoiceId", SqlDbType.Int) { Value = advanceInvoiceId })
					.Select(x => (x.DocumentNumber, x.DocumentKsefNumber)).ToList();
			}
		}

		/// <summary>
		/// SqlQuery maps result columns to these properties by name, so property names must match
		/// the column aliases of the queries that use this class.
		/// </summary>
		private class ReadAdvancePaymentAmountForSaleDocumentDto
		{
			public int ZpId { get; set; }
			public decimal? ForSettlement { get; set; }
			public decimal? ForSettlementPLN { get; set; }
		}

		private class AdvanceInvoiceSettlementDocumentsForSaleDocument
		{
			public string DocumentNumber { get; set; }
			public string DocumentKsefNumber { get; set; }
		}
		
		private class PreviousAdvanceInvoices
		{
			public string DocumentNumber { get; set; }
			public string DocumentKsefNumber { get; set; }
		}

		public Guid? GetGuidEarchNumberKsefByDocumentId(int documentId)
		{

			using (var dbContext = _tradeDbContextFactory.Create())
			{
				// Gives null both when no DK row has this id and when guidEarch is null in the
				// row.
				return dbContext.Database
					.SqlQuery<Guid?>(
						"SELECT guidEarch FROM HM.DK WHERE id = @docId",
						new SqlParameter("docId", SqlDbType.Int) { Value = documentId })
					.FirstOrDefault();
			}
		}

		public void SetSaleDocumentIssued(int id, int userId, bool setNumberInSeries)
		{
			// Starts issuing with a retry budget of 5, which allows up to six attempts in total.
			SetSaleDocumentIssued(id, userId, 5, setNumberInSeries);
		}

		/// <summary>
		/// The using block ends before the catch runs, so each retry opens a new context and does
		/// not reuse the one that failed.
		/// </summary>
		private void SetSaleDocumentIssued(int id, int userId, int repeatNo, bool setNumberInSeries)
		{
			try
			{
				using (var dbContext = _tradeDbContextFactory.Create())
				{
					var pId = new SqlParameter
					{
						ParameterName = "@id",
						DbType = DbType.Int32,
						Direction = ParameterDirection.Input,
						Value = id
					};

					var pUserId = new SqlParameter
					{
						ParameterName = "@userId",
						DbType = DbType.Int32,
						Direction = ParameterDirection.Input,
						Value = userId
					};


					var pSetNumberInSeries = new SqlParameter
					{
						ParameterName = "@setNumberInSeries",
						DbType = DbType.Boolean,
						Direction = ParameterDirection.Input,
						Value = setNumberInSeries
					};


					dbContext.Database.ExecuteSqlCommand("exec HM.SetSaleDocumentIssued @id, @userId, @setNumberInSeries", pId, pUserId, pSetNumberInSeries);
				}
			}
			catch (Exception exception)
			{
				// jeżeli wystąpi błąd naruszenia unikalności (numeracja) to ponowić próbę, tak długo aż wystąpi Maksymalna ilość prób
				if (exception.Message.Contains("IDX_DK_TYP_KOD_BUFOR"))
				{
					// Traced: attempts run with repeatNo 5, 4, 3, 2, 1 and 0, and a failure while
					// repeatNo is 0 rethrows to the caller.
					if (repeatNo > 0)
					{
						SetSaleDocumentIssued(id, userId, (repeatNo - 1), setNumberInSeries);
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

		public DateTime? GetSaleDocumentFullPaidLatestPaymentDate(int saleDocumentId)
		{
			using (var dbContext = _tradeDbContextFactory.Create())
			{
				var result = new SqlParameter
				{
					ParameterName = "@result",
					DbType = DbType.DateTime,
					Direction = ParameterDirection.Output,
				};

				dbContext.Database.ExecuteSqlCommand(
					"SELECT @result = HM.GetSaleDocumentFullPaidLatestPaymentDate(@saleDocumentId)",
					new SqlParameter("@saleDocumentId", saleDocumentId),
					result);

				// A null result from the SQL function arrives as DBNull and is returned as null
				// rather than converted.
				return result != null && result.Value != DBNull.Value ? Convert.ToDateTime(result.Value) : (DateTime?)null;
			}
		}

		public bool IsSaleDocumentFullPaid(int saleDocumentId)
		{
			using (var dbContext = _tradeDbContextFactory.Create())
			{
				var result = new SqlParameter
				{
					ParameterName = "@result",
					DbType = DbType.Boolean,
					Direction = ParameterDirection.Output,
				};

				dbContext.Database.ExecuteSqlCommand(
					"SELECT @result = HM.IsSaleDocumentFullPaid(@saleDocumentId)",
					new SqlParameter("@saleDocumentId", saleDocumentId),
					result);

				// Convert.ToBoolean turns the function's bit result, read from the output
				// parameter, into a bool.
				return Convert.ToBoolean(result.Value);
			}
		}

	}
}
