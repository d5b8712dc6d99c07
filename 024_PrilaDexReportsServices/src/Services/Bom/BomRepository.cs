/*
 * Loads the bill-of-materials lines of a production order from ProductionDbContext and fills each
 * line with per-inventory stock states, collected quantities, deliveries and a document count. It
 * also lets the caller select an inventory or attach a new product line. GetBomItems maps the
 * order's BOM rows to BomItem objects and hands them to GetValuesForItems, which fetches states,
 * deliveries and collected quantities in batches and merges them item by item.
 * GetValuesForBomItem, SetDefaultInventory and CreateEmptyInventoryState refresh a single item,
 * and AttachProduct relies on them after inserting a row. Each database call opens and disposes
 * its own context, and every method except the constructor runs its body through
 * Executor.ExecuteMethod with a BomRepositoryMethod tag and its arguments.
 */
using CommunityToolkit.Mvvm.Messaging;
using Symfonia.MF.Reports.Common;
using Symfonia.MF.Reports.Common.Messages;
using Symfonia.MF.Reports.Data.DbContext;
using Symfonia.MF.Reports.Entities;
using Symfonia.MF.Reports.Interface.IObsoleteRepository;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.Delivery;
using Symfonia.MF.Reports.Models.Document;
using Symfonia.MF.Reports.Models.Mappers;
using Symfonia.MF.Reports.Models.Order;
using Symfonia.MF.Reports.Models.Product;
using Symfonia.MF.Reports.Models.Site;
using Symfonia.MF.Reports.Models.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;

namespace PrilaDex.Reports.Services.Services.Bom
{
    public class BomRepository : IBomRepository
    {
        /// <summary>
        /// Shared wrapper: each method passes its body lambda, its BomRepositoryMethod tag and its
        /// own arguments here, so adding a method means adding a matching tag.
        /// </summary>
        public MethodExecutor<BomRepositoryMethod> Executor { get; } = new MethodExecutor<BomRepositoryMethod>();

        /// <summary>
        /// Holds the order the UI works on: GetValuesForItems reads SelectedOrder.ID and
        /// AttachProduct edits SelectedOrder.BomItems, both without a null check, so a selected
        /// order must exist before those calls.
        /// </summary>
        private readonly IOrderRepository _orderRepository;

        public BomRepository(IOrderRepository orderRepository)
        {
            _orderRepository = orderRepository;
        }

        #region Rozwiazanie problemu z watkiem

        /// <summary>
        /// Clears IsSelected on every state of the item, then marks the chosen one and stores it as
        /// SelectedInventory, so the chosen state ends as the only flagged one when it belongs to
        /// the list; a null selectedInventory throws at the last step.
        /// </summary>
        public void SetInventory(BomItem selectedItem, InventoryState selectedInventory)
        {
            Executor.ExecuteMethod(() =>
            {
                foreach(var state in selectedItem.InventoryStates)
                {
                    state.IsSelected = false;
                }

                selectedItem.SelectedInventory = selectedInventory;
                selectedInventory.IsSelected = true;
            }, BomRepositoryMethod.SetInventory, selectedItem, selectedInventory);
        }

        public ICollection<BomItem> GetBomItems(int orderId)
        {
            return Executor.ExecuteMethod(() =>
            {
                using (var db = new ProductionDbContext())
                {
                    //pobranie wszystkich rekordów w boms bez korekt i złożeń
                    var boms = db.VMFPanelsOrderBoms.AsNoTracking().Where(bomItem => bomItem.OrderId == orderId)
                        .Include(x => x.Product)
                        .Include(c => c.ProductionOrderOperation)
                        .Include(c => c.ProductionOrderOperation.ProductionOperation)
                        .ToList();

                    // The rows are mapped first and then enriched in one batch by
                    // GetValuesForItems, rather than querying states and deliveries once per item.
                    var bomItems = boms.Select(x => ProductMapper.ToBomItem(x)).ToList();
                    GetValuesForItems(bomItems);
                    return bomItems;
                }
            }, BomRepositoryMethod.GetBomItems, orderId);
        }

        public bool CanAttachProductToOrderBom(int orderId, int productId)
        {
            return Executor.ExecuteMethod(() =>
            {
                using (var db = new ProductionDbContext())
                {
                    // Returns true only when no BOM row of this order references a product with
                    // that HMID, e.g. order 10 already holding HMID 55 gives false for (10, 55)
                    // and true for (10, 56).
                    var product = db.VMFPanelsOrderBoms.FirstOrDefault(x => x.OrderId == orderId && x.Product.HMID == productId);
                    if (product == null)
                        return true;

                    return false;
                }
            }, BomRepositoryMethod.CanAttachProductToOrderBom, orderId, productId);
        }

        /// <summary>
        /// Has two paths. When states are already loaded, it clears their flags, selects the one
        /// whose InventoryID equals bomItem.InventoryId (or adds a placeholder for the default site
        /// if none matches) and returns true. Otherwise it loads the item's states from the
        /// database, replaces the collection and selects the match, returning false on that path
        /// and whenever an exception is caught.
        /// </summary>
        public bool SetDefaultInventory(BomItem bomItem)
        {
            return Executor.ExecuteMethod(() =>
            {
                try
                {
                    if (bomItem.InventoryStates != null && bomItem.InventoryStates.Count > 0)
                    {
                        foreach (var inv in bomItem?.InventoryStates)
                        {
                            inv.IsSelected = false;
                        }
                        // Example: states for inventories 3 and 5 with bomItem.InventoryId 5
                        // select the state for 5; with InventoryId 7 nothing matches and a
                        // placeholder for site 7 is created.
                        bomItem.SelectedInventory = bomItem.InventoryStates.FirstOrDefault(x => x.InventoryID == bomItem.InventoryId);
                        if(bomItem.SelectedInventory != null)
                            bomItem.SelectedInventory.IsSelected = true;
                        else
                            CreateEmptyInventoryState(bomItem);

                        return true;
                    }

                    // GetInventoryStates returns one group per BomItem, so FirstOrDefault takes
                    // this item's group, or null when its product has no stock rows.
                    var listOfState = GetInventoryStates(new List<BomItem>() { bomItem })?.FirstOrDefault();

                    bomItem.InventoryStates = new ObservableCollection<InventoryState>();
                    if (listOfState != null)
                    {
                        foreach (var state in listOfState)
                        {
                            bomItem.InventoryStates.Add(state);
                        }
                        bomItem.SelectedInventory = listOfState.FirstOrDefault(x => x.InventoryID == bomItem.InventoryId);
                    }
                    else
                        CreateEmptyInventoryState(bomItem);
                }
                catch (Exception ex)
                {
                }
                return false;
            }, BomRepositoryMethod.SetDefaultInventory, bomItem);
        }


        /// <summary>
        /// Replaces bomItem.Deliveries with the delivery rows of the item's product in the given
        /// inventory, keeping rows with a non-null Iddkpz, Bufor equal to 0 and a positive
        /// ProductState.
        /// </summary>
        public void GetDeliveries(BomItem bomItem, int inventoryId)
        {
            Executor.ExecuteMethod(() =>
            {
                using (var db = new ProductionDbContext())
                {
                    // The state is rounded to five places before the comparison, so a residue such
                    // as 0.000004 rounds to zero and the row is dropped; the query runs at ToList,
                    // inside the using block.
                    var deliveryContext = db.DWs.AsNoTracking().Where(x => x.Iddkpz != null 
                    && Math.Round(x.ProductState, 5) > 0 
                    && x.ProductId == bomItem.Product.HMID 
                    && x.InventoryId == inventoryId 
                    && x.Bufor == 0);
                    var deliveryList = deliveryContext.ToList();
                    bomItem.Deliveries = deliveryList.Select(x => DeliveryMapper.ToDelivery(x)).ToObservableCollection();
                }
            }, BomRepositoryMethod.GetDeliveries, bomItem, inventoryId);
        }

        /// <summary>
        /// Batch enrichment. It first pulls state groups and delivery groups for all items, then
        /// the site codes and the order's collected quantities. Per item it attaches deliveries and
        /// states, fills missing codes, drops states whose site has no code and sets collected
        /// quantities. It then sums them, counts documents and reselects the default inventory.
        /// </summary>
        public void GetValuesForItems(IEnumerable<BomItem> bomItems)
        {
            Executor.ExecuteMethod(() =>
            {
                var stateList = GetInventoryStates(bomItems);
                // Deliveries are keyed by SelectedInventory?.InventoryID falling back to
                // InventoryId, so they follow whatever selection each item has before this loop
                // resets it.
                var deliveryslist = GetDeliveriesForBomItems(bomItems);

                using (var db = new ProductionDbContext())
                {
                    // Site ids and their KH codes are read once into memory, so filling a missing
                    // code below costs no extra query per state.
                    var queryInventory = db.ProductionSites.Select(c => new { c.Id, c.KH.Code }).ToList();
                    // One grouped query covers the whole order, keyed by BOM line and inventory;
                    // the order id comes from the repository's SelectedOrder rather than from the
                    // items.
                    var collectedList = GetCollectedQuantities(_orderRepository.SelectedOrder.ID);
                    foreach (var bomItem in bomItems)
                    {
                        // Groups are matched to items by Id; an item without deliveries gets an
                        // empty collection instead of null.
                        bomItem.Deliveries = deliveryslist.FirstOrDefault(c => c.Key.Id == bomItem.Id)?.ToObservableCollection() ?? new ObservableCollection<Delivery>();

                        // No matching group leaves InventoryStates null, which sends the item to
                        // the placeholder branch below.
                        bomItem.InventoryStates = stateList.FirstOrDefault(c => c.Key.Id == bomItem.Id)?.ToObservableCollection();

                        if (bomItem.InventoryStates != null)
                        {
                            // The loop walks a ToList copy because states can be removed from the
                            // collection inside it; removing from the collection being enumerated
                            // would throw.
                            foreach (var state in bomItem.InventoryStates.ToList())
                            {
                                if (string.IsNullOrEmpty(state.InventoryCode))
                                {
                                    state.InventoryCode = queryInventory.Where(c => c.Id == state.InventoryID)
                                        .Select(c => c.Code).FirstOrDefault();

                                    // A state whose site id is not in ProductionSites keeps a null
                                    // code and is removed from the item.
                                    if (state.InventoryCode is null)
                                        bomItem.InventoryStates.Remove(state);

                                }

                                decimal qtyCollected = collectedList
                                    .Where(c => c.InventoryId == state.InventoryID && c.BomItemId == bomItem.Id)
                                    .Select(c => c.CollectedQuantity)
                                    .FirstOrDefault() ?? 0;

                                state.QtyCollected = (double)qtyCollected;
                                // The flag is cleared for every state here and set again for the
                                // default one after the loop.
                                state.IsSelected = false;
                            }
                        }
                        else
                        {
                            // With no stock rows, one zero-quantity, pre-selected state for the
                            // item's default site is created; if that site is unknown the
                            // collection stays empty.
                            bomItem.InventoryStates = new ObservableCollection<InventoryState>();
                            var inventory = queryInventory.FirstOrDefault(x => x.Id == bomItem.InventoryId);
                            if (inventory != null)
                            {
                                InventoryState state = new()
                                {
                                    InventoryCode = inventory.Code,
                                    InventoryID = inventory.Id,
                                    ItemID = bomItem.Product.HMID,
                                    State = 0,
                                    IsSelected = true,
                                };
                                bomItem.SelectedInventory = state;
                                bomItem.InventoryStates.Add(state);
                            }
                        }

                        // Sums over the states left after removals, e.g. 40 and 2.5 give 42.5; an
                        // empty collection gives 0.
                        bomItem.QTYCollected = (decimal)bomItem.InventoryStates.Sum(c => c.QtyCollected);

                        // Counts rows of hm.mg joined to hm.mz through mz.super for this
                        // production order and product HMID, passed as positional parameters @p0
                        // and @p1; COUNT(*) always yields one row, which Single expects.
                        bomItem.DocumentCount = db.Database.SqlQuery<int>(@"
                                select COUNT(*) from hm.mg as mg
                                inner join hm.mz as mz on mz.super = mg.id
                                where ProductionOrderID = @p0 and idtw = @p1
                            ", bomItem.OrderId, bomItem.Product.HMID).Single();

                        // Reselects the state of the default inventory; if it was removed or never
                        // existed, SelectedInventory ends null.
                        bomItem.SelectedInventory = bomItem.InventoryStates.FirstOrDefault(x => x.InventoryID == bomItem.InventoryId);
                        if (bomItem.SelectedInventory != null)
                        {
                            bomItem.SelectedInventory.IsSelected = true;
                        }
                    }
                }
            }, BomRepositoryMethod.GetValuesForItems, bomItems);
        }

        /// <summary>
        /// Returns the order's documents with Status 10 and StockDocKind 76 or 77. The first
        /// projection runs in SQL, ToList materializes it, and the DTO is built in memory, where
        /// the cast to the StockDocKind enum happens. No IsTrash filter is applied here, unlike the
        /// quantity sums below.
        /// </summary>
        public ICollection<InventoryDocumentDTO> GetIssueDocummentsForOrder(Order selectedOrder)
        {
            return Executor.ExecuteMethod(() =>
            {
                using (var db = new ProductionDbContext())
                {
                    var documents = db.ProductionInventorys.Where(c => c.Status == 10 
                    && (c.StockDocKind == 76 || c.StockDocKind == 77)
                    && c.OrderID == selectedOrder.ID)
                        .Select(c => new
                        {
                            c.Id,
                            c.DocumentDate,
                            c.InventoryID,
                            c.QTY,
                            c.DocumentNumber,
                            c.InternalDocID,
                            c.CorrectionToNr,
                            CorrectionToID = c.CorrectionToId,
                            CorrectionToLineId = c.CorrectionToLineID,
                            StockDockID = c.StockDocumentID,
                            c.StockDocLineID,
                            BomItemId = c.BOMLineID,
                            c.IsCorrection,
                            c.StockDocKind,
                            DeliveryId = c.DeliveryID,
                            ItemId = c.ItemID,
                            c.Attribute1,
                        }).ToList()
                        .Select(c => new InventoryDocumentDTO()
                        {
                            ID = c.Id,
                            DocumentDate = c.DocumentDate,
                            InventoryId = c.InventoryID,
                            QTY = c.QTY,
                            DocumentNumber = c.DocumentNumber,
                            InternalDocId = c.InternalDocID,
                            CorrectionToLineId = c.CorrectionToLineId,
                            CorrectionToNr = c.CorrectionToNr,
                            CorrectionToId = c.CorrectionToID,
                            StockDockId = c.StockDockID,
                            StockDocLineID = c.StockDocLineID,
                            BomLineID = c.BomItemId,
                            StockDocKind = (StockDocKind)c.StockDocKind,
                            DeliveryId = c.DeliveryId,
                            ItemId = c.ItemId,
                            IsCorrection = c.IsCorrection,
                            Attribute1 = c.Attribute1,
                        }).ToList();
                    return documents;
                }
            }, BomRepositoryMethod.GetIssueDocummentsForOrder, selectedOrder);
        }

        /// <summary>
        /// Sums QTY of non-trashed documents with Status 10 and kind 76 or 77 for one BOM line and
        /// inventory; null quantities are skipped, and with no matching rows the database SUM
        /// yields null, which the caller treats as leave-unchanged.
        /// </summary>
        public double? GetCollectedQuantities(BomItem bomItem, InventoryState inventoryState)
        {
            return Executor.ExecuteMethod(() =>
            {
                decimal? qtySum = default;
                using (var db = new ProductionDbContext())
                {
                    var values = db.ProductionInventorys.Where(doc => doc.BOMLineID == bomItem.Id
                        && doc.Status == 10
                        && doc.InventoryID == inventoryState.InventoryID
                        && (doc.StockDocKind == 76
                            || doc.StockDocKind == 77)
                        && doc.IsTrash == false)
                        .Select(c => c.QTY)
                        .Where(x => x != default(decimal?))
                        .Sum(v => v);
                    qtySum = values;
                }
                return (double?)qtySum;
            }, BomRepositoryMethod.GetCollectedQuantities, bomItem, inventoryState);
        }

        /// <summary>
        /// Single-item refresh. It fills each state's code and collected quantity, at two queries
        /// per state, then applies SetDefaultInventory. It loads deliveries for the selected
        /// inventory, sums quantities and counts documents. A null InventoryStates or Product makes
        /// the body throw into the catch, and the remaining steps are skipped.
        /// </summary>
        public void GetValuesForBomItem(BomItem bomItem)
        {
            Executor.ExecuteMethod(() =>
            {
                if (bomItem == null) return;

                try
                {
                    foreach (var state in bomItem.InventoryStates)
                    {
                        SetInventoryStateCode(state);
                        SetInventoryStateCollectedQuantity(bomItem, state);
                    }

                    // Runs after codes and quantities are set; when the item has states this only
                    // fixes the selection, and when it has none it loads them fresh.
                    SetDefaultInventory(bomItem);

                    if (bomItem.SelectedInventory != null)
                    {
                        // Deliveries are loaded only for a selected inventory; without one,
                        // Deliveries keeps its previous value.
                        GetDeliveries(bomItem, bomItem.SelectedInventory.InventoryID);
                    }

                    bomItem.QTYCollected = (decimal)bomItem.InventoryStates.Sum(c => c.QtyCollected);

                    //pobranie ilości pzów
                    using (var db = new ProductionDbContext())
                    {
                        bomItem.DocumentCount = db.Database.SqlQuery<int>(@"
                                select COUNT(*) from hm.mg as mg
                                inner join hm.mz as mz on mz.super = mg.id
                                where ProductionOrderID = @p0 and idtw = @p1
                            ", bomItem.OrderId, bomItem.Product.HMID).Single();
                    }

                }
                catch (Exception e)
                {
                }
            }, BomRepositoryMethod.GetValuesForBomItem, bomItem);
        }

        /// <summary>
        /// Builds the new line from the first item in SelectedOrder.BomItems whose state is Unknow,
        /// replacing the newBomItem argument. With a default source site setting, it fills and
        /// inserts the row, then re-adds the item with quantityToRelase set. It returns (true,
        /// message), (false, missing default site) or (false, not added) when no Unknow item exists
        /// or anything throws.
        /// </summary>
        public Tuple<bool, string> AttachProduct(int orderId, int productId, BomItem newBomItem, double quantityToRelase, string userCode)
        {
            return Executor.ExecuteMethod(() =>
            {
                try
                {
                    using (var db = new ProductionDbContext())
                    {
                        newBomItem = _orderRepository.SelectedOrder.BomItems.FirstOrDefault(c => c.BomItemState == BomItemState.Unknow);

                        if (newBomItem != null)
                        {
                            var query = db.ProductionSysSettings.FirstOrDefault(c => c.Key == Symfonia.MF.Reports.Common.Defs.ParametersDefaultSourceSiteID);
                            var query2 = db.ProductionSysSettings.FirstOrDefault(c => c.Key == Symfonia.MF.Reports.Common.Defs.ParametersDefaultWorkUoM);

                            if (query != null && query.Value != null)
                            {
                                // The item is taken out before the highest LP is computed so its
                                // own number does not count; it is added back after it is saved
                                // and filled.
                                _orderRepository.SelectedOrder.BomItems.Remove(newBomItem);

                                // The setting value must parse as an int; otherwise int.Parse
                                // throws and the method returns the not-added result.
                                newBomItem.InventoryId = int.Parse(query.Value);

                                // Ascending order makes the last value the highest; LPs 1, 2 and 5
                                // give 5 and the new item gets 6, while an empty list gives 0.
                                int lastLp = _orderRepository.SelectedOrder.BomItems.OrderBy(c => c.LP).Select(c => c.LP).LastOrDefault();

                                var product = db.ProductionInventoryItems.FirstOrDefault(c => c.HMID == productId);
                            ProductsView productsView = ProductMapper.ToProductsView(product);

                            newBomItem.Product = productsView;
                            newBomItem.BomItemState = BomItemState.Added;
                            newBomItem.OrderId = orderId;
                            newBomItem.Comments = "Dodany przez: " + userCode;
                            newBomItem.LP = lastLp + 1;
                            newBomItem.ItemUoM = newBomItem?.Product?.UoM;


                            ProductionOrderBom orderBom = new()
                                {
                                    Lp = lastLp,
                                    SourceSiteId = newBomItem.InventoryId,
                                    OrderId = newBomItem.OrderId,
                                    ItemId = newBomItem.Product.HMID,
                                    UnitPrice = newBomItem?.Product?.Price,
                                    ItemUoM = newBomItem?.Product?.UoM,
                                    Comments = newBomItem?.Comments,
                                };

                                db.ProductionOrderBoms.Add(orderBom);
                                // SaveChanges inserts the row, and the generated Id is then read
                                // from orderBom to link the in-memory item to it.
                                db.SaveChanges();

                                newBomItem.Id = orderBom.Id;

                                // Runs only after Id is set, since collected quantities and
                                // deliveries are looked up by that id and product.
                                SetDefaultInventory(newBomItem);
                                GetValuesForBomItem(newBomItem);

                                newBomItem.QuantityToRelease = quantityToRelase;
                                _orderRepository.SelectedOrder.BomItems.Add(newBomItem);

                                return new Tuple<bool, string>(true, "Pomyślnie dodany surowiec do bom");
                            }
                            else
                            {
                                return new Tuple<bool, string>(false, "Brak wskazanego magazynu domyślnego");
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                }
                return new Tuple<bool, string>(false, "Nie dodano surowca do bom");
            }, BomRepositoryMethod.AttachProduct, orderId, productId, newBomItem, quantityToRelase, userCode);
        }

        /// <summary>
        /// Looks up the item's default site by InventoryId with its KH loaded, then appends a
        /// zero-quantity state for it and makes it SelectedInventory. If the site is missing
        /// nothing changes, and a null InventoryStates throws into the catch.
        /// </summary>
        public void CreateEmptyInventoryState(BomItem bomItem)
        {
            Executor.ExecuteMethod(() =>
            {
                try
                {
                    Site site = null;
                    using (var db = new ProductionDbContext())
                    {
                        var query = db.ProductionSites.Include(x => x.KH).FirstOrDefault(x => x.Id == bomItem.InventoryId);
                        if (query != null)
                        {
                            site = SiteMapper.ToSite(query);
                        }
                    }
                    if (site != null)
                    {
                        InventoryState state = new()
                        {
                            InventoryCode = site.Code,
                            InventoryID = site.Id,
                            ItemID = bomItem.Product.HMID,
                            State = 0,
                            IsSelected = true,
                        };
                        bomItem.SelectedInventory = state;
                        bomItem.InventoryStates.Add(state);
                    }
                }
                catch (Exception ex)
                {
                }
            }, BomRepositoryMethod.CreateEmptyInventoryState, bomItem);
        }

        /// <summary>
        /// Overwrites QtyCollected only when the sum is non-null, so an inventory without matching
        /// documents keeps its earlier value.
        /// </summary>
        public void SetInventoryStateCollectedQuantity(BomItem bomItem, InventoryState inventoryState)
        {
            Executor.ExecuteMethod(() =>
            {
                var quantity = GetCollectedQuantities(bomItem, inventoryState);
                if (quantity != null)
                    inventoryState.QtyCollected = (double)quantity;
            }, BomRepositoryMethod.SetInventoryStateCollectedQuantity, bomItem, inventoryState);
        }

        /// <summary>
        /// Sets the code from the site's KH; an unknown site gets a fallback such as "Id: 7"
        /// instead of null.
        /// </summary>
        public void SetInventoryStateCode(InventoryState inventoryState)
        {
            Executor.ExecuteMethod(() =>
            {
                using (var db = new ProductionDbContext())
                {
                    var code = db.ProductionSites.Where(x => x.Id == inventoryState.InventoryID).Select(x => x.KH.Code).FirstOrDefault();
                    inventoryState.InventoryCode = code;

                    if (inventoryState.InventoryCode == null)
                    {
                        inventoryState.InventoryCode = "Id: " + inventoryState.InventoryID.ToString();
                    }
                }
            }, BomRepositoryMethod.SetInventoryStateCode, inventoryState);
        }

        /// <summary>
        /// Groups the order's qualifying documents by BOM line and inventory in SQL, summing QTY
        /// per group; rows (12, 3, 10), (12, 3, 30) and (12, 5, 2) give (12, 3, 40) and (12, 5, 2).
        /// </summary>
        public List<Utils.GetCollectedQuantityResult> GetCollectedQuantities(int orderId)
        {
            return Executor.ExecuteMethod(() =>
            {
                using (var db = new ProductionDbContext())
                {
                    var documents = db.ProductionInventorys.AsNoTracking().Where(doc1 =>
                        doc1.Status == 10 && 
                        (
                        doc1.StockDocKind == 76 ||
                        doc1.StockDocKind == 77) &&
                        doc1.IsTrash == false && 
                        doc1.OrderID == orderId)
                        .Select(c => new
                        {
                            c.QTY,
                            c.BOMLineID,
                            c.InventoryID
                        })
                        .GroupBy(doc => new
                        {
                            doc.BOMLineID,
                            doc.InventoryID
                        })
                        .Select(documents => new Utils.GetCollectedQuantityResult()
                        {
                            InventoryId = documents.Key.InventoryID, 
                            BomItemId = documents.Key.BOMLineID,
                            CollectedQuantity = documents.Sum(c => c.QTY)
                        }).ToList(); 
                    return documents; 
                } 
            }, BomRepositoryMethod.GetCollectedQuantities, orderId);
        }
        /// <summary>
        /// Pairs items with open delivery rows on inventory and product, then groups the mapped
        /// deliveries by item. Items without deliveries are absent from the result.
        /// </summary>
        public List<IGrouping<BomItem, Delivery>> GetDeliveriesForBomItems(IEnumerable<BomItem> bomItems)
        {
            return Executor.ExecuteMethod(() =>
            {
                using (var db = new ProductionDbContext())
                {
                    var documentContext = db.DWs.AsNoTracking()
                    .Where(delivery => delivery.Iddkpz != null && Math.Round(delivery.ProductState, 5) > 0
                    && delivery.Bufor == 0);

                    // bomItems is an in-memory sequence, so this join runs in memory and reads
                    // every row passing the filter above; the ToList below runs while the context
                    // is still open.
                    var childsAndParents = bomItems.Join(documentContext,
                        bomItem => new
                        {
                            InventoryId = bomItem.SelectedInventory?.InventoryID ?? bomItem.InventoryId,
                            ProductId = bomItem.Product.HMID
                        },
                        document => new
                        {
                            document.InventoryId,
                            ProductId = document.ProductId
                        },
                        (bomItem, document) => document
                        ); //wszystkie składniki j/w

                    var deliveries = childsAndParents.Select(x => DeliveryMapper.ToDelivery(x)).ToList();

                    // The second join repeats the key match on mapped Delivery objects to recover
                    // which item each delivery belongs to.
                    var bomIdAndDeliveries = bomItems.Join(deliveries,
                        bomItem => new
                        {
                            InventoryId = bomItem.SelectedInventory?.InventoryID ?? bomItem.InventoryId,
                            ProductId = bomItem.Product.HMID
                        },
                        document => new
                        {
                            document.InventoryId,
                            document.ProductId
                        },
                        (bomItem, document) => new
                        {
                            bomItem = bomItem,
                            document = document
                        });

                    var grouppedDocuments = bomIdAndDeliveries.GroupBy(a => a.bomItem, a => a.document).ToList();
                    return grouppedDocuments;
                }
            }, BomRepositoryMethod.GetDeliveriesForBomItems, bomItems);
        }
        
        /// <summary>
        /// Joins items to VExtItemsQTYs rows on product HMID, maps each row to an InventoryState,
        /// pairs the states back to their items and groups them by item. Items whose product has no
        /// rows are absent from the result.
        /// </summary>
        public List<IGrouping<BomItem, InventoryState>> GetInventoryStates(IEnumerable<BomItem> bomItems)
        {
            return Executor.ExecuteMethod(() =>
            {
                using (var db = new ProductionDbContext())
                {
                    var stateContext = db.VExtItemsQTYs.AsNoTracking();

                    var childsAndParents = bomItems.Join(stateContext,
                        bomItem => bomItem.Product.HMID,
                        inventoryState => inventoryState.ItemID,
                        (bomItem, inventoryState) => inventoryState
                        );

                    // ToList materializes the in-memory join while the context is open, since it
                    // is disposed when the using block ends.
                    var stateFrame = childsAndParents.Select(x => SiteMapper.ToInventoryState(x)).ToList();

                    var bomIdAndInventoryState = bomItems.Join(stateFrame,
                        bomItem => bomItem.Product?.HMID,
                        inventoryState => inventoryState?.ItemID,
                        (bomItem, inventoryState) => new
                        {
                            bomItem = bomItem,
                            inventoryState = inventoryState
                        });

                    var grouppedInventoryStates = bomIdAndInventoryState.GroupBy(a => a.bomItem, a => a.inventoryState).ToList();

                    return grouppedInventoryStates;
                }
            }, BomRepositoryMethod.GetInventoryStates, bomItems);
        }
    }
    #endregion
}
