/*
 * Builds production orders from stored production receipts and maintains those receipts: copying,
 * archiving, deleting, checking them before scheduling, and summing open order quantities per
 * receipt or item and site. MakeFromReceipt works in its own UnitOfWork inside an explicit
 * transaction. It copies the receipt's header, BOM, trash, operation and cost lines onto a new
 * ProductionOrder, scales per-unit quantities by the ordered quantity, and then links order
 * operations to their BOM lines and predecessors. ArchiveReceipt and CloneReceipt refuse a code
 * that GetReceiptByCode already finds, then deep-copy the receipt graph with a Cloner and commit.
 * DeleteReceipt and ValidateReceiptsForSchedule check the lock table through Globals before
 * touching a receipt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Module;

namespace PrilaDex.Manufacturing.Core.Services
{
    public static class Receipt 
    {
        /// <summary>
        /// Creates and commits a new ProductionOrder for qty units of the receipt with key
        /// ReceiptID, and returns it still belonging to this method's UnitOfWork. An ordertypeid
        /// that is null or not positive falls back to the order type stored under the
        /// default-receipt-order system parameter.
        /// </summary>
        public static PrilaDex.Manufacturing.Core.Business.ProductionOrder MakeFromReceipt(int ReceiptID, decimal qty, int? ordertypeid, string comments)
        {
            // Zero or negative quantities are rejected before any database access, because every
            // planned quantity below is scaled by qty.
            if (qty <= 0) throw new ArgumentException("Nieprawidłowa ilość!");

            // A fresh UnitOfWork on the default data layer keeps the new order apart from any
            // caller session, and every object created below belongs to it.
            UnitOfWork uow = new UnitOfWork(XpoDefault.DataLayer);

            ProductionOrderType ordertype;
            ProductionReceipt receipt = (ProductionReceipt)uow.GetObjectByKey(typeof(ProductionReceipt), ReceiptID);
            if (receipt == null) throw new Exception("Nie można odnaleźć karty o podanym identyfikatorze!");

            // The receipt must pass its own validation, and its ValidationMessage becomes the text
            // of the ValidationError.
            if (!receipt.Validate()) throw new ValidationError(receipt.ValidationMessage);

            // An ordertypeid of 0 or -1 is treated the same as null and uses the system default.
            if (ordertypeid == null || ordertypeid <= 0)
            {
                ordertype = uow.GetObjectByKey(typeof (ProductionOrderType),
                                                    Globals.GetSystemParameters(Module.Defs.ParametersDefaultReceiptOrder)) as ProductionOrderType;
               
            }
            else
            {
                ordertype = uow.GetObjectByKey(typeof(ProductionOrderType),
                                                    ordertypeid) as ProductionOrderType;
            }
            
            // Either lookup can yield null, through an unknown key or a failed as-cast, so a
            // missing type stops the method before the transaction begins.
            if (ordertype == null) throw new ValidationError("Brak zdefiniowanego typu dokumentu zlecenia do karty!");

            // Everything from here to the commit runs in one explicit transaction, so a failed
            // commit can be rolled back as a whole.
            uow.BeginTransaction();
            PrilaDex.Manufacturing.Core.Business.ProductionOrder order = new PrilaDex.Manufacturing.Core.Business.ProductionOrder(uow);
            order.OrderType = ordertype;
            order.Receipt = receipt;
            order.QTYPlanned = qty;
            order.Item = receipt.Item;
            order.QTYAll = qty;
            order.LotSize = receipt.LotSize;
            order.DestSite = receipt.DestSite;
            // Only an exactly empty comments string skips the prefix. For example, "urgent" with
            // receipt comments "X" gives "urgent", a newline, then "X". A null value takes the
            // second branch and gives a leading newline.
            order.Comments = comments == "" ? receipt.Comments : comments + System.Environment.NewLine + receipt.Comments;
            order.PriceCalculateType = receipt.PriceCalculateType;
            order.MaterialFlushMethod = receipt.MaterialFlushMethod;
            order.ItemUoM = receipt.UoM;
            // Lot, serial, sequence-pattern and traceability settings come from the receipt's
            // item, not from the receipt itself.
            order.EnableLotNumbers = receipt.Item.EnableLotNumbers;
            order.EnableSerialNumbers = receipt.Item.EnableSerialNumbers;
            order.SequencePattern = receipt.Item.SequencePattern;
            order.Traceability = receipt.Item.Traceability;
            order.ReservationOfOrderDeliveryNumber = receipt.Item.ReservationOfOrderDeliveryNumber;

            // Number of decimal places used to round the scaled BOM and trash quantities, read
            // from the default-work-precision system parameter.
            int measure_default_precision = 4;
            int.TryParse((string)Globals.GetSystemParameters(Module.Defs.ParametersDefaultWorkPrecision), out measure_default_precision);
            // BOM lines are added in LP order; the operation loop below later matches them to
            // operations by LP.
            foreach (ProductionReceiptBOM b in receipt.ProductionReceiptBOMs.OrderBy(x => x.LP))
            {
                ProductionOrderBOM bom = new ProductionOrderBOM(uow);
                bom.Item = b.Item;
                bom.LP = b.LP;
                bom.SourceSite = b.SourceSite;
                // Planned quantity is the per-unit quantity times qty. For example, ItemQTY 0.125
                // and qty 3 give 0.375, which stays 0.375 at 4 places.
                bom.QTYPlanned = Math.Round(b.ItemQTY * qty, measure_default_precision);
                bom.UnitPrice = b.ItemPrice;
                bom.UnitQTY = b.ItemQTY;
                bom.ItemUoM = b.ItemUoM;
                order.ProductionOrderBOMs.Add(bom);
            }

            // Trash lines use the same scaling and rounding as BOM lines, in the receipt
            // collection's own order.
            foreach (ProductionReceiptTrash tr in receipt.ProductionReceiptTrashes)
            {
                ProductionOrderTrash trash = new ProductionOrderTrash(uow);
                trash.LP = tr.LP;
                trash.Item = tr.Item;
                trash.DestSite = tr.DestSite;
                trash.QTYPlanned = Math.Round(tr.ItemQTY * qty, measure_default_precision);
                trash.ItemUoM = tr.ItemUoM;
                trash.UnitPrice = tr.ItemPrice;
                trash.UnitQTY = tr.ItemQTY;
                order.ProductionOrderTrashes.Add(trash);
            }

            foreach (ProductionReceiptOperation rop in receipt.ProductionReceiptOperations)
            {
                ProductionOrderOperation op = new ProductionOrderOperation(uow);
                op.Operation = rop.Operation;
                // Keeping the source receipt operation lets the relation pass below find
                // predecessors through their receipt counterparts.
                op.ReceiptOperation = rop;
                // Fixed-time operations plan a single UnitTime regardless of quantity, while
                // others scale by qty, rounded to 5 places. For example, UnitTime 0.2 and qty 12
                // give 2.4, but with FixedTime set the value stays 0.2. Setup time is copied
                // unscaled.
                op.PlanedTime = Math.Round((rop.FixedTime ? 1 : qty) * rop.UnitTime, 5);
                op.SetupTime = rop.SetupTime;
                op.FixedTime = rop.FixedTime;
                op.UoM = rop.UnitTimeUoM;
                op.UnitPrice = rop.UnitPrice;
                op.OperationSequence = rop.OperationSequence;
                op.MaxEntities = rop.MaxEntities;
                op.OutputQTY = rop.OutputQTY;
                op.MachineCenter = rop.MachineCenter;
                op.Machine = rop.Machine;
                op.UnitQTY = rop.UnitQTY;
                order.ProductionOrderOperations.Add(op);
                // Every order BOM line whose LP appears in this receipt operation's BOM list is
                // pointed at this order operation. If several operations list the same LP, the
                // last one processed wins.
                foreach (ProductionReceiptBOM receiptBom in rop.ProductionReceiptBOMs)
                {
                    List<ProductionOrderBOM> lstBom = order.ProductionOrderBOMs.Where(c => c.LP == receiptBom.LP).ToList();
                    foreach (ProductionOrderBOM orderBom in lstBom)
                    {
                        orderBom.OrderOperation = op;
                    }
                }
            }

            // Sorts the operations collection by OperationSequence, descending, before the
            // relation pass iterates it.
            order.ProductionOrderOperations.Sorting.Add(new SortProperty("OperationSequence", DevExpress.Xpo.DB.SortingDirection.Descending));

            // This pass runs only after all operations exist, because a predecessor may come later
            // in the receipt's operation list.
            foreach (ProductionOrderOperation op in order.ProductionOrderOperations)
            {
                foreach (ProductionReceiptRelation rep in op.ReceiptOperation.ProductionReceiptRelationsOperations)
                {
                  
                    // Selects, from the order's operations, those created from the receipt
                    // relation's predecessor operation.
                    CriteriaOperator filter = new OperandProperty("ReceiptOperation") == new OperandValue(rep.Predecesor);
                    XPCollection<ProductionOrderOperation> xpcc = new XPCollection<ProductionOrderOperation>(uow, order.ProductionOrderOperations, filter);
                    foreach (ProductionOrderOperation oo in xpcc)
                    {
                        // Each match becomes a relation from op to that predecessor, copying the
                        // delay and direction. It is not added to a collection here; it is created
                        // in the same UnitOfWork and is saved by the commit below.
                        ProductionOrderRelations releation = new ProductionOrderRelations(uow);
                        releation.OperationLine = op;
                        releation.Predecesor = oo;
                        releation.Delay = rep.Delay;
                        releation.Direction = rep.RelationType;
                    }
                    
                }
            }

            

            foreach (ProductionReceiptCost cost in receipt.ProductionReceiptCosts)
            {
                ProductionOrderCost c = new ProductionOrderCost(uow);
                c.LP = cost.LP;
                c.Cost = cost.Cost;
                // Fixed-price costs keep their quantity unscaled and get a real quantity of 1.
                // Other costs scale by qty, so QTY 2 with qty 10 gives 20.
                if (cost.FixedPrice)
                {
                    c.QTYReal = 1;
                    c.FixedPrice = true;
                    c.QTYPlanned = cost.QTY;
                }
                else
                {
                    c.QTYPlanned = Math.Round(cost.QTY * qty, 5);
                }
                c.UoM = cost.UoM;
                c.UnitPrice = cost.Price;
                order.ProductionOrderCosts.Add(c);
            }

            // If the commit throws, the transaction is rolled back and the exception is rethrown,
            // so no order is returned.
            try
            {
                uow.CommitTransaction();
                return order;
            }
            catch
            {
                uow.RollbackTransaction();
                throw;
            }
            
            
            
        }

        /// <summary>
        /// Shorthand that uses the default order type and adds no extra comments.
        /// </summary>
        public static PrilaDex.Manufacturing.Core.Business.ProductionOrder MakeFromReceipt(int ReceiptID, decimal qty)
        {
            return MakeFromReceipt(ReceiptID, qty, null, "");
        }

        /// <summary>
        /// Returns the quantity still to produce on orders for a receipt at a destination site. For
        /// each order with OrderStatus from 0 to 29, it takes QTYPlanned minus MF.GetQTYProduced,
        /// floored at 0, and sums the results. For example, planned 10 with 4 produced plus planned
        /// 5 with 7 produced gives 6 + 0 = 6.
        /// </summary>
        public static decimal GetManufacturedReceiptQTYs(Session session, int receiptID, int siteID)
        {
            string sql = "SELECT  SUM(CASE WHEN (QTYPlanned - MF.GetQTYProduced(ProductionOrder.ID)) < 0 THEN 0 ELSE isnull(QTYPlanned - MF.GetQTYProduced(ProductionOrder.ID),0) END) AS QTYinProcess ";
            sql += "FROM  MF.ProductionOrder WHERE OrderStatus >= 0 AND OrderStatus < 30 AND receiptID = {0} AND DestSiteID= {1} GROUP BY receiptID, DestSiteID";

            // GROUP BY yields no row when no order matches, so ExecuteScalar returns null and the
            // method returns 0.
            decimal? result = (decimal?)session.ExecuteScalar(string.Format(sql, receiptID, siteID));
            return result ?? 0;
        }

        /// <summary>
        /// Same calculation as GetManufacturedReceiptQTYs, but filtered by item instead of by
        /// receipt.
        /// </summary>
        public static decimal GetManufacturedItemQTYs(Session session, int itemID, int siteID)
        {

            string sql = "SELECT  SUM(CASE WHEN (QTYPlanned - MF.GetQTYProduced(ProductionOrder.ID)) < 0 THEN 0 ELSE Isnull(QTYPlanned - MF.GetQTYProduced(ProductionOrder.ID),0) END) AS QTYinProcess ";
            sql += "FROM  MF.ProductionOrder WHERE OrderStatus >= 0 AND OrderStatus < 30 AND itemID = {0} AND DestSiteID= {1} GROUP BY itemID, DestSiteID";

            decimal? result = (decimal?)session.ExecuteScalar(string.Format(sql, itemID, siteID));
            return result ?? 0;
        }


        /// <summary>
        /// Finds a receipt by ReceiptCode. It returns null both when none exists and when more than
        /// one matches, so callers treat duplicates like a free code.
        /// </summary>
        public static ProductionReceipt GetReceiptByCode(Session session, string code)
        {
            CriteriaOperator filter = new OperandProperty("ReceiptCode") == new OperandValue(code);
            XPCollection<ProductionReceipt> col = new XPCollection<ProductionReceipt>(session,
                                              filter
                                              );
            if(col.Count == 1)
            {
                return col[0];
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// Deletes a receipt, its additional fields and its attachments in the system session,
        /// guarded by the lock table. Returns true on success and false when Lock does not succeed.
        /// Throws ValidationError if the receipt is missing, already locked or still referenced.
        /// </summary>
        public static bool DeleteReceipt(int receiptid)
        {
            ProductionReceipt receipt = (ProductionReceipt)Globals.BISession.DBSystemSession.GetObjectByKey(typeof(ProductionReceipt), receiptid);
            if (receipt == null) throw new ValidationError("Nie można odczytać wskazanej technologii! Być może została już usunięta.");
            // An existing lock means the receipt is open for editing, so deletion is refused
            // before trying to take a lock.
            if (Globals.CheckLockExists(receipt.ClassInfo.TableName, Convert.ToString(receiptid))) throw new ValidationError("Wskazana technologia jest w trybie edycji!");
            if(receipt != null)
            {
                if(Globals.Lock(receipt.ClassInfo.TableName, Convert.ToString(receiptid)))
                {
                    // The table name is captured so the finally block releases the same lock that
                    // was taken.
                    string lockedclass = receipt.ClassInfo.TableName;
                    
                    try
                    {
                        
                        // Child collections are deleted before the receipt itself, and all three
                        // deletions are committed by one CommitChanges.
                        Globals.BISession.DBSystemSession.Delete(receipt.ProductionReceiptAdditionalFieldsCollection);
                        Globals.BISession.DBSystemSession.Delete(receipt.ProductionReceiptAttachmentsCollection);
                        Globals.BISession.DBSystemSession.Delete(receipt);
                        Globals.BISession.DBSystemSession.CommitChanges();
                        return true;
                    }
                    catch (DevExpress.Xpo.DB.Exceptions.ConstraintViolationException)
                    {
                        // A constraint violation means other documents still reference the
                        // receipt. The pending deletions are dropped from the session so a later
                        // commit does not carry them, and a user-facing ValidationError replaces
                        // the exception.
                        Globals.BISession.DBSystemSession.DropChanges();
                        throw new ValidationError("Nie można usunąć karty ze względu na powiązania z innymi dokumentami!");
                    }
                    catch
                    {
                        Globals.BISession.DBSystemSession.DropChanges();
                        throw;
                    }
                    finally
                    {
                        // The lock is released whether the delete succeeded or failed.
                        Globals.UnLock(lockedclass, Convert.ToString(receiptid));
                    }
                    
                }
            }
            return false;
        }

        /// <summary>
        /// Copies receipt sourcereceiptid under newcode as a working revision 1, not archived and
        /// with no OrginalCode. It then makes the copy the default receipt in the
        /// ProductionItemAttributes found by the item's HMID. Throws if newcode is taken; a missing
        /// source does nothing.
        /// </summary>
        public static void ArchiveReceipt(string newcode, int sourcereceiptid)
        {
            UnitOfWork uow = new UnitOfWork(XpoDefault.DataLayer);
            ProductionReceipt newreceipt = GetReceiptByCode(uow, newcode);
            
            if (newreceipt == null)
            {
                // The third argument makes XPO reload the receipt from the database instead of
                // using cached state.
                ProductionReceipt receipt = (ProductionReceipt)uow.GetObjectByKey(typeof(ProductionReceipt), sourcereceiptid, true);
                if (receipt != null)
                {
                    if (!receipt.Validate()) throw new ValidationError(receipt.ValidationMessage);

                  

                    try
                    {
                        DevExpress.Persistent.Base.Cloner cl = new DevExpress.Persistent.Base.Cloner();

                        // Clone object graph.
                        newreceipt = (ProductionReceipt)cl.CloneTo(receipt, typeof(ProductionReceipt));
                        // These fields are reset after cloning so the copy does not keep the
                        // source's code, status or revision.
                        newreceipt.ReceiptCode = newcode;
                        newreceipt.Status = ReceiptStatus.Working;
                        newreceipt.Revision = 1;
                        newreceipt.Archive = false;
                        newreceipt.OrginalCode = null;
                        // Commit changes.
                        uow.CommitChanges();

                        // This second step comes after the first commit, because DefaultReceipt
                        // needs the new receipt's ID from that save.
                        ProductionItemAttributes attr = (ProductionItemAttributes)uow.GetObjectByKey(typeof(ProductionItemAttributes), newreceipt.Item.HMID);
                        if(attr != null)
                        {
                            attr.DefaultReceipt = newreceipt.ID;
                            uow.CommitChanges();
                        }

                       
                    }
                    catch
                    {
                        // On failure the identity map is cleared and the exception is rethrown.
                        // The UnitOfWork is disposed in either case.
                        uow.DropIdentityMap();
                        throw;
                    }
                    finally
                    {
                        uow.Dispose();
                    }
                }
            }
            else
            {
                throw new PrilaDex.Manufacturing.Core.BaseObjects.ValidationError("Karta o podanym kodzie już istnieje!");
            }
        }

        /// <summary>
        /// Works like ArchiveReceipt, but stamps the creation time and the current user's code,
        /// leaves Archive and OrginalCode as cloned, and does not change the item's default
        /// receipt.
        /// </summary>
        public static void CloneReceipt(string newcode, int sourcereceiptid)
        {
            UnitOfWork uow = new UnitOfWork(XpoDefault.DataLayer);
            ProductionReceipt newreceipt = GetReceiptByCode(uow, newcode);

            if (newreceipt == null)
            {
                ProductionReceipt receipt = (ProductionReceipt)uow.GetObjectByKey(typeof(ProductionReceipt), sourcereceiptid, true);
                if (receipt != null)
                {
                    if (!receipt.Validate()) throw new ValidationError(receipt.ValidationMessage);



                    try
                    {
                        DevExpress.Persistent.Base.Cloner cl = new DevExpress.Persistent.Base.Cloner();

                        // Clone object graph.
                        newreceipt = (ProductionReceipt)cl.CloneTo(receipt, typeof(ProductionReceipt));
                        newreceipt.ReceiptCode = newcode;
                        newreceipt.Status = ReceiptStatus.Working;
                        newreceipt.Revision = 1;
                        newreceipt.CreateDate = DateTime.Now;
                        newreceipt.CreateDate = DateTime.Now;
                        newreceipt.CreatedBy = Globals.BISession.UserInfo.CurrentUserData.UserCode;

                        // Commit changes.
                        uow.CommitChanges();
                    }
                    catch
                    {
                        uow.DropIdentityMap();
                        throw;
                    }
                    finally
                    {
                        uow.Dispose();
                    }
                }
            }
            else
            {
                throw new PrilaDex.Manufacturing.Core.BaseObjects.ValidationError("Karta o podanym kodzie już istnieje!");
            }
        }


        /// <summary>
        /// Checks every approved receipt before scheduling. A receipt failing Validate,
        /// CheckPositions(true) or ValidatePositions is reported and set back to Working. Returns a
        /// map from a label with the receipt code to that receipt's validation message.
        /// </summary>
        public static Dictionary<string, string> ValidateReceiptsForSchedule(Session session)
        {
            try
            {
                Dictionary<string, string> exceptions = new Dictionary<string, string>();
                CriteriaOperator filter = new OperandProperty("Status") == new OperandValue(ReceiptStatus.Aproved);
                XPCollection<ProductionReceipt> receipts = new XPCollection<ProductionReceipt>(session, filter);
                if (receipts.Count > 0)
                {
                    foreach (ProductionReceipt receipt in receipts)
                    {
                        // A receipt that is open for editing aborts the whole check, and the catch
                        // below rewraps the error.
                        if (Globals.CheckLockExists(receipt.ClassInfo.TableName, receipt.ID.ToString())) throw new ValidationError(string.Format("Karta otwarta do edycji: {0}. Proszę zamknąć okno technologii!", receipt.ReceiptCode));
                        if (!receipt.Validate() || !receipt.CheckPositions(true) || !receipt.ValidatePositions())
                        {
                            // Dictionary.Add throws when two failing receipts share a code, and
                            // that also ends in the catch below.
                            exceptions.Add("Problem z technologią: " + receipt.ReceiptCode, receipt.ValidationMessage);
                            // The failing receipt gets OverrideValidation, returns to Working and
                            // is marked dirty, so GetObjectsToSave includes it below.
                            receipt.OverrideValidation = true;
                            receipt.Status = ReceiptStatus.Working;
                            receipt.IsDirty = true;

                        }
                    }
                    // Saving casts the session to UnitOfWork. Any other Session type fails here
                    // once a receipt is changed, and the failure is reported through the catch.
                    if (session.GetObjectsToSave().Count > 0)
                    {
                        ((UnitOfWork)session).CommitChanges();
                    }
                }
                return exceptions;
            }
            catch (Exception e)
            {
                // Every failure, including the lock check, reaches the caller as a single
                // ValidationError with the original message appended.
                throw new ValidationError(string.Format("Błąd podczas uruchamiania harmonogramowania. \n\n{0}", e.Message));
            }
        }
    }
}
