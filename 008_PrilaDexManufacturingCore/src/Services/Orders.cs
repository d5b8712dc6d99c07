/*
 * Static helpers for production orders built on XPO sessions, the system session in
 * Globals.BISession and raw SQL or stored procedure calls. CloneOrder opens its own UnitOfWork and
 * rebuilds a new order from the source order's approved receipt, scaling quantities and times,
 * then commits everything in one step. Job card positions are read from a stored procedure and,
 * once filled in, are written back as order jobs. The save happens under per-order locks that are
 * always released in a finally block. Other helpers look up orders, report open orders with
 * receipt problems and join linked sales order data into strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Others;
using PrilaDex.Manufacturing.Core.Procedures;
using PrilaDex.Manufacturing.Integration.Classes;
using PrilaDex.Manufacturing.Module;
using DevExpress.Xpo.DB;

namespace PrilaDex.Manufacturing.Core.Services
{
    public static class Orders
    {
        /// <summary>
        /// Get order with the given plan detail ID
        /// </summary>
        /// <param name="session">Database session to read</param>
        /// <param name="detailid">Plan detail ID</param>
        /// <returns></returns>
        public static ProductionOrder GetOrderByPlanDetailID(Session session, int detailid)
        {
            // Matches orders whose PlanDetail equals the given plan detail ID.
            var crit = new OperandProperty("PlanDetail") == new OperandValue(detailid);
            var orders = new XPCollection<ProductionOrder>(session, crit);
            // Returns an order only when exactly one matches; none or several give null.
            if (orders.Count == 1)
            {
                return orders[0];
            }
            return null;
        }

        /// <summary>
        /// Load stock items used in production orders
        /// </summary>
        /// <returns>Loaded stock items</returns>
        public static XPDataView GetStockLinkBuffer()
        {
            var view = new XPDataView();
            string sql = $@"select * from MF.ProductionInventory
                           join MF.ProductionInventoryItem on ProductionInventoryItem.HMID = ProductionInventory.ItemID 
                           where DocStatus=0 or DocStatus=100 order by ProductionInventory.ID";

            // ExecuteQueryWithMetadata returns column metadata in result set 0 and the data rows
            // in result set 1. The loop reads each column's name at index 0 and its DBColumnType
            // name at index 2.
            var data = ((DevExpress.Xpo.Session)Globals.BISession.DBSystemSession).ExecuteQueryWithMetadata(sql);
            foreach (var row in data.ResultSet[0].Rows)
            {
                // Enum.Parse throws if the type name is not a DBColumnType member. Properties are
                // added in column order, which the positional LoadData below relies on.
                view.AddProperty((string)row.Values[0], DBColumn.GetType((DBColumnType)Enum.Parse(typeof(DBColumnType), (string)row.Values[2])));
            }
            view.LoadData(new SelectedData(data.ResultSet[1]));
            return view;
        }

        /// <summary>
        /// Clone the order
        /// </summary>
        /// <param name="sourceorderid">ID of the order to be cloned</param>
        /// <param name="qty">Optional quantity for the new order</param>
        public static ProductionOrder CloneOrder(int sourceorderid, decimal? qty = null)
        {
            // Every object created below belongs to this UnitOfWork and is saved by the single
            // CommitChanges at the end.
            var session = new UnitOfWork();
            var sourceorder = (ProductionOrder)session.GetObjectByKey(typeof(ProductionOrder), sourceorderid);
            if (sourceorder == null)
            {
                throw new ValidationError("Nie można odczytać zlecenia źródłowego");
            }
            // A fully produced order can be cloned only when an explicit quantity is passed.
            if (sourceorder.QTYPlanned <= sourceorder.QTYProduced && !qty.HasValue)
            {
                throw new Exception("Zlecenie zrealizowane w całości. Nie można kontynuować");
            }
            var rcp = sourceorder.Receipt;
            if (rcp == null)
            {
                throw new Exception("Nie można odnaleźć karty o podanym identyfikatorze!");
            }
            if (rcp.Status != ReceiptStatus.Aproved)
            {
                throw new Exception("Wskazana technologia nie ma statusu zatwierdzonego!");
            }
            if (!rcp.Validate())
            {
                throw new ValidationError(rcp.ValidationMessage);
            }
            if (!qty.HasValue)
            {
                // With no quantity given, the remainder is used: planned 100 and produced 60 give
                // 40.
                qty = sourceorder.QTYPlanned - sourceorder.QTYProduced; // Całość.
            }

            // Item, lot size, destination site and the calculation settings come from the receipt,
            // not from the source order. OriginalOrder links the clone back to its source.
            var prodorder = new ProductionOrder(session)
            {
                OrderType = sourceorder.OrderType,
                Receipt = rcp,
                QTYPlanned = (decimal)qty,
                Item = rcp.Item,
                QTYAll = (decimal)qty,
                LotSize = rcp.LotSize,
                OriginalOrder = sourceorder,
                Plan = sourceorder.Plan,
                DestSite = rcp.DestSite
            };
            // Appends a continuation note naming the source document number, on a new line after
            // any existing comments.
            prodorder.Comments = !string.IsNullOrEmpty(sourceorder.Comments) ? $"{sourceorder.Comments}{System.Environment.NewLine}Kontynuacja zlecenia nr {sourceorder.DocNumber}" : $"Kontynuacja zlecenia nr {sourceorder.DocNumber}";
            prodorder.PriceCalculateType = rcp.PriceCalculateType;
            prodorder.MaterialFlushMethod = rcp.MaterialFlushMethod;
            prodorder.ItemUoM = rcp.UoM;
            prodorder.EnableLotNumbers = rcp.Item.EnableLotNumbers;
            prodorder.EnableSerialNumbers = rcp.Item.EnableSerialNumbers;
            prodorder.SequencePattern = rcp.Item.SequencePattern;
            prodorder.Traceability = rcp.Item.Traceability;
            prodorder.ReservationOfOrderDeliveryNumber = rcp.Item.ReservationOfOrderDeliveryNumber;
            prodorder.AdditionalBool1 = sourceorder.AdditionalBool1;
            prodorder.AdditionalBool2 = sourceorder.AdditionalBool2;
            prodorder.AdditionalCmbValue1 = sourceorder.AdditionalCmbValue1;
            prodorder.AdditionalCmbValue2 = sourceorder.AdditionalCmbValue2;
            prodorder.AdditionalDate = sourceorder.AdditionalDate;
            prodorder.AdditionalDate2 = sourceorder.AdditionalDate2;
            prodorder.AdditionalNum1 = sourceorder.AdditionalNum1;
            prodorder.AdditionalNum2 = sourceorder.AdditionalNum2;
            prodorder.AdditionalString1 = sourceorder.AdditionalString1;
            prodorder.AdditionalString2 = sourceorder.AdditionalString2;

            prodorder.Priority = sourceorder.Priority;
            // If the source has no due date, this uses Manufacture.GetLastDayOfWeek for the date
            // seven days from today.
            prodorder.DueDate = sourceorder.DueDate ?? Manufacture.GetLastDayOfWeek(DateTime.Today.AddDays(7));

            // Order BOM text                    

            foreach (ProductionReceiptBOM bomitem in rcp.ProductionReceiptBOMs)
            {
                // Each BOM quantity is the per-unit quantity times the order quantity, rounded to
                // 4 places: 2.5 × 40 gives 100. UnitQTY keeps the per-unit value.
                var bomorderitem = new ProductionOrderBOM(session)
                {
                    Item = bomitem.Item,
                    LP = bomitem.LP,
                    SourceSite = bomitem.SourceSite,
                    QTYPlanned = Math.Round(bomitem.ItemQTY * (decimal)qty, 4),
                    UnitPrice = bomitem.ItemPrice,
                    UnitQTY = bomitem.ItemQTY,
                    ItemUoM = bomitem.ItemUoM
                };

                prodorder.ProductionOrderBOMs.Add(bomorderitem);
            }

            // Order Trash
            foreach (ProductionReceiptTrash item in rcp.ProductionReceiptTrashes)
            {
                // Trash lines are scaled exactly like BOM lines, per-unit quantity times order
                // quantity, rounded to 4 places.
                var trashitem = new ProductionOrderTrash(session)
                {
                    Item = item.Item,
                    DestSite = item.DestSite,
                    QTYPlanned = Math.Round(item.ItemQTY * (decimal)qty, 4),
                    ItemUoM = item.ItemUoM,
                    UnitPrice = item.ItemPrice,
                    UnitQTY = item.ItemQTY
                };

                prodorder.ProductionOrderTrashes.Add(trashitem);
            }

            // Operations
            foreach (ProductionReceiptOperation opitem in rcp.ProductionReceiptOperations)
            {
                var op = new ProductionOrderOperation(session);

                op.Operation = opitem.Operation;
                // The link to the receipt operation is kept because the relation step below uses
                // it to map receipt relations onto the new operations.
                op.ReceiptOperation = opitem;

                // Planned time scales with quantity, rounded to 5 places: 0.25 × 40 gives 10.
                // Setup time is copied unscaled.
                op.PlanedTime = Math.Round(opitem.UnitTime * (decimal)qty, 5);
                op.SetupTime = opitem.SetupTime;
                // FixedTime is only set when the receipt operation has it; otherwise it keeps the
                // new object's default.
                if (opitem.FixedTime) op.FixedTime = true;

                op.UoM = opitem.UnitTimeUoM;
                op.UnitPrice = opitem.UnitPrice;
                op.OperationSequence = opitem.OperationSequence;
                op.MaxEntities = opitem.MaxEntities;
                op.OutputQTY = opitem.OutputQTY;
                op.MachineCenter = opitem.MachineCenter;
                op.Machine = opitem.Machine;
                op.UnitQTY = opitem.UnitQTY;
                prodorder.ProductionOrderOperations.Add(op);
            }

            // Sorts the collection by OperationSequence, descending, which sets the order in which
            // the relation loop below visits operations.
            prodorder.ProductionOrderOperations.Sorting.Add(new SortProperty("OperationSequence", DevExpress.Xpo.DB.SortingDirection.Descending));

            // Relations

            foreach (ProductionOrderOperation op in prodorder.ProductionOrderOperations)
            {
                // For each receipt relation, this finds the new order's operations whose
                // ReceiptOperation is the receipt predecessor. The filter runs over the in-memory
                // operations collection, so it matches objects that are not yet saved.
                foreach (ProductionReceiptRelation relation in op.ReceiptOperation.ProductionReceiptRelationsOperations)
                {
                    var predecessor = new OperandProperty("ReceiptOperation") == new OperandValue(relation.Predecesor);
                    var opdependencies = new XPCollection<ProductionOrderOperation>(session, prodorder.ProductionOrderOperations, predecessor);
                    foreach (ProductionOrderOperation prev in opdependencies)
                    {
                        // Each relation is created in the same session and tied to both
                        // operations, so it is saved by the final commit.
                        var relationnew = new ProductionOrderRelations(session);
                        relationnew.OperationLine = op; // Current operation
                        relationnew.Predecesor = prev; // Predecessor operation.
                        relationnew.Delay = relation.Delay;
                        relationnew.Direction = relation.RelationType;
                    }
                }
            }

            // Costs
            foreach (ProductionReceiptCost costitem in rcp.ProductionReceiptCosts)
            {
                var costnew = new ProductionOrderCost(session)
                {
                    Cost = costitem.Cost
                };
                // Fixed-price costs keep the receipt quantity unscaled and set QTYReal to 1. Other
                // costs scale with quantity, rounded to 5 places: 0.5 × 40 gives 20.
                if (costitem.FixedPrice)
                {
                    costnew.QTYReal = decimal.One;
                    costnew.FixedPrice = true;
                    costnew.QTYPlanned = costitem.QTY;
                }
                else
                {
                    costnew.QTYPlanned = Math.Round(costitem.QTY * (decimal)qty, 5);
                }
                costnew.UoM = costitem.UoM;
                costnew.UnitPrice = costitem.Price;

                prodorder.ProductionOrderCosts.Add(costnew);
            }

            // Save
            try
            {
                // The new order is returned only after a successful commit.
                session.CommitChanges();
                return prodorder;
            }
            catch
            {
                // On failure, the session's identity map is cleared before rethrowing.
                session.DropIdentityMap();
                throw;
            }
        }

        /// <summary>
        /// Get initial onformation about job positions based on the machine center and machine
        /// </summary>
        /// <param name="session">Session to use</param>
        /// <param name="machinecenterid">Optional machine center ID</param>
        /// <param name="machineid">Optional machine ID</param>
        /// <returns></returns>
        public static List<ProductionOrderJobCard> GetJobPositions(Session session, int? machinecenterid, int? machineid)
        {
            // Builds the procedure call text with each ID, or the literal NULL when it is absent.
            var results =
                session.ExecuteQuery(
                    string.Format("exec MF.SP_GetJobsPositions {0},{1}",
                        machinecenterid == null ? "NULL" : machinecenterid.ToString(),
                        machineid == null ? "NULL" : machineid.ToString()));

            var retvalue = new List<ProductionOrderJobCard>();

            // Columns are read by position: 0 is the card ID, 1 the operation key, 8 and 9 the
            // start and end dates, and 10 the machine key. Other columns are ignored.
            foreach (var row in results.ResultSet[0].Rows)
            {
                var position = new ProductionOrderJobCard(session);
                position.ID = (string)row.Values[0];
                // GetObjectByKey yields null when no object has that key, leaving OrderLine empty.
                position.OrderLine = (ProductionOrderOperation)session.GetObjectByKey(typeof(ProductionOrderOperation), (int)row.Values[1]);
                position.StartDate = (DateTime)row.Values[8];
                position.EndDate = (DateTime)row.Values[9];
                position.Machine = (ProductionMachine)session.GetObjectByKey(typeof(ProductionMachine), (int?)row.Values[10]);
                retvalue.Add(position);
            }
            return retvalue;
        }

        /// <summary>
        /// Save all changed job cards into underlying production orders
        /// </summary>
        /// <param name="session">Session to use</param>
        /// <param name="positions">Positions to update orders with</param>
        public static void UpdateOrdersfromCollectiveCard(Session session, List<ProductionOrderJobCard> positions, ProductionWorker worker)
        {
            // Only positions marked Entry are kept. They are grouped by the order of their
            // operation line, so each order gets all of its positions in one group.
            var grouped =
                (from pos in positions
                 where pos.Entry
                 group pos by new { Order = pos.OrderLine.Order }
                     into g
                     select new { g.Key, Positions = (from x in g select x).ToList() }).ToList();

            // Records only the orders this call locked, so the finally block releases exactly
            // those.
            var ids = new List<int>();

            // With no entered positions, nothing is locked, changed or committed.
            if (grouped.Count > 0)
            {
                try
                {
                    // All groups are processed before one commit on the session cast to
                    // UnitOfWork. Any throw skips the commit, leaving earlier groups' changes
                    // uncommitted in the session.
                    for (var i = 0; i < grouped.Count; i++)
                    {
                        var order = grouped[i].Key.Order;
                        try
                        {
                            if (order != null)
                            {
                                //Lock the order
                                if (!Globals.CheckLockExists(order.ClassInfo.TableName, order.ID.ToString()))
                                {
                                    Globals.Lock(order.ClassInfo.TableName, order.ID.ToString());
                                    ids.Add(order.ID);

                                    foreach (var job in grouped[i].Positions)
                                    {
                                        var jobentry = new ProductionOrderJob(session) { Order = job.OrderLine.Order };
                                        // The system parameter picks the time model: start and end
                                        // timestamps, or a date plus hours. The chosen nullable
                                        // fields must have values, or .Value throws.
                                        if ((bool)Globals.GetSystemParameters(Module.Defs.ParametersJobsUseDetailedWorkerTime))
                                        {
                                            jobentry.DateStart = job.DateFrom.Value;
                                            jobentry.DateEnd = job.DateTo.Value;
                                        }
                                        else
                                        {
                                            jobentry.OperationDate = job.JobDate.Value;
                                            jobentry.Workhours = job.JobTime.Value;
                                        }
                                        jobentry.Machine = job.Machine;
                                        jobentry.Worker = worker;
                                        jobentry.QTYMaked = job.QTYProduced;
                                        jobentry.QTYRotten = job.QTYRejected;
                                        jobentry.Operation = job.OrderLine;
                                        jobentry.OperationCompleted = job.Completed;
                                        order.ProductionOrderJobs.Add(jobentry);
                                    }

                                    // Called once per order, after all of its job entries have
                                    // been added.
                                    order.UpdateOperations();
                                }
                                else
                                {
                                    throw new ValidationError("Zlecenie zablokowane do edycji: " + order.DocNumber);
                                }
                            }
                            else
                            {
                                throw new Exception("Nie można odczytać obiektu zlecenia!");
                            }
                        }
                        catch
                        {
                            throw;
                        }
                    }

                    ((UnitOfWork)session).CommitChanges();
                }

                finally
                {
                    // Runs on success or failure, releasing the lock for each order recorded in
                    // ids.
                    foreach (var id in ids)
                        Globals.UnLock("ProductionOrder", id.ToString());
                }

            }

        }

        /// <summary>
        /// Validate active and in progress orders
        /// </summary>
        /// <param name="session">XPO session to be used</param>
        /// <returns>List of issues. Empty dictionary if no issues found</returns>
        public static Dictionary<string, string> ValidateExistingOrdersForSchedule(Session session)
        {
            var retval = new Dictionary<string, string>();

            // Selects orders whose status is either Open or InProgress.
            var crit = new GroupOperator();
            crit.OperatorType = GroupOperatorType.Or;
            crit.Operands.Add(new OperandProperty("OrderStatus") == new OperandValue(ProductionOrderStatus.Open));
            crit.Operands.Add(new OperandProperty("OrderStatus") == new OperandValue(ProductionOrderStatus.InProgress));
            var orders = new XPCollection<ProductionOrder>(session, crit);
            // Results are keyed by DocNumber. Dictionary.Add throws if two reported orders share a
            // number. A missing receipt is reported before IsDirty is checked.
            foreach (var order in orders)
            {
                if (order.Receipt == null)
                    retval.Add(order.DocNumber, "Zlecenie bez technologii");
                else if (order.Receipt.IsDirty)
                    retval.Add(order.DocNumber, "Technologia zlecenia z błędami: " + order.Receipt.ReceiptCode);
            }
            return retval;
        }

        /// <summary>
        /// Counts demands that have a non-empty sales order number and joins their sales orders,
        /// contractor codes and external codes with " ;". Demands SO1, empty and SO2 give count 2
        /// and "SO1 ;SO2". Orders without a ParentOrderLine use their own plan detail's demands,
        /// child orders use the MasterProduct's demands, and the result is 0 without a PlanDetail.
        /// </summary>
        public static int GetSalesOrdersForProductionOrder(ProductionOrder order,out string salesOrders, out string contractors, out string externalCodes)
        {
            salesOrders = "";
            contractors = "";
            externalCodes = "";
            // The first pass only counts. The joining pass runs only when the count is above zero.
            int count = 0; 
            if (order.PlanDetail != null)
            {
                if (order.ParentOrderLine == null)
                {
                    if (order.PlanDetail.ProductionPlanDemands != null && order.PlanDetail.ProductionPlanDemands.Count > 0)
                    {
                        foreach (ProductionPlanDemand pd in order.PlanDetail.ProductionPlanDemands)
                            if (!string.IsNullOrEmpty(pd.SalesOrderNumber))
                                count++;
                        if (count > 0)
                        {
                            bool first = true;
                            foreach (ProductionPlanDemand pd in order.PlanDetail.ProductionPlanDemands)
                            {
                                if (!string.IsNullOrEmpty(pd.SalesOrderNumber))
                                {
                                    salesOrders += (first ? "" : " ;") + pd.SalesOrderNumber;
                                    contractors += (first ? "" : " ;") + pd.ContractorCode;
                                    // Each matching demand adds one external code, which may be
                                    // empty, keeping all three strings aligned segment by segment.
                                    externalCodes += (first ? "" : " ;") + GetExternalCode(pd.Item.HMID, pd.ContractorCode);
                                    first = false;
                                }
                            }
                        }
                    }
                    return count;
                }
                else
                {
                    // Child orders take their demand list from the plan detail's MasterProduct
                    // instead of their own.
                    if (order.PlanDetail.MasterProduct != null && order.PlanDetail.MasterProduct.ProductionPlanDemands.Count > 0)
                    {
                        foreach (ProductionPlanDemand pd in order.PlanDetail.MasterProduct.ProductionPlanDemands)
                            if (!string.IsNullOrEmpty(pd.SalesOrderNumber))
                                count++;
                        if (count > 0)
                        {
                            bool first = true;
                            foreach (ProductionPlanDemand pd in order.PlanDetail.MasterProduct.ProductionPlanDemands)
                            {
                                if (!string.IsNullOrEmpty(pd.SalesOrderNumber))
                                {
                                    salesOrders += (first ? "" : " ;") + pd.SalesOrderNumber;
                                    contractors += (first ? "" : " ;") + pd.ContractorCode;
                                    // Same joining as the root branch, with the separator added
                                    // only after the first matching demand.
                                    externalCodes += (first ? "" : " ;") + GetExternalCode(pd.Item.HMID, pd.ContractorCode);
                                    first = false;
                                }
                            }
                        }
                    }
                    return count;
                }
            }
            return 0;
        }

        public static string GetExternalCode(int idtw, string ContractorCode)
        {
            string code = "";
            // Any exception is swallowed, so the caller gets the codes gathered so far, usually an
            // empty string.
            try
            {
                string sql = @"SELECT HM.UZ.kodobcy 
                    FROM HM.UZ LEFT JOIN 
                    HM.TW ON HM.TW.id = HM.UZ.iduz LEFT OUTER JOIN
                    SSCommon.STContractors ON SSCommon.STContractors.Id = HM.UZ.idkh
                    WHERE SSCommon.STContractors.Shortcut = @p0 AND HM.TW.id = @p1 AND HM.UZ.typ = 32";

                var parameters = new QueryParameterCollection(new OperandValue(ContractorCode), new OperandValue(idtw));
                var results = ((Session)Globals.BISession.DBSystemSession).ExecuteQuery(sql, parameters);
                foreach (var row in results.ResultSet[0].Rows)
                {
                    code += row.Values[0].ToString();
                }
            }
            catch { }
            return code;
        }

    }
}
