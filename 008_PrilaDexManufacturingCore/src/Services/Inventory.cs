/*
 * Static helpers that read stock, order demand, deliveries, transfer lines and warehouse data
 * straight from SQL Server through an XPO Session, mostly by formatting ids into SQL text and
 * running it with ExecuteScalar or ExecuteQuery. Scalar helpers return decimals and turn NULL into
 * 0, either in SQL or in code. List helpers build XPO objects from result rows by column position,
 * so the SELECT column order and the casts must stay in step. Lookups of sites and units, the
 * warehouse list and the order document checks use Globals.BISession.DBSystemSession instead of
 * the caller's session. IsSiteValid relies on GetSiteCodeByID and signals a mismatch by throwing.
 */
using DevExpress.Xpo;

using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Exceptions;
using System.Collections.Generic;
using System;

using DevExpress.Xpo.DB;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.Metadata;
using PrilaDex.Manufacturing.Core.BaseObjects;

namespace PrilaDex.Manufacturing.Core.Services
{
    static public class Inventory
    {


        static public decimal GetCurrentStock(Session session, int itemID, int siteID)
        {
            // ISNULL turns a NULL from MF.GetItemQTYData into 0, so the unboxing cast never meets
            // a null. The cast still needs the result to arrive as a decimal, because unboxing to
            // decimal fails for any other numeric type.
            return (decimal)session.ExecuteScalar(string.Format("select isnull(MF.GetItemQTYData({0},{1}),0)", itemID, siteID));            
        }

        static public decimal GetItemQTYsRequiredForOrders(Session session, int itemID, int siteID)
        {
            // The batch first fills #tmpQTYBOM with the absolute summed ilosc per
            // ProductionLineID, taken from hm.mz rows whose hm.mg header has bufor=0. These are
            // limited to BOM lines of this item and source site on orders whose status is not -1
            // and is at most 20. The DROP at the top lets a repeat call on the same connection run
            // SELECT INTO again. The second SELECT is the only statement that returns rows, so
            // ExecuteScalar reads its value. itemID and siteID fill both {0},{1} and {2},{3}.
            var rowObj = (decimal?)session.ExecuteScalar(string.Format(
                            @"IF OBJECT_ID('tempdb..#tmpQTYBOM') IS NOT NULL
			                DROP TABLE #tmpQTYBOM; 
                            select 
	                            hm.mz.ProductionLineID as ProductionLineID,	
	                            CONVERT(numeric(28,5),abs(isnull(sum(ilosc),0))) as QTYProduced
	                            into #tmpQTYBOM
	                            from hm.mg
    	                        left join hm.mz on mz.superkoryg=mg.id and mg.bufor=0
	                            where ProductionLineID in (select ob.ID  FROM MF.ProductionOrderBOM ob
	                            left join mf.ProductionOrder o on o.ID=ob.OrderID
	                            where ob.ItemID = {0} AND ob.SourceSiteID = {1}
	                            AND o.OrderStatus <> -1 AND o.OrderStatus <= 20 )
	                            group by hm.mz.ProductionLineID

                            SELECT 
                            CASE 
                            WHEN 
                            SUM(ProductionOrderBOM.QTYPlanned - ProductionOrderBOM.QTYReal - isnull(bqp.QTYProduced,0))< 0 
                            THEN 0 
                            ELSE 
                            SUM(ProductionOrderBOM.QTYPlanned - ProductionOrderBOM.QTYReal - isnull(bqp.QTYProduced,0)) 
                            END AS QTYRemaining 

                            FROM MF.ProductionOrderBOM 
                            JOIN MF.ProductionOrder on ProductionOrderBOM.OrderID = ProductionOrder.ID 
                            AND ProductionOrder.OrderStatus <> -1 AND ProductionOrder.OrderStatus <= 20 
                            left join #tmpQTYBOM bqp on bqp.ProductionLineID=ProductionOrderBOM.ID

                            WHERE ProductionOrderBOM.ItemID = {2} AND ProductionOrderBOM.SourceSiteID = {3}", itemID, siteID, itemID, siteID));

            // The CASE clamps only the total, not each line. For example, planned 10, real 4 and
            // produced 2 gives 4, and planned 5 with real 8 gives -3, so the result is 1. A total
            // below zero becomes 0, and a null result also becomes 0 here.
            return (rowObj == null) ? 0 : rowObj.Value;
        }

        static public decimal GetProductQTYsiInProgress(Session session, int itemID, int siteID)
        {
            // Same pattern as GetCurrentStock, with MF.GetRemainingProductQTYs supplying the
            // quantity and ISNULL mapping NULL to 0.
            return (decimal)session.ExecuteScalar(string.Format("select isnull(MF.GetRemainingProductQTYs({0}, {1}), 0)", itemID, siteID));
        }

        static public decimal GetCurrentStockSum(Session session, int itemID)
        {
            // MF.GetItemQTYSUM takes only the item id, so no site narrows this result.
            return (decimal)session.ExecuteScalar(string.Format("select isnull(MF.GetItemQTYSUM({0}),0)", itemID));            
        }

        static public XPBaseCollection GetInventorySites(CriteriaOperator filter = null)
        {
            // Always reads from the shared system session, not a caller's session.
            // BeforeTransaction evaluates the filter against stored data, so uncommitted changes
            // are not matched. A null filter loads every ProductionSites row.
            var xpc = new DevExpress.Xpo.XPCollection<ProductionSites>(
                DevExpress.Xpo.PersistentCriteriaEvaluationBehavior.BeforeTransaction,
                Globals.BISession.DBSystemSession, filter);

            return xpc;
        }
        
        static public XPBaseCollection GetInventoryItemGroups(Session session, CriteriaOperator filter)
        {
            // Unlike GetInventorySites, the collection is bound to the caller's session, so its
            // objects belong to that session.
            var xpc = new DevExpress.Xpo.XPCollection<ProductionInventoryItemGroup>(
                DevExpress.Xpo.PersistentCriteriaEvaluationBehavior.BeforeTransaction, session, filter);
            return xpc;
        }

        static public XPBaseCollection GetUoMs(CriteriaOperator filter = null)
        {
            // Same system-session pattern as GetInventorySites, over ProductionUoM.
            var xpc = new DevExpress.Xpo.XPCollection<ProductionUoM>(
                DevExpress.Xpo.PersistentCriteriaEvaluationBehavior.BeforeTransaction,
                Globals.BISession.DBSystemSession, filter);
            return xpc;
        }

        static public ProductionInventoryItem GetItemByCode(Session session, string code)
        {
            // Exact equality on ItemCode, built from criteria objects so the code is passed as a
            // value rather than spliced into text.
            var filter = new OperandProperty("ItemCode")==new OperandValue(code);

            var xpc = new XPCollection<ProductionInventoryItem>(session, filter, Array.Empty<SortProperty>());

            // Zero matches and duplicate codes both throw WrongItemCodeException; only a single
            // match is returned. Reading Count loads the collection.
            if (xpc.Count == 1)
            {
                return xpc[0];
            }
            else
            {
                throw new WrongItemCodeException();
            }
        }

        static public XPDataView GetItemDeliveries(Session session, int itemid)
        {
            var xpoDataView = new XPDataView();
            // ExecuteQueryWithMetadata returns two result sets: the first describes one column per
            // row (name at index 0, type name at index 2) and the second holds the data. The query
            // gives one row per item and purchase date, with the highest DW.Cena of that date,
            // counting only rows with iddkpz set and flag=1.
            var rows =
                session.ExecuteQueryWithMetadata(
                    "exec ('select DW.idtw as ItemID, DW.Data as PurchaseDate, MAX(DW.Cena) as ItemPrice from [HM].[DW] DW where iddkpz is not null and DW.flag=1 and DW.idtw =" + itemid.ToString() + " group by DW.IDTW, DW.Data')");
            
            // Each metadata row adds a view property named after the column, typed by parsing the
            // type name into DBColumnType. Enum.Parse throws on a name it does not know.
            foreach (SelectStatementResultRow row in rows.ResultSet[0].Rows)
            {
                xpoDataView.AddProperty((string)row.Values[0], DBColumn.GetType(
                        (DBColumnType)Enum.Parse(typeof(DBColumnType), (string)row.Values[2])));
            }

            // Data rows are loaded after the properties exist and are matched to them by position.
            xpoDataView.LoadData(new SelectedData(new SelectStatementResult[] { rows.ResultSet[1] }));

            return xpoDataView;
        }

        static public List<ProductionInventoryDelivery> GetItemDeliveriesDetails(Session session, int itemid, int siteid)
        {
            // Only DW rows with typ=1 for this item and site and a nonzero iloscdosp are read.
            // Inside exec('...') the whole statement is one string literal.
            var rows =
                session.ExecuteQuery(String.Format(
                    @"exec ('SELECT ID, idtw as ItemID, kod as DeliveryCode, iloscdosp as QTYAvailable, cena as ItemPrice, magazyn as SiteID, data as DeliveryDate FROM [HM].[DW] DW WHERE iloscdosp <> 0 AND DW.idtw = {0} and magazyn = {1} and typ=1' )",
                        itemid, siteid));

            List<ProductionInventoryDelivery> deliveries = new List<ProductionInventoryDelivery>();
            ProductionInventoryDelivery deliveryObj;

            foreach (SelectStatementResultRow row in rows.ResultSet[0].Rows)
            {
                // Each row becomes a new ProductionInventoryDelivery in the caller's session.
                // Columns are read by position, so indexes 0 to 6 must follow the SELECT order,
                // and the (int) casts need int columns.
                deliveryObj = new ProductionInventoryDelivery(session);
                deliveryObj.ID = (int)row.Values[0];
                // Item and SourceSite are loaded by key in the same session, which may reach the
                // database once per row.
                deliveryObj.Item = (ProductionInventoryItem)session.GetObjectByKey(typeof(ProductionInventoryItem), (int)row.Values[1]);
                deliveryObj.DeliveryCode = (string)row.Values[2];
                deliveryObj.QTYAvailable = Convert.ToDecimal(row.Values[3]);
                deliveryObj.Price = Convert.ToDecimal(row.Values[4]);
                deliveryObj.SourceSite = (ProductionSites)session.GetObjectByKey(typeof(ProductionSites), (int)row.Values[5]);
                // The date goes through ToString before Convert.ToDateTime, so it is parsed with
                // the current culture.
                deliveryObj.DeliveryDate = Convert.ToDateTime(row.Values[6].ToString());

                deliveries.Add(deliveryObj);
            }

            return deliveries;
        }

        static public ProductionInventoryDelivery GetItemQuantityReservation(Session session, int itemId, int siteId)
        {
            // Same columns as GetItemDeliveriesDetails, but without the iloscdosp filter and with
            // kod fixed to one text. The inner quotes are doubled because the statement sits
            // inside exec('...').
            var rows =
                session.ExecuteQuery(String.Format(
                    @"exec ('SELECT ID, idtw as ItemID, kod as DeliveryCode, iloscdosp as QTYAvailable, cena as ItemPrice, magazyn as SiteID, data as DeliveryDate FROM [HM].[DW] DW WHERE DW.idtw = {0} and magazyn = {1} and typ=1 and kod = ''Rezerwacja ilościowa''')",
                        itemId, siteId));

            
            // The loop returns on its first row, so with several matches only the first row the
            // server sends is used. With no rows the method returns null.
            foreach (SelectStatementResultRow row in rows.ResultSet[0].Rows)
            {
                var deliveryObj = new ProductionInventoryDelivery(session);
                deliveryObj.ID = (int)row.Values[0];
                deliveryObj.Item = (ProductionInventoryItem)session.GetObjectByKey(typeof(ProductionInventoryItem), (int)row.Values[1]);
                deliveryObj.DeliveryCode = (string)row.Values[2];
                deliveryObj.QTYAvailable = Convert.ToDecimal(row.Values[3]);
                deliveryObj.Price = Convert.ToDecimal(row.Values[4]);
                deliveryObj.SourceSite = (ProductionSites)session.GetObjectByKey(typeof(ProductionSites), (int)row.Values[5]);
                deliveryObj.DeliveryDate = Convert.ToDateTime(row.Values[6].ToString());

                return deliveryObj;
            }

            return null;
        }

        static public decimal GetDeliveryPrice(Session session, int itemid)
        {
            string sql = null;

            // Takes the newest DW.cena of the item among rows with iddkpz set. Rows are ordered by
            // date and then by ID, so two rows on the same date resolve to the higher ID.
            sql = string.Format(
                     @"exec ('SELECT TOP (1) ISNULL(convert(numeric(28,5), DW.cena), 0) AS LastDeliveryValue FROM [HM].[DW] DW WHERE DW.iddkpz is not null AND DW.idtw = {0} ORDER BY DW.data DESC, DW.ID DESC')",
                    itemid);
            // Any exception from the query or from the decimal cast is swallowed and reported as a
            // price of 0.
            try
            {
                return (decimal)session.ExecuteScalar(sql);
            }
            catch
            {
                return 0M;
            }
        }

        static public decimal GetDeliveryStockByIncomeDoc(Session session, int itemid, int stockdocid)
        {
            string sql = null;
            // Sums iloscdosp over DW rows of the item whose iddkpz equals stockdocid, counting
            // NULL quantities as 0.
            sql = string.Format(
                     @"exec ('select sum(convert(numeric(28,5), isnull(iloscdosp,0))) as QTYRemaining from [hm].[dw] as dw where dw.idtw = {0} and dw.iddkpz = {1}')",
                    itemid, stockdocid);

            decimal ilosc;
            // The scalar is turned into text and parsed. If parsing fails, TryParse leaves ilosc
            // at 0, which is then returned.
            decimal.TryParse(session.ExecuteScalar(sql).ToString(), out ilosc);
            return ilosc;
        }

        static public List<ProductionInventoryTransfer> GetTransferDocPositions(Session session, int sourcesiteid, int destinationsiteid)
        {
            // MF.SP_GetTempStockQTYS receives the source and destination site ids as two
            // comma-separated arguments; only its first result set is read.
            var rows = session.ExecuteQuery(("exec MF.SP_GetTempStockQTYS " + sourcesiteid.ToString() + ","+
                destinationsiteid.ToString()));            

            List<ProductionInventoryTransfer> items = new List<ProductionInventoryTransfer>();
            ProductionInventoryTransfer itemObj;

            foreach (SelectStatementResultRow row in rows.ResultSet[0].Rows)
            {
                // Each row maps eleven columns by position into a new ProductionInventoryTransfer.
                // The direct casts need the procedure to return exactly those types, and a change
                // in its column order shifts every field.
                itemObj = new ProductionInventoryTransfer(session);
                itemObj.ID = (string)row.Values[0];
                itemObj.Item = (ProductionInventoryItem)session.GetObjectByKey(typeof(ProductionInventoryItem), (int)row.Values[1]);
                itemObj.QTYToMove = (decimal)row.Values[2];
                itemObj.SourceSite = (ProductionSites)session.GetObjectByKey(typeof(ProductionSites), (int)row.Values[3]);
                itemObj.UoM = (string)row.Values[4];
                itemObj.QTYRequired = (decimal)row.Values[5];
                itemObj.QTYOnTempSite = (decimal)row.Values[6];
                itemObj.QTYToManufacture = (decimal)row.Values[7];
                itemObj.QTYOnSiteAll = (decimal)row.Values[8];
                itemObj.FreeQuantityOnHand = (decimal)row.Values[9];
                itemObj.SourceSiteQTY= (decimal)row.Values[10];

                items.Add(itemObj);
            }            

            return items;
        }
               
        static public System.Collections.Generic.ICollection<ProductionStockDocType> GetStockDocTypes(Session session)
        {
            // GetObjectsFromQuery maps the view's columns onto ProductionStockDocType members, so
            // the view's column set decides what gets filled.
            return session.GetObjectsFromQuery<ProductionStockDocType>("exec ('select * from [MF].[vExtStockDocTypes]')");
        }

        static public XPDataView GetExtInventories()
        {
            var xpoDataView = new XPDataView();
            // Same two-result-set pattern as GetItemDeliveries, on the system session, listing KH
            // rows with typ 105; GetSiteCodeByID reads the same kind of rows.
            var rows =
                Globals.BISession.DBSystemSession.ExecuteQueryWithMetadata(
                                  "select id as ID, aktywny as Active, kod as Code, nazwa as Name from [HM].[KH] AS KH WHERE KH.typ = 105");

            foreach (SelectStatementResultRow row in rows.ResultSet[0].Rows)
            {
                xpoDataView.AddProperty((string)row.Values[0], DBColumn.GetType(
                        (DBColumnType)Enum.Parse(typeof(DBColumnType), (string)row.Values[2])));
            }

            xpoDataView.LoadData(new SelectedData(new SelectStatementResult[] { rows.ResultSet[1] }));

            return xpoDataView;

        }

        static public String CheckIncomDocExists(int orderid)
        {        
            String message = "";
            // Returns one row with three counts. OrderTrashDef counts MF.ProductionOrderTrash rows
            // of the order. IncomeOrder counts hm.mg documents with bufor=0, subtyp=74 and
            // IsProductionTrash=0, and IncomeOrderTrash counts the same documents with
            // IsProductionTrash=1. orderid fills all three placeholders.
            var sql = string.Format(
                @"SELECT (select Count(ID) from MF.ProductionOrderTrash where OrderID = {0}) AS OrderTrashDef
                          , (select COUNT(ID) from hm.mg where ProductionOrderID={1} and bufor=0 and subtyp=74 and IsProductionTrash=0) AS IncomeOrder
                          , (select COUNT(ID) from hm.mg where ProductionOrderID={2} and bufor=0 and subtyp=74 and IsProductionTrash=1) AS IncomeOrderTrash", orderid,orderid,orderid);
            var result = Globals.BISession.DBSystemSession.ExecuteQuery(sql);

            // An empty returned string means both checks passed; each failed check appends one
            // line ending in a newline, and only the first row is examined. Example: OrderTrashDef
            // 3, IncomeOrderTrash 2 and IncomeOrder 1 add only the first message; an IncomeOrder
            // of 0 would add the second as well.
            if (result != null)
            {
                foreach (SelectStatementResultRow row in result.ResultSet[0].Rows)
                {
                    if ((int)row.Values[0]>(int)row.Values[2])
                    {
                        message = message+"Nie przyjęto wszystkich odpadów.\n";
                    }
                    if ((int)row.Values[1]==0)
                    {
                        message = message+"Brak wystawionych dokumentów przyjęcia dla wyrobu gotowego.\n";
                    }
                     break;
                }
                return message;
            }
            else
            {
               // A null result gets one fixed message that covers both the finished product and
               // the trash case.
               return "Brak wystawionych dokumentów przyjęcia wyrobu gotowego i/lub odpadu.\n";
            }
        }

        static public bool CheckBuforkDocExists(int orderid)
        {
            var sql = string.Format(                
                @"select count(id) from hm.mg where ProductionOrderID={0} and bufor=1 ", orderid); 
            // Counts hm.mg rows of the order with bufor=1. COUNT yields int, which matches the
            // cast, and any count above zero gives true.
            int rows = (int)Globals.BISession.DBSystemSession.ExecuteScalar(sql);
            return rows > 0;
        }

        static public object GetSiteCodeByID(int siteid)
        {
            // Returns the raw scalar; IsSiteValid treats null as no matching KH row and compares
            // anything else by its string form.
            var sql = string.Format("select kod as Code from [HM].[KH] KH where KH.typ = 105 and id = {0}", siteid);
            return Globals.BISession.DBSystemSession.ExecuteScalar(sql);
        }

        static public bool IsSiteValid(ProductionSites site)
        {
            // The method never returns false: a missing code, or a code that differs from
            // site.SiteCode, throws ValidationError with the id and codes in the message. The
            // comparison is exact and case-sensitive, so trailing spaces also count as a
            // difference.
            var sitecode = GetSiteCodeByID(site.ID);

            if (sitecode == null)
                throw new ValidationError("Nie znaleziono w module Handel magazynu o zdefiniowanym idenfyfikatorze: " + site.ID.ToString() + Environment.NewLine + "Kod magazynu w produkcji: " + site.SiteCode);

            if (sitecode.ToString() != site.SiteCode) 
                throw new ValidationError("Niezgodny kod magazynu o identyfikatorze: " + site.ID.ToString() + Environment.NewLine + "Kod magazynu w produkcji: " + site.SiteCode + ". Kod magazynu w Handlu: " + sitecode.ToString());

            return true;
        }

    }
}
