/*
 * Loads production orders through a unit of work and turns the stored entities into Order models
 * enriched with produced quantities, the destination site, additional fields and product
 * classifications. It also changes an order's due date or status and answers yes/no checks with
 * localized messages. Every public method runs its body through the shared Executor, passing an
 * OrderServiceMethod tag and its own arguments. The lookups by operation id and by document number
 * first resolve an order id and then call GetOrderWithAllDependencies, which maps the entity and
 * hands it to FillOrder. FillOrder in turn drives SetQtyProduced, GetAdditionalFields and
 * GetClassifications, and the write methods report success only when the unit of work's Save
 * returns a positive count.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using PrilaDex.Common.SQL.DAL;
using Symfonia.MF.Reports.Common;
using Symfonia.MF.Reports.Common.Language.MainManager;
using Symfonia.MF.Reports.Entities;
using Symfonia.MF.Reports.Models;
using PrilaDex.Manufacturing.Common.Interfaces;
using PrilaDex.Manufacturing.Common.Services.AdditionalField;
using Symfonia.MF.Reports.Models.Mappers;
using Symfonia.MF.Reports.Models.Operation;
using Symfonia.MF.Reports.Models.Order;
using Symfonia.MF.Reports.Models.Trash;
using Symfonia.MF.Reports.Interface.IData;
using Symfonia.MF.Reports.Interface.IRepository;
using Symfonia.MF.Reports.Interface.IServices;


namespace PrilaDex.Reports.Services.Services.Orders
{
    public class OrderService : IOrderService
    {
        /// <summary>
        /// Used only by FillOrder to resolve the order's destination site.
        /// </summary>
        private readonly IInventoryService _inventoryService;
        /// <summary>
        /// Supplies every localized message returned by the Check* methods.
        /// </summary>
        private readonly ILanguageManager _languageManager;
        /// <summary>
        /// Gives access to the repositories, the raw Database for SQL queries, and Save. Updates
        /// staged on several repositories in one method are committed by that method's single Save
        /// call.
        /// </summary>
        private readonly IUnitOfWork _unitOfWork;
        /// <summary>
        /// Created once per service instance. Each public method passes it a delegate, an
        /// OrderServiceMethod tag and its arguments.
        /// </summary>
        public MethodExecutor<OrderServiceMethod> Executor { get; } = new MethodExecutor<OrderServiceMethod>();


        /// <summary>
        /// Stores the dependencies as given; nothing is checked for null here.
        /// </summary>
        public OrderService(IInventoryService inventoryService, ILanguageManager languageManager,
            IUnitOfWork unitOfWork)
        {
            _inventoryService = inventoryService;
            _languageManager = languageManager;
            _unitOfWork = unitOfWork;
        }
        
        /// <summary>
        /// Loads the order entity with its related data, maps it with ToOrder, and then enriches
        /// the model in place through FillOrder. The lookup methods pass -1 when nothing matched,
        /// and that id reaches the repository unchanged.
        /// </summary>
        public Order GetOrderWithAllDependencies(int orderId)
        {
            return Executor.ExecuteMethod(
                () =>
                {
                    var entity = _unitOfWork.ProductionOrders.GetOrderWithAllDependencies(orderId);

                    // FillOrder returns early on a null order, so a null mapping result passes
                    // through unenriched.
                    var order = entity.ToOrder();
                    FillOrder(order);

                    return order;
                },
                OrderServiceMethod.GetOrderWithAllDependencies,
                orderId);
        }

        /// <summary>
        /// Finds the operation first and uses its OrderId. A missing operation yields -1, which is
        /// then handed to GetOrderWithAllDependencies.
        /// </summary>
        public Order GetOrderWithAllDependenciesByOrderOperationId(int orderOperadionId)
        {
            return Executor.ExecuteMethod(
                () =>
                {
                    int orderId = _unitOfWork.ProductionOrderOperations.Get(orderOperadionId)?.OrderId ?? -1;
                    var order = GetOrderWithAllDependencies(orderId);
                    FillOrder(order);
                  
                    return order;
                },
                OrderServiceMethod.GetOrderWithAllDependenciesByOrderOperationId,
                orderOperadionId);
        }

        /// <summary>
        /// Resolves a document number in two stages, an exact DocNumber match and then a fuzzy
        /// match, and loads whatever id results.
        /// </summary>
        public Order GetOrderWithAllDependenciesByDocNumber(string docNumberPattern)
        {
            return Executor.ExecuteMethod(
                () =>
                {
                    // Exact match. ISNULL turns "no row" into -1 rather than an empty result, so
                    // FirstOrDefault always sees a value. A null pattern is sent as an empty
                    // string.
                    int orderId = _unitOfWork.Database.SqlQuery<int>(@"select Cast(isNull( (select top 1 id AS [Value] from mf.ProductionOrder where DocNumber = @docNumber),-1) as int)", new SqlParameter()
                    {
                        ParameterName = "@docNumber",
                        Value = docNumberPattern ?? string.Empty
                    }).FirstOrDefault();
                    // Fuzzy fallback. If the input starts with some stored Prefix, that prefix is
                    // stripped and only orders with that Prefix are searched for the remainder;
                    // otherwise all DocNumbers are searched. Ranking prefers rows that still
                    // contain the text once their Sufix is removed, then higher Sufix, then
                    // DocNumber. Example: for prefix P and input P15, the remainder is 15. A row
                    // whose DocNumber holds 15 outside its suffix outranks one where 15 appears
                    // only inside the suffix.
                    if (orderId == -1)
                    {
                        orderId = _unitOfWork.Database
                            .SqlQuery<int>(@"
	                        declare @prefix  varchar(250) = (select top 1 Prefix from mf.ProductionOrder where @docNumber like Prefix+'%')
                            declare @result int = -1
                            if @prefix is not null
                            begin
                                set @docNumber=REPLACE(@docNumber, @prefix, '');	
								set @result=(
									SELECT top 1 id
									FROM mf.ProductionOrder
									WHERE Prefix=@prefix and DocNumber like '%'+@docNumber+'%'
									order by CASE WHEN REPLACE(DocNumber, Sufix, '') LIKE '%'+@docNumber+'%' THEN 0 ELSE 1 END, Sufix desc, DocNumber
								);
                            end
                            else
                            begin 
                                set @result=(
									SELECT top 1 id
									FROM mf.ProductionOrder
									WHERE DocNumber like '%'+@docNumber+'%'
									order by CASE WHEN REPLACE(DocNumber, Sufix, '') LIKE '%'+@docNumber+'%' THEN 0 ELSE 1 END, Sufix desc, DocNumber
								)
                            end                                                                 
                            select isnull(@result,-1)
                        ", new SqlParameter()
                            {
                                ParameterName = "@docNumber",
                                Value = docNumberPattern
                            }).FirstOrDefault();
                    }

                    // If both stages found nothing, -1 is passed on here.
                    var order = GetOrderWithAllDependencies(orderId);
                    return order;
                },
                OrderServiceMethod.GetOrderWithAllDependenciesByDocNumber,
                docNumberPattern);
        }

        /// <summary>
        /// Returns only orders of the given type and number whose status is New or InProcess,
        /// newest CreateDate first.
        /// </summary>
        public IEnumerable<Order> GetOrdersByTypeAndNumber(int orderTypeid, int number)
        {
            return Executor.ExecuteMethod(() =>
                {
                    var orders = _unitOfWork.ProductionOrders.GetAll(x =>
                        x.OrderTypeID == orderTypeid && x.Number == number
                                                     && (x.OrderStatus == (int) OrderStatus.New //0 datebase int
                                                         || x.OrderStatus == (int) OrderStatus.InProcess)) //10 datebase int
                        .OrderByDescending(x => x.CreateDate).ToList();
                    // The entities are already materialized by ToList, but ToOrder runs lazily
                    // when the caller enumerates. These orders are not passed through FillOrder,
                    // so produced quantities, site and fields stay unset.
                    var preparedOrders = orders.Select(x => x.ToOrder());
                    return preparedOrders;
                },
                OrderServiceMethod.GetOrdersByTypeAndNumber,
                orderTypeid,
                number);
        }

        /// <summary>
        /// Returns the waste lines of one order, mapped with ToTrash.
        /// </summary>
        public IEnumerable<Trash> GetOrderTrashes(int orderId)
        {
            return Executor.ExecuteMethod(() =>
                {
                    // Product is included so the mapping can read it without a further query.
                    var orders = _unitOfWork.ProductionOrderTrashes
                        .GetAll(filter: item => item.OrderId == orderId,
                            include => include
                                .Include(z => z.Product)
                        ).ToList();

                    var preparedOrders = orders.Select(x => x.ToTrash());
                    return preparedOrders;
                },
                OrderServiceMethod.GetOrderTrashes,
                orderId);
        }
        
        /// <summary>
        /// A null dateTime clears the due date. Returns false when the order does not exist or Save
        /// reports no changed rows.
        /// </summary>
        public bool ChangeDueDate(int orderId, DateTime? dateTime)
        {
            return Executor.ExecuteMethod(() =>
                {
                    var productionOrder = _unitOfWork.ProductionOrders.Get(orderId);
                    if (productionOrder == null) return false;

                    productionOrder.DueDate = dateTime;
                    _unitOfWork.ProductionOrders.Update(productionOrder);

                    var result = _unitOfWork.Save();

                    return result > 0;
                },
                OrderServiceMethod.ChangeDueDate,
                orderId,
                dateTime);
        }

        /// <summary>
        /// Sets the new status and reports whether Save changed any rows. A missing order returns
        /// false before anything is staged.
        /// </summary>
        public bool ChangeOrderStatus(int orderId, OrderStatus status)
        {
            return Executor.ExecuteMethod(() =>
                {
                    var productionOrder = _unitOfWork.ProductionOrders.Get(orderId);
                    if (productionOrder == null) return false;

                    productionOrder.OrderStatus = (int) status;

                    // if status == CloseAndCancel all operation will close
                    if (status == OrderStatus.CloseAndCancel && productionOrder.ProductionOrderOperations != null)
                    {
                        // Runs only for CloseAndCancel with operations loaded. Every such
                        // operation is set to Closed and staged, so the order and its operations
                        // are saved in the same Save call below.
                        foreach (var productionOrderOperation in productionOrder.ProductionOrderOperations)
                        {
                            productionOrderOperation.OperationStatus = (int)OperationStatus.Closed;
                            _unitOfWork.ProductionOrderOperations.Update(productionOrderOperation);
                        }
                    }

                    _unitOfWork.ProductionOrders.Update(productionOrder);

                    var result = _unitOfWork.Save();

                    return result > 0;
                },
                OrderServiceMethod.ChangeOrderStatus,
                orderId,
                status);
        }

        /// <summary>
        /// The bool is true only for New and InProcess, meaning the order is still open; the string
        /// is the matching localized text.
        /// </summary>
        public Tuple<bool, string> CheckOrderStatus(int orderId)
        {
            return Executor.ExecuteMethod(() =>
                {
                    var orderStatus = _unitOfWork.ProductionOrders.GetOrderStatus(orderId);
                    // A missing status, meaning no order or no value, reports OperationError.
                    if (!orderStatus.HasValue)
                    {
                        return new Tuple<bool, string>(false, _languageManager.CommonManager.OperationError);
                    }

                    switch ((OrderStatus) orderStatus)
                    {
                        case OrderStatus.Canceled:
                            return new Tuple<bool, string>(false, _languageManager.CommonManager.OrderCanceled);
                        case OrderStatus.New:
                            return new Tuple<bool, string>(true, _languageManager.CommonManager.Opened);
                        case OrderStatus.InProcess:
                            return new Tuple<bool, string>(true, _languageManager.CommonManager.InProcess);
                        case OrderStatus.Closed:
                            return new Tuple<bool, string>(false, _languageManager.CommonManager.TheOrderIsClosed);
                        // Closed and CloseAndCancel share the same message.
                        case OrderStatus.CloseAndCancel:
                            return new Tuple<bool, string>(false, _languageManager.CommonManager.TheOrderIsClosed);
                    }

                    // Any stored value outside the listed cases ends here.
                    return new Tuple<bool, string>(false, _languageManager.CommonManager.OperationError);
                },
                OrderServiceMethod.CheckOrderStatus,
                orderId);
        }
        
        /// <summary>
        /// Counts started jobs of the order whose planned job has Finished status. The count goes
        /// through planned job, order operation and operation.
        /// </summary>
        public Tuple<bool, string> CheckFinishedStartedJobExist(int orderId)
        {
            return Executor.ExecuteMethod(() =>
                {
                    var message = string.Empty;

                    // The Finished value and orderId are formatted into the SQL text by string
                    // interpolation before the query runs.
                    var existedFinishedStartedJob = _unitOfWork.Database.SqlQuery<int>($@"SELECT COUNT(*) FROM [MF].[ProductionOrderStartedJob] sj 
                 left join mf.ProductionOrderPlannedJob pj on pj.ID = sj.PlannedJobID 
                 left join mf.ProductionOrderOperation oo on oo.ID = pj.OperationID 
                 left join mf.ProductionOperation o on o.ID = oo.OperationID 
                 where pj.OperationStatus = {(int)OperationStatus.Finished} and
                 oo.OrderID={orderId}").FirstOrDefault();

                    // Any matching job yields true together with the ThereAreOpenJobCardsForOrder
                    // message; otherwise false with an empty message.
                    if (existedFinishedStartedJob > 0)
                    {
                        if (!string.IsNullOrEmpty(message)) message += "\n\n";
                        message += _languageManager.CommonManager.ThereAreOpenJobCardsForOrder; ;

                        return new Tuple<bool, string>(true, message);
                    }

                    return new Tuple<bool, string>(false, message);
                },
                OrderServiceMethod.CheckFinishedStartedJobExist,
                orderId);
        }

        /// <summary>
        /// Compares the order's waste lines with its ProductReceipt documents of Status 10.
        /// Receipts without a TrashLine count as finished-product receipts, and receipts with one
        /// count as waste receipts.
        /// </summary>
        public Tuple<bool, string> CheckIncomDocExists(int orderId)
        {
            return Executor.ExecuteMethod(() =>
                {
                    var message = string.Empty;

                    var trash = _unitOfWork.ProductionOrderTrashes
                        .GetAll(x => x.OrderId == orderId).ToList();
                    var docsTrash = _unitOfWork.ProductionInventories
                        .GetAll(item => item.OrderID == orderId && item.Status == 10
                                                                && item.StockDocKind == (int) StockDocKind.ProductReceipt
                                                                && item.TrashLine == null).ToList();

                    var docsTheRest = _unitOfWork.ProductionInventories
                        .GetAll(item => item.OrderID == orderId && item.Status == 10
                                                                && item.StockDocKind == (int) StockDocKind.ProductReceipt
                                                                && item.TrashLine != null).ToList();

                    // More waste lines than waste receipts sets the waste warning; a null
                    // translation becomes an empty string.
                    if (trash.Count > docsTheRest.Count)
                        message = _languageManager.CommonManager.NotAllWasteHasBeenAccepted ?? "";

                    // Missing finished-product receipts append their message after a blank line
                    // and return true. Example: 3 waste lines, 2 waste receipts and 0 product
                    // receipts return true with both messages. With product receipts present the
                    // result is false, but the waste warning may still be in the message.
                    if (docsTrash.Count == 0)
                    {
                        if (!string.IsNullOrEmpty(message)) message += "\n\n";
                        message += _languageManager.CommonManager.ThereAreNoIssuedAcceptanceDocumentsForTheFinishedProduct;

                        return new Tuple<bool, string>(true, message);
                    }

                    return new Tuple<bool, string>(false, message);
                },
                OrderServiceMethod.CheckIncomDocExists,
                orderId);
        }

        /// <summary>
        /// Does nothing for a null order. Otherwise it writes three quantity totals and the receipt
        /// precision onto the given order.
        /// </summary>
        public void SetQtyProduced(Order order)
        {
            Executor.ExecuteMethod(() =>
                {
                    if (order != null)
                    {
                        // A single query covers all three statuses and both document kinds and
                        // excludes waste rows. The split by status below then happens in memory.
                        var productInventories = _unitOfWork.ProductionInventories
                            .GetAll(x => x.OrderID == order.ID &&
                                         (x.Status == (int) StockStatus.inCompany ||
                                          x.Status == (int) StockStatus.awaiting ||
                                          x.Status == (int) StockStatus.PreReceept) &&
                                         (x.StockDocKind == (int) StockDocKind.ProductReceipt || x.StockDocKind ==
                                             (int) StockDocKind.ProductionOrderIssueCommonPart)
                                         && x.IsTrash == false)
                            .ToList();
                        // Each total treats a null QTY as 0. Example: inCompany rows of 5 and null
                        // plus a PreReceept row of 2 give QtyProduced 5, QtyBufored 2 and
                        // ProducedQtyAwaiting 0.
                        order.QtyProduced = productInventories.Where(x => x.Status == (int) StockStatus.inCompany)
                            .ToList()
                            .Aggregate(decimal.Zero, (a, b) => a + (b.QTY ?? 0));

                        order.QtyBufored = productInventories.Where(x => x.Status == (int) StockStatus.PreReceept)
                            .ToList()
                            .Aggregate(decimal.Zero, (a, b) => a + (b.QTY ?? 0));

                        order.ProducedQtyAwaiting = productInventories.Where(x => x.Status == (int)StockStatus.awaiting)
                            .ToList()
                            .Aggregate(decimal.Zero, (a, b) => a + (b.QTY ?? 0));

                        // A null ReceiptID is looked up as -1. A missing receipt or a null
                        // precision gives 0.
                        order.QTYPrecision = _unitOfWork.ProductionReceipts.Get(order.ReceiptID ?? -1)?.QTYPrecision ?? 0;
                    }
                },
                OrderServiceMethod.SetQtyProduced,
                order);
        }

        /// <summary>
        /// Enriches an order already mapped from its entity. The steps are planned quantities per
        /// operation, produced quantities, destination site, additional fields and then product
        /// classifications.
        /// </summary>
        public void FillOrder(Order order)
        {
            Executor.ExecuteMethod(() =>
                {
                    if (order == null) return;

                    // An operation with UnitQTY exactly 0 (not null) gets OutputQTY times the
                    // order's planned quantity. Example: OutputQTY 2 and order QTYPlanned 50 give
                    // 100. A null OutputQTY makes .Value throw InvalidOperationException.
                    foreach (var orderOperation in order?.OrderOperations ?? new List<OrderOperation>())
                    {
                        if (order.QTYPlanned != null && (orderOperation.UnitQTY == 0 && orderOperation.UnitQTY != null))
                            orderOperation.QTYPlanned = (orderOperation.OutputQTY * order.QTYPlanned.Value).Value;
                    }

                    SetQtyProduced(order);

                    order.SelectedSite = _inventoryService.GetSiteById(order.DestSiteID);

                    // The resolved site is marked selected. A site that is not found leaves
                    // SelectedSite null.
                    if (order.SelectedSite != null) order.SelectedSite.IsSelected = true;

                    order.AllAdditionalFields = GetAdditionalFields(order);
                    
                    // Any failure while loading classifications is swallowed, so
                    // ProductClassifications keeps its previous value. This includes a null
                    // ProductView, connection errors and the errors GetClassifications throws.
                    try
                    {
                        // Classifications use a separate connection from ConnectionStringSupplier,
                        // not the unit of work, and it is disposed after the call.
                        using (var m = new SqlConnection(ConnectionStringSupplier.ConnectionString))
                        {
                            m.Open();
                            order.ProductClassifications = GetClassifications(m, order.ProductView.HMID);
                        }
                    }
                    catch (Exception)
                    {
                        //Nothing
                    }
                },
                OrderServiceMethod.FillOrder,
                order);
        }
        
        /// <summary>
        /// Builds a flat name/value list with ten fixed entries named after the order's properties,
        /// followed by one entry per custom field. Null strings, combo values and dates become
        /// empty strings, while bools and numbers use ToString directly.
        /// </summary>
        public List<IAdditionalField> GetAdditionalFields(Order order)
        {
            return Executor.ExecuteMethod(() =>
                {
                    var allFields = new List<IAdditionalField>();

                    allFields.Add(new AdditionalFieldData() {Nazwa = "AdditionalBool1", Wartosc = order.AdditionalBool1.ToString()});
                    allFields.Add(new AdditionalFieldData() {Nazwa = "AdditionalBool2", Wartosc = order.AdditionalBool2.ToString()});
                    allFields.Add(new AdditionalFieldData() {Nazwa = "AdditionalCmbValue1", Wartosc = order.AdditionalCmbValue1 != null ? order.AdditionalCmbValue1.ToString() : ""});
                    allFields.Add(new AdditionalFieldData() {Nazwa = "AdditionalCmbValue2", Wartosc = order.AdditionalCmbValue2 != null ? order.AdditionalCmbValue2.ToString() : ""});
                    allFields.Add(new AdditionalFieldData() {Nazwa = "AdditionalDate", Wartosc = order.AdditionalDate == null ? "" : order.AdditionalDate.ToString()});
                    allFields.Add(new AdditionalFieldData() {Nazwa = "AdditionalDate2", Wartosc = order.AdditionalDate2 == null ? "" : order.AdditionalDate2.ToString()});
                    allFields.Add(new AdditionalFieldData() {Nazwa = "AdditionalNum1", Wartosc = order.AdditionalNum1.ToString()});
                    allFields.Add(new AdditionalFieldData() {Nazwa = "AdditionalNum2", Wartosc = order.AdditionalNum2.ToString()});
                    allFields.Add(new AdditionalFieldData() {Nazwa = "AdditionalString1", Wartosc = order.AdditionalString1 != null ? order.AdditionalString1.ToString() : ""});
                    allFields.Add(new AdditionalFieldData() {Nazwa = "AdditionalString2", Wartosc = order.AdditionalString2 != null ? order.AdditionalString2.ToString() : ""});

                    // A custom field's entry takes its definition's Caption as the name. A null
                    // AdditionalFields collection throws here.
                    foreach (var addfield in order.AdditionalFields)
                    {
                        var additionalField = new AdditionalFieldData(addfield.AdditionalField.Caption, addfield.Value);
                        allFields.Add(additionalField);
                    }

                    return allFields;
                },
                OrderServiceMethod.GetAdditionalFields,
                order);
        }

        /// <summary>
        /// Reads the product's classification values in two queries. The first gets the active
        /// classification definitions, and from them a dynamic SELECT is built and executed for
        /// product HMID. Each result cell becomes one name/value entry.
        /// </summary>
        public List<IAdditionalField> GetClassifications(SqlConnection sqlCconnection, int HMID)
        {
            return Executor.ExecuteMethod(() =>
                {
                    var allFields = new List<IAdditionalField>();
                    var dt1 = new DataTable("Classification");
                    var cmd = @"SELECT Id, ClassificationsId, Classifications, Caption, Active, Dictionary FROM [MF].[vMFProductClassificationDef]" +
                              "WHERE Active = 1 ";
                    using (var da1 = new SqlDataAdapter(cmd, sqlCconnection))
                    {
                        //dodajemy wybrane kolumny
                        da1.Fill(dt1);
                    }

                    var _select = "";
                    var _columns = "";
                    var i = 0;
                    var _captions = new Dictionary<string, int>();
                    //Przygotowujemy kolumny dla polecenia SQL. Poniewa¿ zawieraja one spacje dlatego potrzebne jest ich uj¹cie w '', a apostrof w ''
                    foreach (DataRow row in dt1.Rows)
                    {
                        // An empty Caption falls back to the Classifications name, which is also
                        // the alias of the result column.
                        var _caption = string.IsNullOrEmpty((string)row["Caption"]) ? (string)row["Classifications"] : (string)row["Caption"];
                        // Two definitions with the same caption make Add throw, which FillOrder
                        // swallows, leaving the order without classifications.
                        _captions.Add(_caption, i++);
                        // Spaces become '#' to form the stored column name. ']' is doubled for the
                        // bracket quoting, and apostrophes are doubled because the select list
                        // sits inside a SQL string literal.
                        var _column = row["Classifications"].ToString().Replace(' ', '#').Replace("]", "]]").Replace("'", "''");
                        // Apostrophes are quadrupled because the alias sits inside a quoted alias
                        // that is itself inside the outer literal, which is two levels of quoting.
                        var _alias = _caption.Replace("'", "''''");
                        var _name = ((string) row["Classifications"]).Replace("'", "''");
                        // Dictionary classifications read the _Val column. Example:
                        // Classifications "Main group" with Dictionary true and Caption "Group"
                        // adds [CDim_Main#group_Val] as ''Group'' to the select and 'CDim_Main
                        // group_Val' to the column filter.
                        if ((bool) row["Dictionary"])
                        {
                            _select += "[CDim_" + _column + "_Val] as ''" +
                                       _alias + "'',";
                            _columns += "'CDim_" + _name + "_Val',";
                        }
                        else
                        {
                            _select += "[CDim_" + _column + "] as ''" +
                                       _alias + "'',";
                            _columns += "'CDim_" + _name + "',";
                        }
                    }

                    // Removes the trailing comma left by the loop.
                    if (_select.Length > 0)
                    {
                        _select = _select.Substring(0, _select.Length - 1);
                    }

                    if (_columns.Length > 0)
                    {
                        _columns = _columns.Substring(0, _columns.Length - 1);
                    }

                    // With no active definitions, the query selects every column and no column
                    // filter is added.
                    if (_select.Length == 0) _select = "*";
                    var _where = _columns.Length == 0
                        ? ""
                        : " and column_name IN (" + _columns + ") ";
                    // The outer batch assigns the select text to @sql from
                    // information_schema.columns of ProductClassification. If none of the listed
                    // columns exists, no row is read and @sql stays NULL, and appending the FROM
                    // part keeps it NULL. The FROM part joins the classification data to HM.TW
                    // through the element shortcut and filters on TW.id equal to HMID.
                    cmd =
                        "declare @sql nvarchar(max) " + Environment.NewLine +
                        "SELECT @sql = 'SELECT " + _select + " ' " + Environment.NewLine +
                        "from information_schema.columns " + Environment.NewLine +
                        "where table_name = 'ProductClassification' " + _where + " " + Environment.NewLine +
                        "set @sql = @sql + ' FROM SSCommon.ProductClassification LEFT OUTER JOIN " + Environment.NewLine +
                        "SSCommon.STElements ON STElements.ElementId = ProductClassification.ElementId  RIGHT OUTER JOIN " +
                        Environment.NewLine +
                        "HM.TW ON SSCommon.STElements.Shortcut = HM.TW.kod INNER JOIN " + Environment.NewLine +
                        "SSCommon.STElementKinds ON SSCommon.STElementKinds.ElementKindId = SSCommon.STElements.ElementKindId AND SSCommon.STElementKinds.Guid = ''E9BD9EFF-1D12-46A5-94AE-56A4805AF519'' " +
                        Environment.NewLine + $@"WHERE TW.id = {HMID}' " + Environment.NewLine +
                        "exec sp_executesql @sql";

                    var dt2 = new DataTable("ProductClassification");
                    using (var da2 = new SqlDataAdapter(cmd, sqlCconnection))
                    {
                        //dodajemy skonstruowany SQL
                        da2.Fill(dt2);
                    }

                    // Every returned row adds one entry per column, named by the column alias.
                    // Several rows therefore repeat the same names.
                    foreach (DataRow row in dt2.Rows)
                    {
                        foreach (DataColumn col in dt2.Columns)
                        {
                            allFields.Add(new AdditionalFieldData()
                            {
                                Nazwa = col.ColumnName.ToString(),
                                Wartosc = row[col].ToString()
                            });
                        }
                    }

                    return allFields;
                },
                OrderServiceMethod.GetClassifications,
                sqlCconnection,
                HMID);
        }

        /// <summary>
        /// Returns the raw stored status value, or null, without mapping it to OrderStatus.
        /// </summary>
        public int? GetOrderStatus(int orderId)
        {
            return Executor.ExecuteMethod(() =>
                {
                    return _unitOfWork.ProductionOrders.GetOrderStatus(orderId);
                },
                OrderServiceMethod.GetOrderStatus,
                orderId);
        }

    }
}
