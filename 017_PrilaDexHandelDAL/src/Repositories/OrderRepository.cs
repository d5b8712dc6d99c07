/*
 * Persists and reads sales order documents through short-lived Entity Framework contexts from the
 * injected factory, with raw SQL for classification rows, deadlines and order state. Reads go
 * either through the tracked graph loader GetOrderById or through the no-tracking GetQueryable.
 * Save compares an incoming detached order graph with the stored rows: it swaps referenced
 * addresses and products for tracked instances and marks positions or set elements missing from
 * the incoming graph as Deleted. It then commits everything with one SaveChanges. Plain notes and
 * RTF notes are keyed to the order id and kept in step with the document on save and removal.
 * Application locks on an order are taken and released through a LockContext resolved from the
 * caller's WorkingContext.
 */
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Dal.EFExtensions;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Interfaces.Navigators;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Transactions;
using PrilaDex.Common.Application;
using PrilaDex.Handel.BusinessLayer.Entities.Products;

namespace PrilaDex.Handel.Dal.Repositories
{
    /// <summary>
    /// Each data method opens and disposes its own context, so entities it returns are detached
    /// from any context once the method ends; lock methods use the WorkingContext passed in
    /// instead.
    /// </summary>
    public class OrderRepository : IOrderRepository
    {
        /// <summary>
        /// Source of a fresh context for each operation; every method except GetRtfNoteForDocument,
        /// GetQueryable and the lock methods goes through it.
        /// </summary>
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        /// <summary>
        /// Supplies Buyer and Recipient for GetOrderById, which are fetched through this navigator
        /// rather than loaded from the context.
        /// </summary>
        private IContractorsNavigator contractors;
        private Handel.Core.Interfaces.Repositories.Products.IProductRepository productRepository;
        /// <summary>
        /// Used as the RtfNote TableId, as the lock resource type in GetOrderLock, and equal to the
        /// literal owner_base in GetOrderStateById; changing it changes all three at once.
        /// </summary>
        private const int BazaNumber = 45;
        #region Constructors
        public OrderRepository(
            ITradeDbContextFactory tradeDbContextFactory,
            IContractorsNavigator contractors,
            Handel.Core.Interfaces.Repositories.Products.IProductRepository productRepository)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.contractors = contractors;
            this.productRepository = productRepository;
        }


        #endregion

        /// <summary>
        /// Upsert of the RTF note keyed by (documentId, BazaNumber): an existing row gets its text
        /// overwritten, otherwise a new row is inserted. SingleOrDefault throws if more than one
        /// row shares the key, so the pair is expected to be unique.
        /// </summary>
        public void UpdateRtfNote(int documentId, string content)
        {
            using (var context = tradeDbContextFactory.Create())
            {
                var doc = context.RtfNotes.SingleOrDefault(x => x.ElementId == documentId && x.TableId == BazaNumber);
                if (doc != null)
                {
                    doc.Text = content;
                    context.SaveChanges();
                }
                else
                {
                    var x1 = new RtfNote();
                    x1.ElementId = documentId;
                    x1.TableId = BazaNumber;
                    x1.Text = content;
                    context.RtfNotes.Add(x1);
                    context.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Returns one row per position of the order, with the order code and the position's
        /// classification columns. The LEFT JOIN keeps positions that have no classification row,
        /// with those columns null. Rows come back as dynamic objects, so callers read columns by
        /// name.
        /// </summary>
        public List<dynamic> GetSalesOrderPositionClassificationsDimensionsValues(int orderId)
        {
            using (var context = tradeDbContextFactory.Create())
            {
                var query = @"  SELECT 
                      ZO.KOD
                      ,ZP.SUPER
                      ,ZP.ID
                      ,ZOPC.*
                 FROM HM.ZO ZO
                 INNER JOIN HM.ZP ZP ON ZO.ID = ZP.SUPER
                 LEFT JOIN sscommon.HMF_SalesOrderPositionClassification ZOPC ON ZP.id = ZOPC.ElementId
                 WHERE ZP.SUPER = @a";
                // The key "a" must match the @a placeholder in the query text; the order id is
                // passed as a parameter, never spliced into the SQL.
                var parameters = new Dictionary<string, object> { { "a", orderId } };
                return context.MakeDynamicListFromSql(query, parameters).ToList();
            }
        }
        /// <summary>
        /// Reads the header-level classification row(s) for the order; an empty list means none is
        /// stored.
        /// </summary>
        public List<dynamic> GetSalesOrderClassificationsDimensionsValues(int orderId)
        {
            using (var context = tradeDbContextFactory.Create())
            {
                var query = @"SELECT * FROM [sscommon].[HMF_SalesOrderClassification] WHERE ElementId=@a";
                var parameters = new Dictionary<string, object> { { "a", orderId } };
                return context.MakeDynamicListFromSql(query, parameters).ToList();
            }
        }

        /// <summary>
        /// Loads the order and explicitly loads every navigation the callers use: addresses,
        /// positions with VAT rate and product prices, and set elements with their products. Any
        /// exception, including an id with no order (Find gives null and the first Entry call
        /// fails), makes the method return null rather than throw.
        /// </summary>
        public OrderDocument GetOrderById(int id)
        {
            try
            {
                using (new ReadOrderDocumentScope())
                {
                    using (var context = tradeDbContextFactory.Create())
                    {
                        OrderDocument order = context.OrderDocuments.Find(id);
                        // Explicit Reference/Collection loads are used so the whole graph is
                        // populated before the context is disposed at the end of the using block;
                        // afterwards the entities are detached.
                        context.Entry(order).Reference(p => p.BuyerAddress).Load();
                        context.Entry(order).Reference(p => p.DeliveryAddress).Load();
                        if (order.BuyerId != null)
                        {
                            // Buyer and Recipient are filled only when their id is set; a null id
                            // leaves the property as loaded.
                            order.Buyer = contractors.GetContractor(order.BuyerId.Value);
                        }
                        if (order.RecipientId != null)
                        {
                            order.Recipient = contractors.GetContractor(order.RecipientId.Value);
                        }
                        context.Entry(order).Collection(p => p.Elements).Load();
                        foreach (OrderPosition pos in order.Elements)
                        {
                            context.Entry(pos).Reference(p => p.VatRate).Load();
                            context.Entry(pos).Reference(p => p.Product).Load();
                            if (pos.Product != null)
                            {
                                // Prices and currency price parameters are needed only when the
                                // position has a product, hence the null check.
                                context.Entry(pos.Product).Collection(p => p.Prices).Load();
                                context.Entry(pos.Product).Collection(p => p.CurrencyPriceParameters).Load();
                            }
                            // VAT rate on the product exists only for products implementing
                            // IProductVat, so the load runs through a cast.
                            if (pos.Product is IProductVat)
                            {
                                context.Entry((IProductVat)pos.Product).Reference(p => p.VatRate).Load();
                            }
                            // A set position carries its own element list; each element gets its
                            // product, prices and VAT rate loaded the same way as a plain
                            // position.
                            if (pos is OrderPositionSet)
                            {
                                OrderPositionSet set = (OrderPositionSet)pos;
                                context.Entry(set).Collection(p => p.Elements).Load();
                                foreach (OrderPositionSetElement element in set.Elements)
                                {
                                    context.Entry(element).Reference(p => p.Product).Load();
                                    context.Entry(element.Product).Collection(p => p.Prices).Load();
                                    context.Entry(element.Product).Collection(p => p.CurrencyPriceParameters).Load();
                                    if (element.Product is IProductVat)
                                    {
                                        context.Entry((IProductVat)element.Product).Reference(p => p.VatRate).Load();
                                    }
                                    // The order's buyer is copied onto every set element and,
                                    // below, onto every position, so each position can reach the
                                    // buyer without going back to the order.
                                    element.Buyer = order.Buyer;
                                }
                            }
                            pos.Buyer = order.Buyer;
                        }
                        return order;
                    }
                }
            }
            catch { return null; }
        }

        /// <summary>
        /// Counts all order documents in the table, with no filter.
        /// </summary>
        public int GetOrdersCount()
        {
            using (var context = tradeDbContextFactory.Create())
            {
                return context.OrderDocuments.Count();
            }
        }

        /// <summary>
        /// Next number within a numeration shortcut and period: the highest NumberInNumeration plus
        /// one, or 1 when none match. Example: stored numbers 1, 2 and 5 for the same shortcut and
        /// period give 6; a new period with no orders gives 1.
        /// </summary>
        public int GetNextOrderSerialNumber(string numerationShortcut, int period)
        {
            using (var context = tradeDbContextFactory.Create())
            {
                if (context.OrderDocuments.Count() > 0)
                {
                    // Max on an empty filtered set would fail, so the existence check guards the
                    // Max query.
                    if (context.OrderDocuments.FirstOrDefault(o => o.NumerationShortcut == numerationShortcut && o.Period == period) != null)
                    {
                        return context.OrderDocuments.Where(o => o.NumerationShortcut == numerationShortcut && o.Period == period).Max(o => o.NumberInNumeration) + 1;
                    }
                }
                return 1;
            }
        }

        /// <summary>
        /// Deletes the order only when it has a positive id and still exists in the database;
        /// otherwise nothing is marked and SaveChanges has nothing to write. All exceptions are
        /// swallowed, so a failure leaves the data unchanged and the caller is not told.
        /// </summary>
        public void Remove(OrderDocument orderDocument)
        {
            try
            {
                if (orderDocument != null && orderDocument.Id > 0)
                {
                    using (var context = tradeDbContextFactory.Create())
                    {
                        // AsNoTracking keeps the existence check from putting a second instance
                        // with the same key into the context before the passed-in document is
                        // attached as Deleted.
                        if (context.OrderDocuments.AsNoTracking().FirstOrDefault(o => o.Id == orderDocument.Id) != null)
                        {
                            context.Entry(orderDocument).State = EntityState.Deleted;
                            foreach (OrderPosition pos in orderDocument.Elements)
                            {
                                // Each position is looked up without tracking to learn its stored
                                // type; only positions stored as a set are marked Deleted in this
                                // loop, together with those of the stored set's elements that
                                // still exist.
                                OrderPosition p = context.OrderPositions.AsNoTracking().FirstOrDefault(p1 => p1.Id == pos.Id);
                                if (p != null)
                                {
                                    if (p is OrderPositionSet)
                                    {
                                        context.Entry(pos).State = EntityState.Deleted;
                                        OrderPositionSet set = p as OrderPositionSet;
                                        if (set != null)
                                        {
                                            foreach (OrderPositionSetElement element in set.Elements)
                                            {
                                                if (context.OrderPositionSetElements.AsNoTracking().FirstOrDefault(e => e.Id == element.Id) != null)
                                                {
                                                    context.Entry(element).State = EntityState.Deleted;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // The plain note and the RTF note of the order are removed in the same
                            // SaveChanges as the document, so all of them are committed together.
                            Note n = GetNoteForDocument(context, orderDocument.Id);
                            if (n != null)
                            {
                                // GetNoteForDocument returns an instance this context already
                                // tracks; Attach on it is accepted, and Remove then marks it
                                // Deleted.
                                context.Notes.Attach(n);
                                context.Notes.Remove(n);
                            }
                            var documentNote = context.RtfNotes.FirstOrDefault(x => x.ElementId == orderDocument.Id && x.TableId == BazaNumber);
                            if (documentNote != null)
                            {
                                context.RtfNotes.Remove(documentNote);
                            }
                        }
                        context.SaveChanges();
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Inserts a new order or updates an existing one, decided by whether a row with its id
        /// exists. Any exception, including the not-found ones thrown below, is swallowed and
        /// SaveChanges is then not reached, so nothing is written and the caller gets no signal.
        /// </summary>
        public void Save(OrderDocument orderDocument)
        {
            try
            {
                if (orderDocument != null)
                {
                    // Null Description and RecipientName are turned into empty strings before
                    // saving.
                    if (orderDocument.Description == null)
                    {
                        orderDocument.Description = "";
                    }
                    if (orderDocument.RecipientName == null)
                    {
                        orderDocument.RecipientName = "";
                    }
                    using (var context = tradeDbContextFactory.Create())
                    {
                        // The stored order is read without tracking and then compared with the
                        // incoming graph to find positions and set elements that were removed.
                        OrderDocument dbOrder = context.OrderDocuments.AsNoTracking().FirstOrDefault(o => o.Id == orderDocument.Id);
                        if (dbOrder != null)
                        {
                            context.Entry(dbOrder).Collection(e => e.Elements).Load();

                            // An address with a positive id is looked up first among entities this
                            // context already tracks, then in the database. The incoming reference
                            // is replaced by that instance so the save points at the stored row
                            // instead of inserting a copy. A missing address throws.
                            if (orderDocument.BuyerAddress != null && orderDocument.BuyerAddress.Id > 0)
                            {
                                Address buyerAddr = context.Addresses.Local.FirstOrDefault(a => a.Id == orderDocument.BuyerAddress.Id);
                                if (buyerAddr == null)
                                {
                                    buyerAddr = context.Addresses.FirstOrDefault(a => a.Id == orderDocument.BuyerAddress.Id);
                                }
                                if (buyerAddr == null)
                                {
                                    throw new Exception("Nie znaleziono adresu nabywcy");
                                }
                                context.Entry(buyerAddr);
                                orderDocument.BuyerAddress = buyerAddr;
                            }
                            if (orderDocument.DeliveryAddress != null && orderDocument.DeliveryAddress.Id > 0)
                            {
                                Address deliveryAddr = context.Addresses.Local.FirstOrDefault(a => a.Id == orderDocument.DeliveryAddress.Id);
                                if (deliveryAddr == null)
                                {
                                    deliveryAddr = context.Addresses.FirstOrDefault(a => a.Id == orderDocument.DeliveryAddress.Id);
                                }
                                if (deliveryAddr == null)
                                {
                                    throw new Exception("Nie znaleziono adresu odbiorcy");
                                }
                                context.Entry(deliveryAddr);
                                orderDocument.DeliveryAddress = deliveryAddr;
                            }
                            // Products are resolved the same way for each position and set
                            // element. Products with id 0 or less are left as given.
                            foreach (OrderPosition pos in orderDocument.Elements)
                            {
                                if (pos.Product.Id > 0)
                                {
                                    Product product = context.Products.Local.FirstOrDefault(p => p.Id == pos.Product.Id);
                                    if (product == null)
                                    {
                                        product = context.Products.FirstOrDefault(p => p.Id == pos.Product.Id);
                                    }
                                    if (product == null)
                                    {
                                        throw new Exception("Nie znaleziono produktu");
                                    }
                                    context.Entry(product);
                                    pos.Product = product;
                                }
                                OrderPositionSet set = pos as OrderPositionSet;
                                if (set != null)
                                {
                                    foreach (OrderPositionSetElement element in set.Elements)
                                    {
                                        if (element.Product.Id > 0)
                                        {
                                            Product product = context.Products.Local.FirstOrDefault(p => p.Id == element.Product.Id);
                                            if (product == null)
                                            {
                                                product = context.Products.FirstOrDefault(p => p.Id == element.Product.Id);
                                            }
                                            if (product == null)
                                            {
                                                throw new Exception("Nie znaleziono produktu");
                                            }
                                            context.Entry(product);
                                            element.Product = product;
                                        }
                                    }
                                    // Elements present in the stored set but absent from the
                                    // incoming set are marked Deleted. Example: stored elements 7,
                                    // 8, 9 and incoming 7, 9 delete element 8.
                                    OrderPositionSet oSet = context.OrderPositions.AsNoTracking().FirstOrDefault(e => e.Id == set.Id) as OrderPositionSet;
                                    if (oSet != null)
                                    {
                                        foreach (int eId in oSet.Elements.Where(e => set.Elements.FirstOrDefault(el => el.Id == e.Id) == null)
                                                                         .Select(e => e.Id))
                                        {
                                            OrderPositionSetElement element = context.OrderPositionSetElements.FirstOrDefault(e => e.Id == eId);
                                            if (element != null)
                                            {
                                                context.Entry(element).State = EntityState.Deleted;
                                            }
                                        }
                                    }
                                }
                            }
                            // Positions stored for the order whose id is not among the incoming
                            // positions are removed. Their set elements are marked Deleted first,
                            // then the positions themselves.
                            IEnumerable<OrderPosition> removePositions = dbOrder.Elements.Where(p => orderDocument.Elements.FirstOrDefault(ps => ps.Id == p.Id) == null);
                            foreach (OrderPosition removeP in removePositions)
                            {
                                OrderPositionSet oSet = removeP as OrderPositionSet;
                                if (oSet != null)
                                {
                                    foreach (int eId in oSet.Elements.Select(e => e.Id))
                                    {
                                        OrderPositionSetElement element = context.OrderPositionSetElements.FirstOrDefault(e => e.Id == eId);
                                        if (element != null)
                                        {
                                            context.Entry(element).State = EntityState.Deleted;
                                        }
                                    }
                                }
                            }
                            // removePositions is a deferred query, so enumerating it here
                            // evaluates it again over the same in-memory collections.
                            foreach (int pId in removePositions.Select(p => p.Id))
                            {
                                OrderPosition element = context.OrderPositions.FirstOrDefault(ps => ps.Id == pId);
                                if (element != null)
                                {
                                    context.Entry(element).State = EntityState.Deleted;
                                }
                            }
                            // The note is synchronised in this branch only; the insert branch
                            // below simply adds a non-null note.
                            AddOrUpdateDocumentNote(context, orderDocument);
                        }
                        else
                        {
                            // The insert branch repeats the address and product resolution of the
                            // update branch so that Add, which marks reachable untracked entities
                            // as Added, does not insert existing addresses or products again.
                            if (orderDocument.BuyerAddress != null && orderDocument.BuyerAddress.Id > 0)
                            {
                                Address buyerAddr = context.Addresses.Local.FirstOrDefault(a => a.Id == orderDocument.BuyerAddress.Id);
                                if (buyerAddr == null)
                                {
                                    buyerAddr = context.Addresses.FirstOrDefault(a => a.Id == orderDocument.BuyerAddress.Id);
                                }
                                if (buyerAddr == null)
                                {
                                    throw new Exception("Nie znaleziono adresu nabywcy");
                                }
                                context.Entry(buyerAddr);
                                orderDocument.BuyerAddress = buyerAddr;
                            }
                            if (orderDocument.DeliveryAddress != null && orderDocument.DeliveryAddress.Id > 0)
                            {
                                Address deliveryAddr = context.Addresses.Local.FirstOrDefault(a => a.Id == orderDocument.DeliveryAddress.Id);
                                if (deliveryAddr == null)
                                {
                                    deliveryAddr = context.Addresses.FirstOrDefault(a => a.Id == orderDocument.DeliveryAddress.Id);
                                }
                                if (deliveryAddr == null)
                                {
                                    throw new Exception("Nie znaleziono adresu odbiorcy");
                                }
                                context.Entry(deliveryAddr);
                                orderDocument.DeliveryAddress = deliveryAddr;
                            }

                            foreach (OrderPosition pos in orderDocument.Elements)
                            {
                                if (pos.Product.Id > 0)
                                {
                                    Product product = context.Products.Local.FirstOrDefault(p => p.Id == pos.Product.Id);
                                    if (product == null)
                                    {
                                        product = context.Products.FirstOrDefault(p => p.Id == pos.Product.Id);
                                    }
                                    if (product == null)
                                    {
                                        throw new Exception("Nie znaleziono produktu");
                                    }
                                    context.Entry(product);
                                    pos.Product = product;
                                }
                                OrderPositionSet set = pos as OrderPositionSet;
                                if (set != null)
                                {
                                    foreach (OrderPositionSetElement element in set.Elements)
                                    {
                                        if (element.Product.Id > 0)
                                        {
                                            Product product = context.Products.Local.FirstOrDefault(p => p.Id == element.Product.Id);
                                            if (product == null)
                                            {
                                                product = context.Products.FirstOrDefault(p => p.Id == element.Product.Id);
                                            }
                                            if (product == null)
                                            {
                                                throw new Exception("Nie znaleziono produktu");
                                            }
                                            context.Entry(product);
                                            element.Product = product;
                                        }
                                    }
                                }
                            }
                            if (orderDocument.Note != null)
                            {
                                context.Notes.Add(orderDocument.Note);
                            }
                            // Adding the document adds its positions and set elements with it; the
                            // resolved addresses and products are already tracked and are not
                            // added as new rows.
                            context.OrderDocuments.Add(orderDocument);
                        }
                        context.SaveChanges();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Keeps at most one plain note per order, found with the same Typ, Baza and Super values
        /// that GetNoteForDocument filters on. An incoming note gets those values stamped. It is
        /// added when none is stored; otherwise the stored note is marked Modified. A null incoming
        /// note deletes the stored one.
        /// </summary>
        private void AddOrUpdateDocumentNote(ITradeDbContext context, OrderDocument orderDocument)
        {
            Note note = GetNoteForDocument(context, orderDocument.Id);
            if (orderDocument.Note != null)
            {
                orderDocument.Note.Typ = 0;
                orderDocument.Note.Baza = 28;
                orderDocument.Note.Super = orderDocument.Id;
                if (note == null)
                {
                    context.Notes.Add(orderDocument.Note);
                }
                else
                {
                    context.Entry(note).State = EntityState.Modified;
                }
            }
            else
            {
                if (note != null)
                {
                    context.Notes.Remove(note);
                }
            }
        }

        /// <summary>
        /// Reads the terminRozl column for the given document type code; 0 when no row matches. The
        /// column must map to short for SqlQuery to materialise it.
        /// </summary>
        public short GetDeadline(string docType)
        {
            short deadline = 0;

            using (var context = tradeDbContextFactory.Create())
            {
                string sqlZapytanie = $"SELECT terminRozl FROM HM.TD WHERE kod = @p0";
                List<short> lista = context.Database.SqlQuery<short>(sqlZapytanie, new SqlParameter("p0", docType)).ToList();
                if (lista.Count > 0)
                {
                    deadline = lista[0];
                }
            }
            return deadline;
        }
        /// <summary>
        /// Finds the plain note of an order using the same key that AddOrUpdateDocumentNote writes,
        /// so the two stay in step.
        /// </summary>
        private Note GetNoteForDocument(ITradeDbContext context, int orderDocumentId)
        {
            return context.Notes.FirstOrDefault(n => n.Typ == 0 && n.Baza == 28 && n.Super == orderDocumentId);
        }

        /// <summary>
        /// Reads the RTF note written by UpdateRtfNote, using the same (id, BazaNumber) key;
        /// returns null when none exists. The context here is created directly rather than through
        /// the factory.
        /// </summary>
        public RtfNote GetRtfNoteForDocument(int orderDocumentId)
        {
            using (var context = new TradeDbContext())
            {
                var rtfNote = context.RtfNotes.FirstOrDefault(n => n.ElementId == orderDocumentId && n.TableId == BazaNumber);
                return rtfNote;
            }
        }

        /// <summary>
        /// Returns only the order row found by Find, with no positions or related entities
        /// explicitly loaded; null when the id is absent.
        /// </summary>
        public OrderDocument GetOrderWithoutPosById(int id)
        {

            using (new ReadOrderDocumentScope())
            {
                using (var context = tradeDbContextFactory.Create())
                {
                    OrderDocument order = context.OrderDocuments.Find(id);
                    return order;
                }
            }
        }

        /// <summary>
        /// Returns the status of the first hm.tr row owned by the order with owner_base 45 and typ
        /// 0, or 4 when no such row exists.
        /// </summary>
        public short GetOrderStateById(int id)
        {

            short stateId = 4;
            using (var context = tradeDbContextFactory.Create())
            {
                string sqlZapytanie = $"select top 1 status from hm.tr where owner_id= @p0 and owner_base=45 and typ=0";
                List<short> lista = context.Database.SqlQuery<short>(sqlZapytanie, new SqlParameter("p0", id)).ToList();
                if (lista.Count > 0)
                {
                    stateId = lista[0];
                }

            }
            return stateId;

        }

        /// <summary>
        /// The context comes from the WorkingContext and is not disposed here, so the caller can
        /// compose and run the no-tracking query later.
        /// </summary>
        public IQueryable<OrderDocument> GetQueryable(WorkingContext ctx)
        {
            return ctx.Resolve(() => new TradeDbContext()).OrderDocuments.AsNoTracking();
        }

        /// <summary>
        /// Requests an application lock on the order, with BazaNumber cast to the table enum as the
        /// resource type. On success it returns an OrderLock describing the lock; if the lock is
        /// not granted it returns null.
        /// </summary>
        public Handel.Interfaces.DTO.DbLocks.IAppLock GetOrderLock(
            WorkingContext workingContext, int orderId, Handel.Interfaces.Enums.DbLocks.LockModes lockMode = Handel.Interfaces.Enums.DbLocks.LockModes.Exclusive
            )
        {

            if (workingContext.Resolve(() => new LockContext()).CreateAppLock(
                    (Handel.Interfaces.Enums.Tables)BazaNumber, orderId, lockMode))
            {
                return new Entities.OrderLock(orderId, 1, lockMode);
            }
            return null;
        }

        /// <summary>
        /// Releases only the locks created as OrderLock and skips any other IAppLock. Each is
        /// released with its own resource type, id and mode on a LockContext resolved the same way
        /// as in GetOrderLock.
        /// </summary>
        public void ReleaseOrderLocks(
            WorkingContext workingContext, IEnumerable<Handel.Interfaces.DTO.DbLocks.IAppLock> appLocks)
        {
            var lockContext = workingContext.Resolve(() => new LockContext());
            foreach (var appLock in appLocks)
            {
                if (appLock is Entities.OrderLock)
                {
                    lockContext.ReleaseAppLock(appLock.ResourceType, appLock.ResourceId, appLock.LockMode);
                }
            }
        }
    }


}
