/*
 * Entity Framework repositories for a trade database: currency rates, default contractor
 * parameters, delivery numbering and amount-reservation summaries, departments and document types.
 * Most methods open a short-lived context, run one query or stored procedure, and return the
 * results after the context is disposed. Related data a caller needs is therefore loaded before
 * disposal, either explicitly or with Include. The classes share no state between calls beyond the
 * injected factory or repositories.
 */
using PrilaDex.Common.Business.Interfaces.CurrencyRate.DTO;
using PrilaDex.Common.Business.Interfaces.CurrencyRate.Enums;
using PrilaDex.Common.Business.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Interfaces.Documents;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Dal.Entities;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Departments;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Entities.Inventories;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.BusinessLayer.Interfaces.Navigators;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;

namespace PrilaDex.Handel.Dal.Repositories
{
    /// <summary>
    /// Serves two currency-rate interfaces. Each single-rate read loads the rate's Currency
    /// reference inside the context, so the returned object carries its currency after the context
    /// is gone.
    /// </summary>
    public class CurrencyRateRepository : PrilaDex.Handel.Core.Interfaces.Repositories.Products.ICurrencyRateRepository,
        PrilaDex.Common.Business.Interfaces.CurrencyRate.Repositories.ICurrencyRateRepository
    {
        /// <summary>
        /// Each method creates its own context from this factory and disposes it before returning.
        /// </summary>
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        public CurrencyRateRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }
        public Handel.BusinessLayer.Entities.CurrencyRate GetById(int Id)
        {
            using (ITradeDbContext db = tradeDbContextFactory.Create())
            {
                // Find looks the rate up by primary key and gives null when it is missing, which
                // is why the reference load is guarded.
                CurrencyRate cr = db.CurrencyRates.Find(Id);
                if (cr != null)
                    db.Entry(cr).Reference(c => c.Currency).Load();
                return cr;
            }
        }
        public CurrencyRate GetActiveCurrencyRate(int CurrencyId)
        {
            using (ITradeDbContext db = tradeDbContextFactory.Create())
            {
                // With no ordering, if several rows for one currency are flagged Active, the
                // database decides which one FirstOrDefault returns.
                CurrencyRate rate = db.CurrencyRates.Where(cr => cr.Currency.Id == CurrencyId && cr.Active == true).FirstOrDefault();
                if (rate != null)
                    db.Entry(rate).Reference(c => c.Currency).Load();
                return rate;
            }
        }
        public CurrencyRate GetActiveCurrencyRate(string CurrencyShortcut)
        {
            using (ITradeDbContext db = tradeDbContextFactory.Create())
            {
                CurrencyRate rate = db.CurrencyRates.Where(cr => cr.Currency.Shortcut == CurrencyShortcut && cr.Active == true).FirstOrDefault();
                if (rate != null)
                    db.Entry(rate).Reference(c => c.Currency).Load();
                return rate;
            }
        }

        public CurrencyRate GetTodayCurrencyRate(int CurrencyId)
        {
            using (ITradeDbContext db = tradeDbContextFactory.Create())
            {
                // The time part is dropped, so the equality only matches rows whose Date is stored
                // at midnight of the local current day.
                DateTime today = DateTime.Now.Date;
                CurrencyRate rate = db.CurrencyRates.Where(cr => cr.Currency.Id == CurrencyId && cr.Date == today).FirstOrDefault();
                if (rate != null)
                    db.Entry(rate).Reference(c => c.Currency).Load();
                return rate;
            }
        }

        public CurrencyRate GetTodayCurrencyRate(string CurrencyShortcut)
        {
            using (ITradeDbContext db = tradeDbContextFactory.Create())
            {
                DateTime today = DateTime.Now.Date;
                CurrencyRate rate = db.CurrencyRates.Where(cr => cr.Currency.Shortcut == CurrencyShortcut && cr.Date == today).FirstOrDefault();
                if (rate != null)
                    db.Entry(rate).Reference(c => c.Currency).Load();
                return rate;
            }
        }

        public CurrencyRate GetCurrencyRate(int CurrencyId, DateTime date)
        {
            using (ITradeDbContext db = tradeDbContextFactory.Create())
            {
                // The time of the argument is ignored; a call made at 14:30 on some day matches
                // the rate stored at that day's midnight.
                CurrencyRate rate = db.CurrencyRates.Where(cr => cr.Currency.Id == CurrencyId && cr.Date == date.Date).FirstOrDefault();
                if (rate != null)
                    db.Entry(rate).Reference(c => c.Currency).Load();
                return rate;
            }
        }

        public CurrencyRate GetCurrencyRate(string CurrencyShortcut, DateTime date)
        {
            using (ITradeDbContext db = tradeDbContextFactory.Create())
            {
                CurrencyRate rate = db.CurrencyRates.Where(cr => cr.Currency.Shortcut == CurrencyShortcut && cr.Date == date.Date).FirstOrDefault();
                if (rate != null)
                    db.Entry(rate).Reference(c => c.Currency).Load();
                return rate;
            }
        }

        public List<CurrencyRate> GetList(int CurrencyId)
        {
            using (ITradeDbContext db = tradeDbContextFactory.Create())
            {
                // An unknown currency id gives an empty list rather than null. The rates in the
                // list come back without their Currency loaded.
                if (db.Currencies.Find(CurrencyId) != null)
                    return db.CurrencyRates.Where(cr => cr.Currency.Id == CurrencyId).ToList();
            }

            return new List<CurrencyRate> { };
        }

        public List<CurrencyRate> GetList(string CurrencyShortcut)
        {
            using (ITradeDbContext db = tradeDbContextFactory.Create())
            {
                // The shortcut is first resolved to a currency row, and rates are then filtered by
                // that id. An unknown shortcut falls through to the empty list.
                Currency curr = db.Currencies.Where(c => c.Shortcut == CurrencyShortcut).FirstOrDefault();
                if (curr != null)
                    return db.CurrencyRates.Where(cr => cr.Currency.Id == curr.Id).ToList();
            }

            return new List<CurrencyRate> { };
        }

        /// <summary>
        /// The rates of the currency of each day from the first to the last (both included), for the common business's
        /// daily rates. The trade database keeps one table of rates (HM.CurrencyRate has no table column): each table asked gives them.
        /// </summary>
        public IList<CurrencyRateDTO> ReadCurrencyRates(string currencyCode, DateTime beginDate, DateTime endDate, ECurrencyTable table)
        {
            // The range is half-open and whole days are taken from both ends. For example, a begin
            // of day 10 at 15:00 and an end of day 12 at 08:00 give from = day 10 00:00 and to =
            // day 13 00:00, so every rate of day 12 is still included.
            DateTime from = beginDate.Date, to = endDate.Date.AddDays(1);
            using (ITradeDbContext db = tradeDbContextFactory.Create())
                return db.CurrencyRates.Where(cr => cr.Currency.Shortcut == currencyCode && cr.Date >= from && cr.Date < to)
                    .OrderBy(cr => cr.Date).Select(cr => cr.Date).ToList().ConvertAll(date => new CurrencyRateDTO { Date = date });
        }

        public void Save(CurrencyRate currencyRate)
        {
        }
        public void Delete(int id)
        {
        }
    }

    // CONTRACTOR parameters
    public class DefaultContractorParameters : IDefaultContractorParameters
    {
        private readonly PrilaDex.Handel.Core.Interfaces.Repositories.Contractors.IContractorKindRepository contractorKindRepository;
        private readonly PrilaDex.Handel.Core.Interfaces.Repositories.Contractors.IContractorCatalogsRepository contractorCatalogsRepository;

        public DefaultContractorParameters(
           IContractorKindRepository contractorKindRepository,
           IContractorCatalogsRepository contractorCatalogsRepository)
        {
            this.contractorKindRepository = contractorKindRepository;
            this.contractorCatalogsRepository = contractorCatalogsRepository;
        }

        /// <summary>
        /// Both a missing repository and a null result fall back to 0, so despite the nullable
        /// return type this never yields null.
        /// </summary>
        public int? GetCatalogId()
        {
            return contractorCatalogsRepository?.GetDefaultCatalogId() ?? 0;
        }

        /// <summary>
        /// Same fallback as the catalog id: a missing repository or null default kind gives 0.
        /// </summary>
        public int? GetKindId()
        {
            return contractorKindRepository?.GetDefaultKindId() ?? 0;
        }
    }

    // Delivery Numeration
    public class DeliveryRepository : IAmountStateNavigator, IDeliveryNumeration
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        public DateTime NEW_AMOUNT_DELIVERY_DATE_TILE = new DateTime(9999, 1, 1);

        public DeliveryRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        /// <summary>
        /// Builds its context directly instead of using the factory. It returns the reservation
        /// summary for the inventory/product pair, creating and saving one when none exists, so
        /// callers always receive an object backed by a stored row.
        /// </summary>
        public InventoryStateElement GetAmountReservationState(InventoryState inventoryState)
        {
            InventoryStateElement amountReservationState;

            using (TradeDbContext db = new TradeDbContext())
            {
                // The type test restricts the query to the AmountReservationsSummary subtype among
                // all inventory state elements.
                amountReservationState = db.InventoryStateElements.Where(i => (i is AmountReservationsSummary)
                       && (i.InventoryId == inventoryState.InventoryId)
                       && (i.ProductId == inventoryState.ProductId))
                       .FirstOrDefault();

                if (amountReservationState == null)
                {
                    amountReservationState = new PrilaDex.Handel.BusinessLayer.Entities.Inventories.AmountReservationsSummary
                    {
                        InventoryId = inventoryState.InventoryId,
                        ProductId = inventoryState.ProductId
                    };
                    // SaveChanges runs before the context is disposed, so the new summary is
                    // persisted by the time it is returned.
                    db.InventoryStateElements.Add(amountReservationState);
                    db.SaveChanges();
                }
            }

            return amountReservationState;
        }

        /// <summary>
        /// Delegates numbering to the HM.hm_DW_NastepnyNumer stored procedure, passing the product
        /// id and the uniqueness flag. If the procedure yields no row, FirstOrDefault returns 0.
        /// </summary>
        public int GetNextDeliveryNumber(int productId, bool isUniqueDeliveryNumeration)
        {
            using (ITradeDbContext db = tradeDbContextFactory.Create())
            {
                return db
                  .Database
                  .SqlQuery<int>("HM.hm_DW_NastepnyNumer @idtw, @unikalny",
                      new SqlParameter("idtw", productId),
                      new SqlParameter("unikalny", isUniqueDeliveryNumeration))
                  .FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns the highest delivery number for the product within the inclusive range, because
        /// SQL BETWEEN includes both ends. With existing numbers 3, 7 and 12 and a range of 5 to 10
        /// the result is 7. When nothing falls in the range the result is 0, the int default.
        /// </summary>
        public int GetLargestDeliveryNumberExistingWithinRange(int productId, int firstNumber, int lastNumber)
        {
            using (ITradeDbContext db = tradeDbContextFactory.Create())
            {
                return db
                  .Database
                  .SqlQuery<int>("SELECT TOP 1 numer FROM HM.DW " +
                            "WHERE DW.idtw = @idtw AND " +
                               " DW.numer BETWEEN @begin AND @end " +
                            "ORDER BY  DW.numer DESC",
                      new SqlParameter("idtw", productId),
                      new SqlParameter("begin", firstNumber),
                      new SqlParameter("end", lastNumber))
                  .FirstOrDefault();
            }
        }
    }

    public class DepartmentRepository : IDepartmentRepository
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        public DepartmentRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        public List<Department> GetAll()
        {
            List<Department> departments = new List<Department>();
            using (ITradeDbContext db = tradeDbContextFactory.Create())
            {
                // ToList runs the query before disposal. The empty list created above is simply
                // replaced.
                departments = db.Departments.ToList();
            }

            return departments;
        }

        public List<Department> GetAllUserDepartments(int userId)
        {
            List<Department> departments = new List<Department>();
            using (ITradeDbContext db = tradeDbContextFactory.Create())
            {
                // SelectMany flattens the matching user's department collection. An unknown userId
                // gives an empty list.
                departments = db.UserInfos
                    .Where(user => user.Id == userId)
                    .SelectMany(u => u.Departments, (u, d) => d)
                    .ToList();
            }

            return departments;
        }

        public Department GetById(int id)
        {
            Department department = null;
            using (ITradeDbContext db = tradeDbContextFactory.Create())
            {
                // Yields null when no department has the id.
                department = db.Departments.FirstOrDefault(i => i.Id == id);
            }

            return department;
        }
    }

    /// <summary>
    /// Has no dependencies and builds its context directly in the method.
    /// </summary>
    public class DocTypeRepository : IDocTypeRepository
    {
        public IEnumerable<DocumentType> GetByCharacter(
            DocumentTypeEnum docType)
        {
            using (TradeDbContext db = new TradeDbContext())
            {
                // DocumentNumerations is included by name because the types are used after the
                // context is disposed. AsNoTracking returns them detached, and both sides are cast
                // to int so the enum is compared by numeric value.
                return db
                    .DocumentTypes
                    .Include("DocumentNumerations")
                    .AsNoTracking()
                    .Where(d => (int)d.Type == (int)docType)
                    .ToList();
            }

        }
    }
}
