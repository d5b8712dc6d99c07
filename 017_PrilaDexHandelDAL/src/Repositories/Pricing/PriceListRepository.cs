/*
 * Loads and saves price lists, along with their product, product kind, contractor and contractor
 * kind entries, through Entity Framework and one SQL Server stored procedure. Save first drops
 * prices whose value is zero. A list with Id 0 is inserted in one call to HM.PriceListInsert,
 * which takes table-valued parameters. Any other list is loaded as a tracked graph, and the
 * incoming graph is compared with it key by key, so that deletions, updates and additions are
 * committed by a single SaveChanges. After either path a change notification is published. The
 * same class also reads and writes a free-text notice per list, and checks whether a list is used
 * and whether the caller may edit it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Transactions;
using Microsoft.SqlServer.Server;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Application;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Entities.Pricing;
using PrilaDex.Handel.BusinessLayer.Entities.Pricing.PriceLists;
using PrilaDex.Handel.DAL;
using PrilaDex.Handel.Interfaces.Repositories.Pricing;
using PrilaDex.Users.Interfaces.Services;

namespace PrilaDex.Handel.Dal.Repositories.Pricing
{
    /// <summary>
    /// Implements IPriceListRepository. Most public methods open and dispose their own
    /// PricingDbContext, either from the injected factory or by constructing one directly. The two
    /// WorkingContext overloads instead reuse a context held by the caller's working context.
    /// </summary>
    public class PriceListRepository : IPriceListRepository
    {
        /// <summary>
        /// Checked by VerifyPermissionToEdit before any update touches the database.
        /// </summary>
        private readonly IPermissionsManager permissionsManager;
        /// <summary>
        /// Supplies the contexts used by the read-only lookups: GetById, GetNotice and
        /// IsPriceListUsed.
        /// </summary>
        private readonly IPricingDbContextFactory pricingDbContextFactory;
        /// <summary>
        /// Receives the insert or update notification that Save sends once the database write has
        /// returned.
        /// </summary>
        private readonly IBasUpdateSubscription basUpdateSubscription;

        public PriceListRepository(IPermissionsManager permissionsManager, IPricingDbContextFactory pricingDbContextFactory, IBasUpdateSubscription basUpdateSubscription)
        {
            this.permissionsManager = permissionsManager;
            this.basUpdateSubscription = basUpdateSubscription;
            this.pricingDbContextFactory = pricingDbContextFactory;
        }

        /// <summary>
        /// Returns an untracked, composable query over price lists. It runs on the PricingDbContext
        /// resolved from the working context, and the lambda passed in builds a new
        /// PricingDbContext. Nothing runs until the caller enumerates the query, so the context
        /// must still be alive at that point.
        /// </summary>
        public IQueryable<PriceList> GetIQueryable(WorkingContext workingContext)
        {
            return workingContext.Resolve<PricingDbContext>(() => new PricingDbContext()).Set<PriceList>().AsNoTracking();
        }

        /// <summary>
        /// Loads one price list with all of its child collections and their prices in a fresh
        /// context, then disposes that context. The result is a detached graph that needs no
        /// further queries. Returns null when no row has the given id.
        /// </summary>
        public PriceList GetById(int id)
        {
            using (var ctx = pricingDbContextFactory.Create())
            {
                // Change detection, proxies and lazy loading are off, so the entities are plain
                // objects. Any related data the caller needs has to be loaded explicitly in the
                // steps below, before the context is disposed.
                ctx.Configuration.AutoDetectChangesEnabled = false;
                ctx.Configuration.ProxyCreationEnabled = false;
                ctx.Configuration.LazyLoadingEnabled = false;

                // Find looks in the context's local cache before it queries. Because the context
                // is new, this is always a database query by primary key.
                var priceList = ctx.Set<PriceList>().Find(id);

                if (priceList != null)
                {
                    // Brings the active selling price types into the same context, so they are
                    // tracked next to the prices loaded below.
                    ctx.Set<SellingPriceType>().Where(t => t.IsActive).Load();
                    // ładowanie powiązanych z cennikiem wszystkich cen
                    ctx.Set<PriceListProductPrice>().Where(p => p.PriceListId == id).Load();
                    ctx.Set<PriceListProductKindPrice>().Where(p => p.PriceListId == id).Load();

                    // The prices are already tracked at this point. As each product and product
                    // kind entry is loaded, relationship fixup attaches its matching prices to its
                    // Prices collection.
                    ctx.Entry(priceList).Collection(pl => pl.Products).Load();
                    ctx.Entry(priceList).Collection(pl => pl.ProductKinds).Load();

                    ctx.Entry(priceList).Collection(pl => pl.Contractors).Load();
                    ctx.Entry(priceList).Collection(pl => pl.ContractorKinds).Load();

                    // The Prices collections were filled by fixup and not by an explicit load.
                    // Setting IsLoaded marks them as complete, so EF treats them as fully
                    // populated.
                    foreach (var product in priceList.Products)
                    {
                        ctx.Entry(product).Collection(p => p.Prices).IsLoaded = true;
                    }

                    foreach (var productKind in priceList.ProductKinds)
                    {
                        ctx.Entry(productKind).Collection(pk => pk.Prices).IsLoaded = true;
                    }
                }

                // Null when Find returned nothing. In that case none of the related loads ran.
                return priceList;
            }
        }

        /// <summary>
        /// Unlike the overload above, this one uses the working context's shared PricingDbContext
        /// and keeps the entity tracked. Find can therefore return an instance that is already
        /// cached there, without querying, and related collections are not loaded here.
        /// </summary>
        public PriceList GetById(int id, WorkingContext workingContext)
        {
            return workingContext.Resolve<PricingDbContext>(() => new PricingDbContext()).Set<PriceList>().Find(id);
        }

        /// <summary>
        /// Saves the whole price list graph and returns its id. Id 0 means a new list: Create
        /// returns the id produced by the stored procedure and writes it back to priceList.Id. Any
        /// other id is taken as an existing row, goes through Update, and returns unchanged.
        /// </summary>
        public int Save(PriceList priceList)
        {
            // Runs before both branches, so a zero price is never inserted. On update it also acts
            // as a deletion. Example: the stored product has prices for types 1 and 2, and the
            // client sends type 2 with Value 0. Type 2 is removed here, so the diff in Update no
            // longer finds it in the target and marks the stored row Deleted.
            RemovePricesWithZeroValue(priceList);

            // Only an Id of exactly 0 takes the insert path. Negative ids go to Update.
            if (priceList.Id == 0)
            {
                int id = Create(priceList);
                Publish(id, OperationType.Insert);
                return id;
            }

            int id2 = Update(priceList);
            Publish(id2, OperationType.Update);
            return id2;
        }

        /// <summary>
        /// Any exception from the subscription is caught and discarded. A failed notification
        /// therefore never fails a Save whose database write has already finished.
        /// </summary>
        private void Publish(int id, OperationType operationType)
        {
            try
            {
                basUpdateSubscription.Publish("CK", id, operationType);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Inserts a new list with one call to HM.PriceListInsert. Each child collection is turned
        /// into a list of SqlDataRecord rows and passed as a structured (table-valued) parameter.
        /// The new id comes back in an output parameter.
        /// </summary>
        private int Create(PriceList priceList)
        {
            using (var ctx = new PricingDbContext())
            {
                #region Products

                // SQL Server binds table-valued parameter columns by position. The order and types
                // of these SqlMetaData entries must therefore match the HM.PriceListProduct table
                // type.
                var priceListProductsMetaData = new List<SqlMetaData>
                {
                    new SqlMetaData("ProductId", SqlDbType.Int)
                }.ToArray();

                // Value is sent as decimal(30,4) and Currency as char(3), the column types
                // declared for the HM.PriceListProductPrice rows.
                var priceListProductsPricesMetaData = new List<SqlMetaData>
                {
                    new SqlMetaData("ProductId", SqlDbType.Int),
                    new SqlMetaData("TypeId", SqlDbType.Int),
                    new SqlMetaData("Value", SqlDbType.Decimal, 30, 4),
                    new SqlMetaData("Currency", SqlDbType.Char, 3)
                }.ToArray();

                var priceListProductsDataTable = new List<SqlDataRecord>();
                var priceListProductPricesDataTable = new List<SqlDataRecord>();

                #endregion

                foreach (var product in priceList.Products)
                {
                    var dataTableRow = new SqlDataRecord(priceListProductsMetaData);
                    // Ordinal 0 is the single ProductId column declared in the metadata just
                    // above.
                    dataTableRow.SetInt32(0, product.ProductId);

                    priceListProductsDataTable.Add(dataTableRow);

                    foreach (var price in product.Prices)
                    {
                        dataTableRow = new SqlDataRecord(priceListProductsPricesMetaData);

                        // The price row takes its ProductId from the price itself, not from the
                        // enclosing product. Each price row therefore carries its own key into the
                        // prices table type.
                        dataTableRow.SetInt32(0, price.ProductId);
                        dataTableRow.SetInt32(1, price.TypeId);
                        dataTableRow.SetDecimal(2, price.Value);
                        dataTableRow.SetString(3, price.Currency);

                        priceListProductPricesDataTable.Add(dataTableRow);
                    }
                }

                // ADO.NET rejects a structured parameter whose SqlDataRecord enumeration has no
                // rows. An empty list is therefore swapped for null, which is sent as a null
                // table-valued parameter.
                if (priceListProductsDataTable.Count == 0)
                {
                    priceListProductsDataTable = null;
                }

                if (priceListProductPricesDataTable.Count == 0)
                {
                    priceListProductPricesDataTable = null;
                }

                #region ProductKinds

                var priceListProductKindsMetaData = new List<SqlMetaData>
                {
                    new SqlMetaData("ProductKindId", SqlDbType.Int)
                }.ToArray();

                var priceListProductKindsPricesMetaData = new List<SqlMetaData>
                {
                    new SqlMetaData("KindId", SqlDbType.Int),
                    new SqlMetaData("TypeId", SqlDbType.Int),
                    new SqlMetaData("Value", SqlDbType.Decimal, 30, 4),
                    new SqlMetaData("Currency", SqlDbType.Char, 3)
                }.ToArray();

                var priceListProductKindsDataTable = new List<SqlDataRecord>();
                var priceListProductKindsPricesDataTable = new List<SqlDataRecord>();

                #endregion

                // Same pattern as the products block, keyed by ProductKindId: one row per kind,
                // plus one row per kind price.
                foreach (var productkind in priceList.ProductKinds)
                {
                    var dataTableRow = new SqlDataRecord(priceListProductKindsMetaData);
                    dataTableRow.SetInt32(0, productkind.ProductKindId);

                    priceListProductKindsDataTable.Add(dataTableRow);

                    foreach (var price in productkind.Prices)
                    {
                        dataTableRow = new SqlDataRecord(priceListProductKindsPricesMetaData);

                        // As with products, the price row uses the price's own ProductKindId.
                        dataTableRow.SetInt32(0, price.ProductKindId);
                        dataTableRow.SetInt32(1, price.TypeId);
                        dataTableRow.SetDecimal(2, price.Value);
                        dataTableRow.SetString(3, price.Currency);

                        priceListProductKindsPricesDataTable.Add(dataTableRow);
                    }
                }

                if (priceListProductKindsDataTable.Count == 0)
                {
                    priceListProductKindsDataTable = null;
                }

                if (priceListProductKindsPricesDataTable.Count == 0)
                {
                    priceListProductKindsPricesDataTable = null;
                }

                #region Contractor

                var priceListContractorsMetaData = new List<SqlMetaData>
                {
                    new SqlMetaData("ContractorId", SqlDbType.Int)
                }.ToArray();

                var priceListContrctorsDataTable = new List<SqlDataRecord>();

                // Contractors carry only membership, so each row holds just the contractor id and
                // there is no companion prices table.
                foreach (var contractor in priceList.Contractors)
                {
                    var dataTableRow = new SqlDataRecord(priceListContractorsMetaData);
                    dataTableRow.SetInt32(0, contractor.ContractorId);

                    priceListContrctorsDataTable.Add(dataTableRow);
                }

                // Tests the source collection rather than the built list. The two counts are equal
                // because exactly one row is built per contractor.
                if (priceList.Contractors.Count == 0)
                {
                    priceListContrctorsDataTable = null;
                }

                #endregion

                #region ContractorKind

                var priceListContractorKindsMetaData = new List<SqlMetaData>
                {
                    new SqlMetaData("ContractorKindId", SqlDbType.Int)
                }.ToArray();

                var priceListContrctorKindsDataTable = new List<SqlDataRecord>();

                foreach (var contractorKind in priceList.ContractorKinds)
                {
                    var dataTableRow = new SqlDataRecord(priceListContractorKindsMetaData);
                    dataTableRow.SetInt32(0, contractorKind.ContractorKindId);

                    priceListContrctorKindsDataTable.Add(dataTableRow);
                }

                if (priceListContrctorKindsDataTable.Count == 0)
                {
                    priceListContrctorKindsDataTable = null;
                }

                #endregion

                // Receives the identity of the inserted list. Its Value can be read only after
                // ExecuteSqlCommand has returned.
                var getIdParameter = new SqlParameter
                {
                    ParameterName = "PriceListId",
                    SqlDbType = SqlDbType.Int,
                    Direction = ParameterDirection.Output
                };

                // Structured with a TypeName binds the record list, or null, to the named
                // user-defined table type on the server.
                var priceListProductsParameter = new SqlParameter
                {
                    ParameterName = "PriceListProducts",
                    SqlDbType = SqlDbType.Structured,
                    Direction = ParameterDirection.Input,
                    TypeName = "HM.PriceListProduct",
                    Value = priceListProductsDataTable
                };

                var priceListProductsPricesParameter = new SqlParameter
                {
                    ParameterName = "PriceListProductsPrices",
                    SqlDbType = SqlDbType.Structured,
                    Direction = ParameterDirection.Input,
                    TypeName = "HM.PriceListProductPrice",
                    Value = priceListProductPricesDataTable
                };

                var priceListProductKindsParameter = new SqlParameter
                {
                    ParameterName = "PriceListKinds",
                    SqlDbType = SqlDbType.Structured,
                    Direction = ParameterDirection.Input,
                    TypeName = "HM.PriceListKind",
                    Value = priceListProductKindsDataTable
                };

                var priceListProductKindsPricesParameter = new SqlParameter
                {
                    ParameterName = "PriceListKindsPrices",
                    SqlDbType = SqlDbType.Structured,
                    Direction = ParameterDirection.Input,
                    TypeName = "HM.PriceListKindPrice",
                    Value = priceListProductKindsPricesDataTable
                };

                var priceListContractorsParameter = new SqlParameter
                {
                    ParameterName = "PriceListContractors",
                    SqlDbType = SqlDbType.Structured,
                    Direction = ParameterDirection.Input,
                    TypeName = "HM.PriceListContractor",
                    Value = priceListContrctorsDataTable
                };

                var priceListContractorKindsParameter = new SqlParameter
                {
                    ParameterName = "PriceListContractorKinds",
                    SqlDbType = SqlDbType.Structured,
                    Direction = ParameterDirection.Input,
                    TypeName = "HM.PriceListContractorKind",
                    Value = priceListContrctorKindsDataTable
                };

                // The @-names are passed in the procedure's own positional order. Adding or
                // reordering a procedure parameter needs the same change here, in the same
                // position. Nullable dates and DepartmentId are sent as DBNull.Value, because a
                // plain null Value would leave the parameter out of the call.
                ctx.Database.ExecuteSqlCommand("EXEC HM.PriceListInsert " +
                                                "@Tag," +
                                                "@Name," +
                                                "@Description," +
                                                "@IsActive," +
                                                "@DateFrom," +
                                                "@DateTo," +
                                                "@Type," +
                                                "@IsCurrencyPriceList," +
                                                "@PriceListCurrency," +
                                                "@IsForAllContractors," +
                                                "@Priority," +
                                                "@PriceListsConnectionType," +
                                                "@MinPriorityForCombinedPriceLists," +
                                                "@IsValidInSpecificWeekDays," +
                                                "@IsValidOnMonday," +
                                                "@IsValidOnTuesday," +
                                                "@IsValidOnWednesday," +
                                                "@IsValidOnThursday," +
                                                "@IsValidOnFriday," +
                                                "@IsValidOnSaturday," +
                                                "@IsValidOnSunday," +
                                                "@DepartmentId," +
                                                "@IsPriceHistoryEnabled," +
                                                "@PriceListProducts," +
                                                "@PriceListProductsPrices," +
                                                "@PriceListKinds," +
                                                "@PriceListKindsPrices," +
                                                "@PriceListContractors," +
                                                "@PriceListContractorKinds," +
                                                "@PriceListId OUT",
                                            new SqlParameter("Tag", priceList.Tag),
                                            new SqlParameter("Name", priceList.Name),
                                            new SqlParameter("Description", priceList.Description),
                                            new SqlParameter("IsActive", priceList.IsActive),
                                            new SqlParameter("DateFrom", priceList.DateFrom.HasValue ? (object)priceList.DateFrom : DBNull.Value),
                                            new SqlParameter("DateTo", priceList.DateTo.HasValue ? (object)priceList.DateTo : DBNull.Value),
                                            new SqlParameter("Type", priceList.Type),
                                            new SqlParameter("IsCurrencyPriceList", priceList.IsCurrencyPriceList),
                                            new SqlParameter("PriceListCurrency", priceList.PriceListCurrency),
                                            new SqlParameter("IsForAllContractors", priceList.IsForAllContractors),
                                            new SqlParameter("Priority", priceList.Priority),
                                            new SqlParameter("PriceListsConnectionType", priceList.PriceListsConnectionType),
                                            new SqlParameter("MinPriorityForCombinedPriceLists", priceList.MinPriorityForCombinedPriceLists),
                                            new SqlParameter("IsValidInSpecificWeekDays", priceList.IsValidInSpecificWeekDays),
                                            new SqlParameter("IsValidOnMonday", priceList.IsValidOnMonday),
                                            new SqlParameter("IsValidOnTuesday", priceList.IsValidOnTuesday),
                                            new SqlParameter("IsValidOnWednesday", priceList.IsValidOnWednesday),
                                            new SqlParameter("IsValidOnThursday", priceList.IsValidOnThursday),
                                            new SqlParameter("IsValidOnFriday", priceList.IsValidOnFriday),
                                            new SqlParameter("IsValidOnSaturday", priceList.IsValidOnSaturday),
                                            new SqlParameter("IsValidOnSunday", priceList.IsValidOnSunday),
                                            new SqlParameter("DepartmentId", priceList.DepartmentId.HasValue ? (object)priceList.DepartmentId : DBNull.Value),
                                            new SqlParameter("IsPriceHistoryEnabled", priceList.IsPriceHistoryEnabled),
                                            priceListProductsParameter,
                                            priceListProductsPricesParameter,
                                            priceListProductKindsParameter,
                                            priceListProductKindsPricesParameter,
                                            priceListContractorsParameter,
                                            priceListContractorKindsParameter,
                                            getIdParameter
                                        );

                // The output value is converted and copied back onto the entity, so the caller's
                // object carries its new id after Save.
                priceList.Id = Convert.ToInt32(getIdParameter.Value);

                return priceList.Id;
            }
        }

        /// <summary>
        /// Updates an existing list in one context. It checks permissions, loads the stored list
        /// and its four collections, copies the scalar fields, reconciles each collection against
        /// the incoming graph, and commits everything with one SaveChanges.
        /// </summary>
        private int Update(PriceList priceList)
        {
            using (var ctx = new PricingDbContext())
            {
                // Runs before any change is tracked. A missing permission throws and leaves the
                // database untouched.
                VerifyPermissionToEdit(priceList.Id);

                var sellingPriceTypes = ctx.Set<SellingPriceType>().Where(t => t.IsActive).ToList();
                // The tracked original is the object that gets changed. The incoming priceList
                // only supplies values and new child entities.
                var originalPriceList = ctx.Set<PriceList>().Find(priceList.Id);

                if (originalPriceList != null)
                {
                    // The four collections have to be in memory before the reconcile methods
                    // compare them with the incoming lists. An unloaded collection would make
                    // every incoming entry look new.
                    ctx.Entry(originalPriceList).Collection(c => c.Products).Load();
                    ctx.Entry(originalPriceList).Collection(c => c.ProductKinds).Load();
                    ctx.Entry(originalPriceList).Collection(c => c.Contractors).Load();
                    ctx.Entry(originalPriceList).Collection(c => c.ContractorKinds).Load();
                }

                UpdatePriceListObject(originalPriceList, priceList);

                // Products and product kinds are reconciled along with their prices. Contractors
                // and contractor kinds are reconciled by membership only.
                UpdateProductCollection(originalPriceList, priceList, ctx);
                UpdateProductKindCollection(originalPriceList, priceList, ctx);

                UpdateContractorsCollection(originalPriceList, priceList, ctx);
                UpdateContractorKindsCollection(originalPriceList, priceList, ctx);

                // Deletes, value changes and inserts from all four reconcile steps are written in
                // this single call, which EF6 runs in one transaction.
                ctx.SaveChanges();

                return priceList.Id;
            }
        }

        /// <summary>
        /// Removes zero-valued prices from the incoming graph in place. Products and kinds whose
        /// prices are all removed stay in their lists with empty price collections.
        /// </summary>
        private void RemovePricesWithZeroValue(PriceList priceList)
        {
            foreach (var product in priceList.Products)
            {
                // The matches are copied with ToList first, because removing items from a
                // collection while enumerating it throws.
                var pricesToDel = product.Prices.Where(p => p.Value == 0).ToList();
                foreach (var pr in pricesToDel)
                {
                    product.Prices.Remove(pr);
                }
            }

            foreach (var productKind in priceList.ProductKinds)
            {
                var pricesToDel = productKind.Prices.Where(p => p.Value == 0).ToList();
                foreach (var pr in pricesToDel)
                {
                    productKind.Prices.Remove(pr);
                }
            }
        }

        /// <summary>
        /// Copies the editable scalar fields onto the tracked entity, where change tracking records
        /// them. Id and Tag are not copied, so they keep their stored values.
        /// </summary>
        private void UpdatePriceListObject(PriceList originalPriceList, PriceList priceList)
        {
            originalPriceList.Name = priceList.Name;
            originalPriceList.Description = priceList.Description;
            originalPriceList.IsActive = priceList.IsActive;
            originalPriceList.Type = priceList.Type;
            originalPriceList.IsCurrencyPriceList = priceList.IsCurrencyPriceList;
            originalPriceList.PriceListCurrency = priceList.PriceListCurrency;
            originalPriceList.Priority = priceList.Priority;
            originalPriceList.IsForAllContractors = priceList.IsForAllContractors;
            originalPriceList.DateFrom = priceList.DateFrom;
            originalPriceList.DateTo = priceList.DateTo;
            originalPriceList.DepartmentId = priceList.DepartmentId;
            originalPriceList.PriceListsConnectionType = priceList.PriceListsConnectionType;
            originalPriceList.MinPriorityForCombinedPriceLists = priceList.MinPriorityForCombinedPriceLists;
            originalPriceList.IsValidInSpecificWeekDays = priceList.IsValidInSpecificWeekDays;
            originalPriceList.IsValidOnMonday = priceList.IsValidOnMonday;
            originalPriceList.IsValidOnTuesday = priceList.IsValidOnTuesday;
            originalPriceList.IsValidOnWednesday = priceList.IsValidOnWednesday;
            originalPriceList.IsValidOnThursday = priceList.IsValidOnThursday;
            originalPriceList.IsValidOnFriday = priceList.IsValidOnFriday;
            originalPriceList.IsValidOnSaturday = priceList.IsValidOnSaturday;
            originalPriceList.IsValidOnSunday = priceList.IsValidOnSunday;
            originalPriceList.IsPriceHistoryEnabled = priceList.IsPriceHistoryEnabled;
        }

        /// <summary>
        /// Reconciles product entries by ProductId in three passes. Stored entries missing from the
        /// target are deleted, entries present on both sides have their prices reconciled, and
        /// target entries missing from the store are added. A final pass stamps the list id on
        /// every entry and price.
        /// </summary>
        private void UpdateProductCollection(PriceList dbPriceList, PriceList targetPriceList, PricingDbContext ctx)
        {
            // Missing collections on either side are replaced with empty lists, so the Exists and
            // Where calls below have something to run over.
            if (dbPriceList.Products == null)
            {
                dbPriceList.Products = new List<PriceListProductInfo>();
            }
            if (targetPriceList.Products == null)
            {
                targetPriceList.Products = new List<PriceListProductInfo>();
            }

            // przeszukujemy kolekcję w bazie produktów, jeżeli istnieje pozycja,
            // która nie występuje już w targetPriceList
            // to znaczy, że użytkownik usunął pozycję i należy ja usunąć z kolekcji w bazie
            foreach (var op in dbPriceList.Products.Where(op => !targetPriceList.Products.Exists(p => p.ProductId == op.ProductId)).ToList())
            {
                // usunięcie pozycji cennika
                foreach (var price in op.Prices.ToList())
                {
                    // Each price of a removed product is marked Deleted explicitly, so its row is
                    // removed in the same SaveChanges as the product.
                    ctx.Entry(price).State = EntityState.Deleted;
                }

                // The entry is marked Deleted and also taken out of the in-memory list. The update
                // and add passes below then no longer see it.
                ctx.Entry(op).State = EntityState.Deleted;
                dbPriceList.Products.Remove(op);
            }

            // aktualizacja zmienionych pozycji
            foreach (var toUpdate in dbPriceList.Products)
            {
                // FirstOrDefault always finds a match here. The first pass removed every stored
                // product that had no counterpart in the target.
                var product = targetPriceList.Products.FirstOrDefault(p => p.ProductId == toUpdate.ProductId);
                UpdateProductPricesCollection(toUpdate, product, ctx);
            }

            // przeszukujemy kolekcję w taggetPriceList
            // jeżeli tam pozycja nie istnieje w cenniku w bazie, to wyrażenie Exists zwraca false,
            // ponieważ nie może nie znaleść żadnej pasującej pozycji cennika
            foreach (var p in targetPriceList.Products.Where(p => !dbPriceList.Products.Exists(op => p.ProductId == op.ProductId)).ToList())
            {
                // Only the TypeId foreign key is kept. This way, adding the price does not also
                // bring a type object into the context as a new entity.
                foreach (var price in p.Prices)
                {
                    // invpricelist join on price and type
                    price.Type = null;
                }

                // The incoming entity itself is attached as Added, not a copy of it. Its prices
                // are new as well and are inserted with it.
                ctx.Entry(p).State = EntityState.Added;
                dbPriceList.Products.Add(p);
            }

            // New entries from the client may carry a different or zero PriceListId. This pass
            // sets the stored list's id on every product and price. Example: a product added with
            // PriceListId 0 to list 15 is saved with 15.
            foreach (var p in dbPriceList.Products)
            {
                p.PriceListId = dbPriceList.Id;
                foreach (var price in p.Prices)
                {
                    price.PriceListId = dbPriceList.Id;
                }
            }
        }

        /// <summary>
        /// Reconciles one product's prices, keyed by ProductId and TypeId. Example: stored types 1
        /// and 2, target types 2 and 3. Type 1 is deleted, type 2 takes the target's Currency and
        /// Value, and type 3 is added.
        /// </summary>
        private void UpdateProductPricesCollection(PriceListProductInfo dbProduct, PriceListProductInfo targetProduct, PricingDbContext ctx)
        {
            if (dbProduct.Prices == null)
            {
                dbProduct.Prices = new List<PriceListProductPrice>();
            }
            if (targetProduct.Prices == null)
            {
                targetProduct.Prices = new List<PriceListProductPrice>();
            }

            // The ToList snapshot allows removal from dbProduct.Prices inside the loop.
            foreach (var op in dbProduct.Prices.Where(op => !targetProduct.Prices.Exists(p => p.ProductId == op.ProductId && p.TypeId == op.TypeId)).ToList())
            {
                ctx.Entry(op).State = EntityState.Deleted;
                dbProduct.Prices.Remove(op);
            }

            foreach (var toUpdate in dbProduct.Prices)
            {
                // First cannot throw here. Every stored price without a target match was removed
                // by the loop above.
                var price = targetProduct.Prices.First(p => p.ProductId == toUpdate.ProductId && p.TypeId == toUpdate.TypeId);
                toUpdate.Currency = price.Currency;
                toUpdate.Value = price.Value;
            }

            // The add pass runs after the update pass, so prices added here are not compared
            // against themselves.
            foreach (var p in targetProduct.Prices.Where(p => !dbProduct.Prices.Exists(op => p.ProductId == op.ProductId && p.TypeId == op.TypeId)).ToList())
            {
                // Clears the type navigation before attaching, for the same reason as for new
                // products: only TypeId is stored.
                p.Type = null;
                ctx.Entry(p).State = EntityState.Added;
                dbProduct.Prices.Add(p);
            }
        }

        /// <summary>
        /// Same three-pass reconcile as UpdateProductCollection, keyed by ProductKindId, with
        /// UpdateProductKindPricesCollection handling each kind's prices.
        /// </summary>
        private void UpdateProductKindCollection(PriceList dbPriceList, PriceList targetPriceList, PricingDbContext ctx)
        {
            if (dbPriceList.ProductKinds == null)
            {
                dbPriceList.ProductKinds = new List<PriceListProductKindInfo>();
            }
            if (targetPriceList.ProductKinds == null)
            {
                targetPriceList.ProductKinds = new List<PriceListProductKindInfo>();
            }

            // przeszukujemy kolekcję w bazie produktów, jeżeli istnieje pozycja,
            // która nie występuje już w targetPriceList
            // to znaczy, że użytkownik usunął pozycję i należy ja usunąć z kolekcji w bazie
            foreach (var op in dbPriceList.ProductKinds.Where(op => !targetPriceList.ProductKinds.Exists(p => p.ProductKindId == op.ProductKindId)).ToList())
            {
                // usunięcie pozycji cennika
                foreach (var price in op.Prices.ToList())
                {
                    ctx.Entry(price).State = EntityState.Deleted;
                }

                ctx.Entry(op).State = EntityState.Deleted;
                dbPriceList.ProductKinds.Remove(op);
            }

            // aktualizacja zmienionych pozycji
            foreach (var toUpdate in dbPriceList.ProductKinds)
            {
                // Always found, because kinds without a counterpart were removed in the first
                // pass.
                var productkind = targetPriceList.ProductKinds.FirstOrDefault(p => p.ProductKindId == toUpdate.ProductKindId);
                UpdateProductKindPricesCollection(toUpdate, productkind, ctx);
            }

            // przeszukujemy kolekcję w taggetPriceList
            // jeżeli tam pozycja nie istnieje w cenniku w bazie, to wyrażenie Exists zwraca false,
            // ponieważ nie może nie znaleść żadnej pasującej pozycji cennika
            foreach (var p in targetPriceList.ProductKinds.Where(p => !dbPriceList.ProductKinds.Exists(op => p.ProductKindId == op.ProductKindId)).ToList())
            {
                foreach (var price in p.Prices)
                {
                    // invpricelist join on price and type
                    price.Type = null;
                }

                // Attached together with its prices, whose Type navigations were cleared just
                // above.
                ctx.Entry(p).State = EntityState.Added;
                dbPriceList.ProductKinds.Add(p);
            }

            // Sets the stored list's id on every kind entry and kind price, including the ones
            // just added.
            foreach (var pk in dbPriceList.ProductKinds)
            {
                pk.PriceListId = dbPriceList.Id;
                foreach (var price in pk.Prices)
                {
                    price.PriceListId = dbPriceList.Id;
                }
            }
        }

        /// <summary>
        /// Reconciles one kind's prices, keyed by ProductKindId and TypeId, in the same delete,
        /// update and add order as product prices.
        /// </summary>
        private void UpdateProductKindPricesCollection(PriceListProductKindInfo dbProductKind, PriceListProductKindInfo targetProductKind, PricingDbContext ctx)
        {
            if (dbProductKind.Prices == null)
            {
                dbProductKind.Prices = new List<PriceListProductKindPrice>();
            }
            if (targetProductKind.Prices == null)
            {
                targetProductKind.Prices = new List<PriceListProductKindPrice>();
            }

            foreach (var op in dbProductKind.Prices.Where(op => !targetProductKind.Prices.Exists(p => p.ProductKindId == op.ProductKindId && p.TypeId == op.TypeId)).ToList())
            {
                ctx.Entry(op).State = EntityState.Deleted;
                dbProductKind.Prices.Remove(op);
            }

            foreach (var toUpdate in dbProductKind.Prices)
            {
                // First is safe here for the same reason as in the product version: unmatched
                // stored prices were already removed.
                var productkind = targetProductKind.Prices.First(p => p.ProductKindId == toUpdate.ProductKindId && p.TypeId == toUpdate.TypeId);
                toUpdate.Currency = productkind.Currency;
                toUpdate.Value = productkind.Value;
            }

            foreach (var p in targetProductKind.Prices.Where(p => !dbProductKind.Prices.Exists(op => p.ProductKindId == op.ProductKindId && p.TypeId == op.TypeId)).ToList())
            {
                // Only the TypeId foreign key is kept on a newly attached kind price.
                p.Type = null;
                ctx.Entry(p).State = EntityState.Added;
                dbProductKind.Prices.Add(p);
            }

        }

        /// <summary>
        /// Contractor membership has no fields to update, so only two passes run: stored
        /// contractors missing from the target are deleted, and target contractors missing from the
        /// store are added. Both passes compare by ContractorId.
        /// </summary>
        private void UpdateContractorsCollection(PriceList originalPriceList, PriceList priceList, PricingDbContext ctx)
        {
            if (originalPriceList.Contractors == null)
            {
                originalPriceList.Contractors = new List<PriceListContractorInfo>();
            }
            if (priceList.Contractors == null)
            {
                priceList.Contractors = new List<PriceListContractorInfo>();
            }

            // Snapshot with ToList so the loop can remove items from the collection it filters.
            foreach (var oc in originalPriceList.Contractors.Where(oc => !priceList.Contractors.Exists(c => c.ContractorId == oc.ContractorId)).ToList())
            {
                ctx.Entry(oc).State = EntityState.Deleted;
                originalPriceList.Contractors.Remove(oc);
            }

            // Runs after the deletions, so it compares against the reduced stored list.
            foreach (var c in priceList.Contractors.Where(c => !originalPriceList.Contractors.Exists(oc => c.ContractorId == oc.ContractorId)).ToList())
            {
                ctx.Entry(c).State = EntityState.Added;
                originalPriceList.Contractors.Add(c);
            }
        }

        /// <summary>
        /// Same two-pass membership reconcile as for contractors, keyed by ContractorKindId.
        /// </summary>
        private void UpdateContractorKindsCollection(PriceList originalPriceList, PriceList priceList, PricingDbContext ctx)
        {
            if (originalPriceList.ContractorKinds == null)
            {
                originalPriceList.ContractorKinds = new List<PriceListContractorKindInfo>();
            }
            if (priceList.ContractorKinds == null)
            {
                priceList.ContractorKinds = new List<PriceListContractorKindInfo>();
            }

            foreach (var oc in originalPriceList.ContractorKinds.Where(oc => !priceList.ContractorKinds.Exists(c => c.ContractorKindId == oc.ContractorKindId)).ToList())
            {
                ctx.Entry(oc).State = EntityState.Deleted;
                originalPriceList.ContractorKinds.Remove(oc);
            }

            foreach (var c in priceList.ContractorKinds.Where(c => !originalPriceList.ContractorKinds.Exists(oc => c.ContractorKindId == oc.ContractorKindId)).ToList())
            {
                ctx.Entry(c).State = EntityState.Added;
                originalPriceList.ContractorKinds.Add(c);
            }
        }

        /// <summary>
        /// Returns the description of the notice whose ParentBaseId is 153 and ParentId is the list
        /// id, or null when no such notice exists. SaveNotice uses the same key pair, so the two
        /// must stay in step.
        /// </summary>
        public string GetNotice(int priceListId)
        {
            using (var ctxCenter = pricingDbContextFactory.Create())
            {
                return ctxCenter.Set<Notice>().Where(n => n.ParentBaseId == 153 && n.ParentId == priceListId).Select(n => n.Description).FirstOrDefault();
            }
        }

        /// <summary>
        /// Creates, replaces or deletes the list's notice depending on whether one exists and
        /// whether text is null or empty. No notice with empty text returns without saving. No
        /// notice with text inserts one. An existing notice with text gets its description
        /// overwritten. An existing notice with empty text is deleted.
        /// </summary>
        public void SaveNotice(int priceListId, string text)
        {
            using (var ctxCenter = new PricingDbContext())
            {
                var notice = ctxCenter.Set<Notice>().FirstOrDefault(n => n.ParentBaseId == 153 && n.ParentId == priceListId);
                if (notice == null)
                {
                    // The ParentBaseId stored on insert is cast to short, and it matches the value
                    // the lookups filter on.
                    if (!string.IsNullOrEmpty(text))
                    {
                        var noticeIsert = new Notice() { ParentBaseId = (short)153, ParentId = priceListId, Description = text };
                        ctxCenter.Entry(noticeIsert).State = EntityState.Added;
                    }
                    else
                    {
                        // Nothing to insert or delete, so SaveChanges is skipped.
                        return;
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(text))
                    {
                        notice.Description = text;
                    }
                    else
                    {
                        // Empty or null text clears the notice by deleting its row, not by storing
                        // an empty description.
                        ctxCenter.Entry(notice).State = EntityState.Deleted;
                    }
                }

                ctxCenter.SaveChanges();
            }
        }

        /// <summary>
        /// True when at least one PriceListUseInfo row refers to the list. Used by
        /// VerifyPermissionToEdit to decide whether the second permission is needed.
        /// </summary>
        public bool IsPriceListUsed(int priceListid)
        {
            using (var ctxCenter = pricingDbContextFactory.Create()) 
            {
                // Count runs as a SQL COUNT over the matching rows. Zero rows gives false.
                return ctxCenter.Set<PriceListUseInfo>().Where(i => i.PriceListId == priceListid).Count() > 0;
            }
        }

        /// <summary>
        /// Throws a plain Exception when the caller lacks access. The first descriptor is required
        /// for any edit. The second is required only when the id is positive and IsPriceListUsed
        /// reports the list as used.
        /// </summary>
        private void VerifyPermissionToEdit(int priceListId)
        {
            if (!permissionsManager.VerifyAccess(new[] { "{'Symfonia':'2352','SymfoniaERP':'HMF2352'}" }))
            {
                throw new Exception("Brak uprawnień do edycji cenników.");
            }

            // The conditions are evaluated left to right. The usage query runs only for positive
            // ids, and the second permission is checked only when the list is in use.
            if (priceListId > 0 && IsPriceListUsed(priceListId) && !permissionsManager.VerifyAccess(new[] { "{'Symfonia':'2351','SymfoniaERP':'HMF2351'}" }))
            {
                throw new Exception("Brak uprawnień do edycji danych cenników użytych w dokumencie");
            }
        }
    }
}
