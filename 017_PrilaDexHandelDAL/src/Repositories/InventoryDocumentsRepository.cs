using PrilaDex.Common.Application;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.Repositories.Inventories;
using PrilaDex.Handel.Interfaces.DTO.DbLocks;
using PrilaDex.Handel.Interfaces.Enums.DbLocks;
using PrilaDex.Handel.Interfaces.Enums;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using PrilaDex.Handel.Dal.EFExtensions;
using PrilaDex.Handel.Dal.Entities;
using System.Data.Entity;

namespace PrilaDex.Handel.Dal.Repositories
{
	/// <summary>
	/// Repozytorium dokumentu zapasu.
	/// </summary>
	public class InventoryDocumentsRepository : IInventoryDocumentsRepository
	{
		readonly ITradeDbContextFactory tradeDbContextFactory;

		public InventoryDocumentsRepository(ITradeDbContextFactory tradeDbContextFactory)
		{
			this.tradeDbContextFactory = tradeDbContextFactory;
		}

		/// <summary>
		/// The caller's working context supplies and owns the shared TradeDbContext, so it is not
		/// disposed here.
		/// </summary>
		public IQueryable<InventoryDocumentDBO> GetQueryable(WorkingContext ctx)
		{
			var dataContext = ctx.Resolve<TradeDbContext>(() => new TradeDbContext());
			// QUE-36836 read only table
			return dataContext.InventoryDocumentsDBO.AsNoTracking();
		}

		/// <summary>
		/// Pobiera dokument zapasu z bazy danych.
		/// </summary>
		/// <param name="inventoryDocumentId">Identyfikator dokumentu zapasu.</param>
		/// <returns>Obiekt dokumenteu zapasu.</returns>
		public InventoryDocumentDBO Get(int inventoryDocumentId)
		{
			InventoryDocumentDBO result;

			using (ITradeDbContext dataContext = tradeDbContextFactory.Create())
			{
				// Pobranie danych dokumentu.
				result = dataContext.InventoryDocumentsDBO
					.Include(d => d.ContractorAddress)
					.Include(d => d.Contractor)
					.Where(d => d.Id == inventoryDocumentId)
					.FirstOrDefault();

				// Pobranie pozycji dokumentu.
				List<InventoryPositionDBO> positions = dataContext.InventoryPosistionsDBO
					.Include(pos => pos.Product)
					.Where(pos => pos.DocumentId == result.Id)
					.ToList();

				// Positions were loaded into the same context, which fixes them up on the
				// document; marking the collection loaded stops lazy loading after the context is
				// disposed.
				dataContext.Entry(result).Collection(d => d.Positions).IsLoaded = true;
			}

			return result;
		}

		/// <summary>
		/// Zwraca kolekcję rozrachunków z dokumentów sprzedaży, dostawami z magazynów na wybrane pozycję dokumentu zapasu.
		/// </summary>
		/// <param name="inventoryPositionId">Identyfikator pozycji dokumentu zapasu</param>
		/// <returns>Kolekcja wynikowych rozrachunkow na podstawie wybranych kryteriów.</returns>
		public IList<InventoryPositionSettlementDBO> GetInventoryPositionSettlements(int inventoryPositionId)
		{
			try
			{
				using (var dataContext = tradeDbContextFactory.Create())
				{
					return dataContext.InventoryPositionSettlementsDBO
						.Include(s => s.WarehouseDelivery)
						.Where(s => s.InventoryPositionId == inventoryPositionId)
						.ToList();
				}
			}
			catch (Exception e)
			{
				// Any failure is only written to the console and the method returns null, so
				// callers must handle null as well as an empty list.
				Console.WriteLine(e.Message);
			}

			return null;
		}

		/// <summary>
		/// Zwraca kolekcję rozrachunków z dokumentów sprzedaży, dostawami z magazynów na wybrane pozycję dokumentu zapasu.
		/// </summary>
		/// <param name="inventoryPositionId">Identyfikator pozycji dokumentu zapasu</param>
		/// <returns>Kolekcja wynikowych rozrachunkow na podstawie wybranych kryteriów.</returns>
		public IList<DocumentReservationSettlementDBO> GetInventoryPositionReservationSettlements(int inventoryPositionId)
		{
			try
			{
				using (var dataContext = tradeDbContextFactory.Create())
				{
					return dataContext.DocumentReservationSettlementDBO
						.Include(s => s.WarehouseDelivery)
						.Where(s => s.InventoryPositionId == inventoryPositionId)
						.ToList();
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
			}

			return null;
		}

		/// <summary>
		/// Zwraca kolekcję rozrachunków rezerwacji z dostawami z magazynów na wybraną pozycję sprzedaży.
		/// </summary>
		/// <param name="positionGuid">Identyfikator (Guid) pozycji sprzedaży</param>
		/// <returns>Kolekcja wynikowych rozrachunkow na podstawie wybranych kryteriów.</returns>
		public IList<DocumentReservationSettlementDBO> GetCartPositionReservations(Guid positionGuid)
		{
			try
			{
				using (var dataContext = tradeDbContextFactory.Create())
				{
					return dataContext.DocumentReservationSettlementDBO
						.Include(s => s.WarehouseDelivery)
						.Where(s => s.SalePositionGuid == positionGuid)
						.ToList();
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
			}

			return null;
		}

		/// <summary>
		/// Zwraca kolekcję dostaw z magazynów na dostawy definiujące zapas.
		/// </summary>
		/// <param name="productId">Identyfikator towaru</param>
		/// <param name="inventoryId">Identyfikator zapasu</param>
		/// <returns>Kolekcja wynikowych rozrachunkow na podstawie wybranych kryteriów.</returns>
		public IList<WarehouseDeliveryDBO> GetProductDeliveriesFromInventory(int productId, int inventoryId)
		{
			try
			{
				using (var dataContext = tradeDbContextFactory.Create())
				{
					// Only deliveries with a nonzero available quantity are returned.
					return dataContext.WarehouseDeliveriesDBO
						.Where(s => s.ProductId == productId && s.InventoryId == inventoryId && s.AvailableQuantity != 0)
						.ToList();
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
			}

			return null;
		}

		/// <summary>
		/// Zwraca listę obiektów klasyfikacji użytych na pozycjach dokumentu zapasu
		/// </summary>
		/// <param name="inventoryDocumentId">Identyfikator dokumentu</param>
		/// <returns>Lista obiektów klasyfikacji</returns>
		public List<dynamic> GetInventoryDocumentPositionClassificationsDimensionsValues(int inventoryDocumentId)
		{
			using (var dataContext = tradeDbContextFactory.Create())
			{
				// The LEFT JOIN keeps positions that have no classification row; their
				// classification columns come back null.
				return dataContext.MakeDynamicListFromSql(@"  SELECT 
                      MG.KOD
                      ,MZ.SUPER
                      ,MZ.ID
                      ,DKPC.*
                 FROM HM.DK DK
                 INNER JOIN HM.DP DP ON DK.ID = DP.SUPER
                 LEFT JOIN [sscommon].HMF_SalesInvoicePositionClassification DKPC ON DP.id = DKPC.ElementId
                 WHERE DP.SUPER = @a",
				new Dictionary<string, object>() { { "a", inventoryDocumentId } }
				).ToList();
			}
		}

		/// <summary>
		/// Zwraca listę obiektów klasyfikacji użytych na pozycjach dokumentu zapasu
		/// </summary>
		/// <param name="inventoryDocumentId">Identyfikator dokumentu</param>
		/// <returns>Lista obiektów klasyfikacji</returns>
		public List<dynamic> GetInventoryDocumentClassificationsDimensionsValues(int inventoryDocumentId)
		{
			using (var dataContext = tradeDbContextFactory.Create())
			{
				return dataContext.MakeDynamicListFromSql(@"SELECT * FROM [sscommon].[HMF_SalesInvoiceClassification] WHERE ElementId=@a",
				new Dictionary<string, object>() { { "a", inventoryDocumentId } }
				).ToList();
			}
		}
		/// <summary>
		/// Pobiera blokadę dokumentu zapasu w bazie danych.
		/// </summary>
		/// <param name="workingContext">Kontekst pracy dla którego wykonywana ma być blokada.</param>
		/// <param name="documentId">Identyfikator (id) blokowanego dokumentu zapasu</param>
		/// <param name="lockMode">Tryb blokady (odczyt/zapis).</param>
		public IAppLock GetInventoryDocumentLock(WorkingContext workingContext, int documentId, LockModes lockMode = LockModes.Exclusive)
		{
			// The lock is taken through the LockContext held by the working context, so it lives
			// as long as that context's connection.
			bool result = workingContext
				.Resolve<LockContext>(() => new LockContext())
				.CreateAppLock(
					Tables.MG,
					(int)documentId,
					lockMode);

			if (result)
			{
				// Null is returned when the lock cannot be taken; callers must check before
				// proceeding.
				return new InventoryDocumentLock(documentId, 1, lockMode);
			}

			return null;
		}

		/// <summary>
		/// Zwalnia listę blokad w bazie danych.
		/// </summary>
		/// <param name="workingContext">Kontekst pracy dla którego wykonywana ma być blokada.</param>
		/// <param name="appLocks">Lista blokad.</param>
		public void ReleaseInventoryDocumentLocks(WorkingContext workingContext, IEnumerable<IAppLock> appLocks)
		{
			LockContext lockContext = workingContext.Resolve<LockContext>(() => new LockContext());
			foreach (IAppLock lockObj in appLocks)
			{

				// Only locks created by this repository are released; other lock types in the list
				// are skipped.
				if (lockObj is InventoryDocumentLock)
				{
					lockContext
						.ReleaseAppLock(
							lockObj.ResourceType,
							lockObj.ResourceId,
							lockObj.LockMode);
				}
			}
		}

		/// <summary>
		/// Pobiera stan dokumentu dla danego id
		/// </summary>
		/// <param name="id">Identyfikator dokumentu</param>
		/// <returns></returns>
		public short GetInventoryDocumentStateById(int id)
		{
			// 4 is the value returned when no matching status row exists.
			short result = 4;
			using (var dataContext = tradeDbContextFactory.Create())
			{
				var items = dataContext.Database.SqlQuery<short>
					("select top 1 status from hm.tr where owner_id= @p0 and owner_base=33 and typ=1",
					new SqlParameter("p0", id)).ToList();
				if (items.Count > 0)
				{
					result = items[0];
				}
			}

			return result;
		}

		public short GetInventoryDocumentCancelledById(int id)
		{
			// 0 is returned when no document has this id.
			short result = 0;
			using (var dataContext = tradeDbContextFactory.Create())
			{
				var items = dataContext.Database.SqlQuery<short>
					("select anulowany from hm.mg where id= @p0",
					new SqlParameter("p0", id)).ToList();
				if (items.Count > 0)
				{
					result = items[0];
				}
			}

			return result;
		}

		/// <summary>
		/// Pobiera dokument do edytora początkowych rodzajów dokumentu zapasu.
		/// </summary>
		/// <param name="kindId">Identyfikator (id) dokumentu.</param>
		public InventoryDocumentDBO GetInitialInventoryDocumentByKind(int kindId)
		{
			try
			{
				using (ITradeDbContext dataContext = tradeDbContextFactory.Create())
				{
					return dataContext.InventoryDocumentsDBO
						.Find(kindId);
				}
			}
			catch { }

			return null;
		}

		/// <summary>
		/// Sprawdza, czy istnieje dokument z datą wyższą niż data zapisywanego dokumentu.
		/// </summary>
		/// <param name="issueDate">Data wydania dokumenty sprawdzanego.</param>
		/// <param name="documentNumerationShortcut">Skrót numeracji zapisywanego dokumentu.</param>
		public bool IsDocumentWithEarlierIssueDate(DateTime issueDate, string documentNumerationShortcut)
		{
			using (ITradeDbContext dataContext = tradeDbContextFactory.Create())
			{
				// True when an issued document of type 201 in the same numeration has a later
				// issue date, meaning the saved document would break date order.
				return dataContext.Set<Handel.BusinessLayer.Entities.InventoryDocument>()
					.Any(
					d => d.IsNotIssued == 0 &&
						d.Type == 201 &&
						d.NumerationShortcut == documentNumerationShortcut &&
						d.IssueDate != null && d.IssueDate > issueDate);
			}
		}

		public int GetCorrectionFromBuff(int docId)
		{
			// This creates its own TradeDbContext instead of using the factory.
			using (var context = new TradeDbContext())
			{
				// The stored procedure's return value comes back through this output parameter
				// bound to @ret.
				var ret = new SqlParameter("ret", SqlDbType.Int) { Direction = ParameterDirection.Output };
				context.Database.ExecuteSqlCommand(
					$"exec @ret = hm.hm_DkUtilsIsExistKorektyInBuforMg @docid",
					ret,
					new SqlParameter("docid", SqlDbType.Int) { Value = docId });

				return Convert.ToInt32(ret.Value);
			}
		}
	}
}
