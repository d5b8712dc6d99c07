/*
 * Maps one stock-document line of a production order (document number and kind, status, item,
 * quantity, price, sites and correction links) to the MF.ProductionInventory table through XPO.
 * Lines link to a parent line through ParentDoc and can own child lines, and to an order, a trash
 * line and a destination site through associations. The computed read-only properties send their
 * own SQL to tables in the hm schema, keyed by StockDocID and Item.HMID, and parse the scalar or
 * rows that come back. Its OnSaving, OnChanged and OnDeleting overrides each take every pending
 * ProductionInventoryDoc off the session's save list. DeliveryDocInfo is the row type returned by
 * DetailData.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using PrilaDex.Manufacturing.Common;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Module;
using System;
using System.Collections;
using System.Collections.Generic;

namespace PrilaDex.Manufacturing.Core.Business {
    /// <summary>
    /// DeferredDeletion(false) makes a delete remove the row rather than mark it deleted.
    /// </summary>
    [DevExpress.Xpo.DeferredDeletionAttribute(false), DevExpress.Xpo.PersistentAttribute("MF.ProductionInventory")]
    public class ProductionInventoryDoc : XPLiteObject
    {
        public ProductionInventoryDoc(Session session) : base(session) { }

        int fID;
        /// <summary>
        /// Key(true) lets the database generate ID on insert, so the value is only meaningful once
        /// the row has been saved or loaded.
        /// </summary>
        [DevExpress.Xpo.KeyAttribute(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue("ID", ref fID, value); }
        }
        /// <summary>
        /// ParentDoc and ProductionInventoryDocCollection share one association name, so lines form
        /// a parent/child tree stored in the ParentDocID column.
        /// </summary>
        ProductionInventoryDoc fParentDoc;
        [DevExpress.Xpo.PersistentAttribute("ParentDocID")]
        [DevExpress.Xpo.Association(@"ProductionInventoryDocReferencesProductionInventoryDoc")]
        public ProductionInventoryDoc ParentDoc
        {
            get { return fParentDoc; }
            set { SetPropertyValue("ParentDoc", ref fParentDoc, value); }
        }
        /// <summary>
        /// The mapping and association attributes sit on the field. Order has only a getter, so its
        /// value comes only from loading the row, and the PersistentAlias lets criteria such as
        /// "[Order.ID]" reach it.
        /// </summary>
        [DevExpress.Xpo.PersistentAttribute("OrderID")]
        [DevExpress.Xpo.Association(@"ProductionInventoryDocReferencesProductionOrder")]
        ProductionOrder fOrder;
        [DevExpress.Xpo.PersistentAlias("fOrder")]
        public ProductionOrder Order
        {
            get { return fOrder; }
        }
        string fDocNumber;
        [DevExpress.Xpo.Size(50)]
        [DevExpress.Xpo.DisplayName("Numer dokumentu")]
        public string DocNumber
        {
            get { return fDocNumber; }
            set { SetPropertyValue("DocNumber", ref fDocNumber, value); }
        }
        string fOrderNumber;
        [DevExpress.Xpo.Size(60)]
        [DevExpress.Xpo.DisplayName("Numer zlecenia")]
        public string OrderNumber
        {
            get { return fOrderNumber; }
            set { SetPropertyValue("OrderNumber", ref fOrderNumber, value); }
        }
        StockDocStatus fDocStatus;
        public StockDocStatus DocStatus
        {
            get { return fDocStatus; }
            set { SetPropertyValue("DocStatus", ref fDocStatus, value); }
        }
        string fDocExtType;
        [DevExpress.Xpo.Size(50)]
        [DevExpress.Xpo.DisplayName("Typ dokumentu")]
        public string DocExtType
        {
            get { return fDocExtType; }
            set { SetPropertyValue("DocExtType", ref fDocExtType, value); }
        }
        int fStockDocID;
        public int StockDocID
        {
            get { return fStockDocID; }
            set { SetPropertyValue("StockDocID", ref fStockDocID, value); }
        }
        bool fIsCorrection;
        public bool IsCorrection
        {
            get { return fIsCorrection; }
            set { SetPropertyValue("IsCorrection", ref fIsCorrection, value); }
        }
        StockDocKind fStockDocKind;
        /// <summary>
        /// StockDocKind gets a named database index, which helps queries that filter lines by
        /// document kind.
        /// </summary>
        [DevExpress.Xpo.Indexed(Name = "iStockDocKind_ProductionInventoryDoc")]
        [DevExpress.Xpo.DisplayName("Rodzaj dokumentu")]
        public StockDocKind StockDocKind
        {
            get { return fStockDocKind; }
            set { SetPropertyValue("StockDocKind", ref fStockDocKind, value); }
        }
        string fInternalDocID;
        [DevExpress.Xpo.Size(50)]
        public string InternalDocID
        {
            get { return fInternalDocID; }
            set { SetPropertyValue("InternalDocID", ref fInternalDocID, value); }
        }
        string fCorrectionToNr;
        [DevExpress.Xpo.Size(50)]
        public string CorrectionToNr
        {
            get { return fCorrectionToNr; }
            set { SetPropertyValue("CorrectionToNr", ref fCorrectionToNr, value); }
        }
        int fCorrectionToID;
        public int CorrectionToID
        {
            get { return fCorrectionToID; }
            set { SetPropertyValue("CorrectionToID", ref fCorrectionToID, value); }
        }
        StockDocCorrectionType fCorrectionType;
        public StockDocCorrectionType CorrectionType
        {
            get { return fCorrectionType; }
            set { SetPropertyValue("CorrectionType", ref fCorrectionType, value); }
        }
        DateTime fDocDate;
        public DateTime DocDate
        {
            get { return fDocDate; }
            set { SetPropertyValue("DocDate", ref fDocDate, value); }
        }
        DateTime fCreateDate;
        public DateTime CreateDate
        {
            get { return fCreateDate; }
            set { SetPropertyValue("CreateDate", ref fCreateDate, value); }
        }
        string fCreatedBy;
        [DevExpress.Xpo.Size(128)]
        public string CreatedBy
        {
            get { return fCreatedBy; }
            set { SetPropertyValue("CreatedBy", ref fCreatedBy, value); }
        }
        int? fBOMLineID;
        [DevExpress.Xpo.PersistentAttribute("BOMLineID")]
        public int? BOMLineID
        {
            get { return fBOMLineID; }
            set { SetPropertyValue("BOMLineID", ref fBOMLineID, value); }
        }
        ProductionOrderTrash fTrashLine;
        [DevExpress.Xpo.Association(@"ProductionInventoryDocReferencesProductionOrderTrash")]
        public ProductionOrderTrash TrashLine
        {
            get { return fTrashLine; }
            set { SetPropertyValue("TrashLine", ref fTrashLine, value); }
        }
        int fDocLP;
        [DevExpress.Xpo.DisplayName("LP dokumentu")]
        public int DocLP
        {
            get { return fDocLP; }
            set { SetPropertyValue("DocLP", ref fDocLP, value); }
        }
        /// <summary>
        /// Every SQL-backed property below reads Item.HMID, so they expect Item to be set.
        /// </summary>
        ProductionInventoryItem fItem;
        [DevExpress.Xpo.PersistentAttribute("ItemID")]
        public ProductionInventoryItem Item
        {
            get { return fItem; }
            set { SetPropertyValue("Item", ref fItem, value); }
        }
        decimal fItemPrice;
        [DevExpress.Xpo.DbType("decimal(28,5)")]
        [DevExpress.Xpo.DisplayName("Cena")]
        public decimal ItemPrice
        {
            get { return fItemPrice; }
            set { SetPropertyValue("ItemPrice", ref fItemPrice, value); }
        }
        decimal fDocLineValue;
        [DevExpress.Xpo.DbType("decimal(28,5)")]
        public decimal DocLineValue
        {
            get { return fDocLineValue; }
            set { SetPropertyValue("DocLineValue", ref fDocLineValue, value); }
        }
        decimal fQTY;
        [DevExpress.Xpo.DbType("decimal(28,5)")]
        public decimal QTY
        {
            get { return fQTY; }
            set { SetPropertyValue("QTY", ref fQTY, value); }
        }
        /// <summary>
        /// Site is a plain reference stored in SiteID, while DestSite also takes part in an
        /// association with ProductionSites.
        /// </summary>
        ProductionSites fSite;
        [DevExpress.Xpo.PersistentAttribute("SiteID")]
        public ProductionSites Site
        {
            get { return fSite; }
            set { SetPropertyValue("Site", ref fSite, value); }
        }
        ProductionSites fDestSite;
        [DevExpress.Xpo.PersistentAttribute("DestSiteID")]
        [DevExpress.Xpo.Association(@"ProductionInventoryDocReferencesProductionSites")]
        public ProductionSites DestSite
        {
            get { return fDestSite; }
            set { SetPropertyValue("DestSite", ref fDestSite, value); }
        }
        int fStockDocLineID;
        public int StockDocLineID
        {
            get { return fStockDocLineID; }
            set { SetPropertyValue("StockDocLineID", ref fStockDocLineID, value); }
        }
        int fCorrectionToLP;
        public int CorrectionToLP
        {
            get { return fCorrectionToLP; }
            set { SetPropertyValue("CorrectionToLP", ref fCorrectionToLP, value); }
        }
        int fCorrectionToLineID;
        public int CorrectionToLineID
        {
            get { return fCorrectionToLineID; }
            set { SetPropertyValue("CorrectionToLineID", ref fCorrectionToLineID, value); }
        }
        bool fIsTrash;
        public bool IsTrash
        {
            get { return fIsTrash; }
            set { SetPropertyValue("IsTrash", ref fIsTrash, value); }
        }
        int? fDeliveryID;
        public int? DeliveryID
        {
            get { return fDeliveryID; }
            set { SetPropertyValue("DeliveryID", ref fDeliveryID, value); }
        }
        string fInfoMSG;
        /// <summary>
        /// Size(-1) maps InfoMSG to a text column with no length limit.
        /// </summary>
        [DevExpress.Xpo.Size(-1)]
        public string InfoMSG
        {
            get { return fInfoMSG; }
            set { SetPropertyValue("InfoMSG", ref fInfoMSG, value); }
        }
        string fAttribute1;
        public string Attribute1
        {
            get { return fAttribute1; }
            set { SetPropertyValue("Attribute1", ref fAttribute1, value); }
        }
        string fAttribute2;
        public string Attribute2
        {
            get { return fAttribute2; }
            set { SetPropertyValue("Attribute2", ref fAttribute2, value); }
        }

        /// <summary>
        /// For a correction line it returns null. Otherwise it returns the absolute value of the
        /// summed ilosc over hm.mz rows whose superkoryg equals the line's StockDocID and whose
        /// idtw equals the item's HMID. For example, rows of -3 and -2 give 5, and no matching rows
        /// give null.
        /// </summary>
        public decimal? QTYAfterCorrection
        {
            get
            {
                // The subquery takes StockDocID and IsCorrection from the stored row found by ID,
                // not from this object. Unsaved edits to those fields do not change the result,
                // and an unsaved line finds no row.
                string queryString = string.Format(@"select 
                               Convert(
                               decimal(28,5),
                               case when IsCorrection=1 then null
                               else 
                               (select abs(sum(ilosc)) from hm.mz where superkoryg = StockDocID and idtw={0})
                               end) 
                               from mf.ProductionInventory
                               where id={1} ", Item.HMID, ID);
                object result = Session.ExecuteScalar(queryString);
                if (result == null)
                    return null;
                decimal tmp;
                // A result that does not parse as a decimal, such as a database null turned into
                // empty text, falls through to null.
                if (decimal.TryParse(result.ToString(), out tmp))
                    return tmp;
                return null;
            }
        }

        string fUoM;
        public string UoM
        {
            get
            {
                return fUoM;
            }
            set
            {
                SetPropertyValue("UoM", ref fUoM, value);
            }
        }
        short fTypeSerialNumbers;
        public short TypeSerialNumbers
        {
            get
            {
                return fTypeSerialNumbers;
            }

            set
            {
                SetPropertyValue("TypeSerialNumbers", ref fTypeSerialNumbers, value);
            }
        }
        /// <summary>
        /// Picks the cena of the highest-id hm.mz row with kompensata 0 for this StockDocID and
        /// item, rounded to 5 decimals. Unlike QTYAfterCorrection, it uses the in-memory
        /// StockDocID.
        /// </summary>
        public decimal? PriceAfterCorrection
        {
            get
            {
                string queryString = string.Format(@"select 
                               CAST(Round((select top 1 pp.cena from hm.mz pp where pp.superkoryg = {0} and pp.kompensata=0 and idtw={1} order by id desc), 5) as decimal(28,5))", StockDocID, Item.HMID);
                object result = Session.ExecuteScalar(queryString);
                if (result == null)
                    return null;
                decimal tmp;
                if (decimal.TryParse(result.ToString(), out tmp))
                    return tmp;
                // It returns null only when the scalar itself is null. Any result that fails to
                // parse, including a null price read back as empty text, becomes 0.
                return 0M;
            }
        }

        /// <summary>
        /// Returns the quantity-weighted average delivery price of the hm.PW rows for this item.
        /// For example, 2 units at 10 and 3 units at 20 give (20 + 60) / 5 = 16. It returns 0 when
        /// the query yields null or unparsable text.
        /// </summary>
        public decimal PriceDeliverys
        {
            get
            {
                // The case expression swaps a zero quantity sum for 1 so the division cannot fail.
                // Because of the left join, PW rows without a dw price add nothing to the
                // numerator but still count in the denominator.
                string queryString = string.Format(@"select sum(pw.ilosc* dw.cena)/ isnull((case when sum(pw.ilosc)=0 then 1 else sum(pw.ilosc)end),1) as PriceDelicerys 
                               from HM.PW  as pw
                               left join hm.dw dw on dw.id = pw.iddw
                               where (iddkmg in (select id from hm.mg where id in( (select superkoryg from hm.mz where super = {0} and idtw = {1})) or iddokkoryg in
                               ( (select superkoryg from hm.mz where super = {2} and idtw = {3}))))
                               and pw.idtw={4}", StockDocID, Item.HMID, StockDocID, Item.HMID, Item.HMID);
                object result = Session.ExecuteScalar(queryString);
                if (result == null)
                    return 0M;
                decimal tmp;
                if (decimal.TryParse(result.ToString(), out tmp))
                    return tmp;
                return 0M;
            }
        }

        /// <summary>
        /// Aggregated makes the child lines part of the parent, so XPO deletes them together with
        /// it.
        /// </summary>
        [DevExpress.Xpo.Association(@"ProductionInventoryDocReferencesProductionInventoryDoc"), DevExpress.Xpo.Aggregated]
        public XPCollection<ProductionInventoryDoc> ProductionInventoryDocCollection { get { return GetCollection<ProductionInventoryDoc>("ProductionInventoryDocCollection"); } }

        /// <summary>
        /// Lists the deliveries behind a non-correction line. A correction line returns an empty
        /// list without running the query.
        /// </summary>
        public List<DeliveryDocInfo> DetailData
        {
            get
            {
                if (IsCorrection) return new List<DeliveryDocInfo>();
                
                // Groups by delivery and returns the absolute net quantity and the absolute
                // average price, with a missing price counted as 0. A delivery whose movements
                // cancel out to zero is dropped by the having clause.
                string queryString =
                    string.Format(@"select pw.iddw as IdDw,dw.kod as DeliceryCode, abs(sum(pw.ilosc)) as Qty, abs(avg(isnull(dw.cena, 0))) as Price from HM.PW 
                               left join hm.dw dw on dw.id = pw.iddw
                               where idmg in (select id from hm.mz where superkoryg = {0} and idtw = {1})
                               group by pw.iddw,dw.kod
                               having abs(sum(pw.ilosc)) > 0", StockDocID, Item.HMID);
                SelectedData sprocData = Session.ExecuteQuery(queryString);
                // The four properties match the select list in name, type and order, so LoadData
                // can fill the view.
                XPDataView dataView = new XPDataView();
                dataView.AddProperty("IdDw", typeof(int));
                dataView.AddProperty("DeliceryCode", typeof(string));
                dataView.AddProperty("Qty", typeof(decimal));
                dataView.AddProperty("Price", typeof(decimal));

                dataView.LoadData(sprocData);

                var l = new List<DeliveryDocInfo>();
                // Each value goes through ToString and TryParse, so a value that does not parse
                // leaves 0 in that field instead of throwing.
                foreach (DataViewRecord item in dataView)
                {
                    var info = new DeliveryDocInfo();
                    int tmp;
                    int.TryParse((item["IdDw"]).ToString(), out tmp);
                    info.IdDw = tmp;
                    info.DeliceryCode = (item["DeliceryCode"]).ToString();
                    decimal tmp2;
                    decimal.TryParse((item["Qty"]).ToString(), out tmp2);
                    info.Qty = tmp2;
                    decimal tmp3;
                    decimal.TryParse((item["Price"]).ToString(), out tmp3);
                    info.Price = tmp3;
                    l.Add(info);
                }

                return l;
            }
        }
        public override void AfterConstruction()
        {
        }
        /// <summary>
        /// Collects every ProductionInventoryDoc the session has queued for saving, this one
        /// included, into a separate list and then takes each off the save list. Removal happens in
        /// a second loop so the collection being enumerated is not changed during enumeration.
        /// </summary>
        protected override void OnSaving()
        {
            ICollection objsModified = Session.GetObjectsToSave();
            List<IXPObject> rebuildedObjs = new List<IXPObject>();
            bool thisSaved = Session.IsObjectToSave(this);
            foreach (object obj in objsModified)
            {
                ProductionInventoryDoc item = obj as ProductionInventoryDoc;
                if (item != null) rebuildedObjs.Add((IXPObject)obj);
            }
            foreach (IXPObject item in rebuildedObjs)
            {
                Session.RemoveFromSaveList(item);
            }
        }
        /// <summary>
        /// On any property change, runs the same removal of every pending ProductionInventoryDoc
        /// from the session's save list. It does not call the base method.
        /// </summary>
        protected override void OnChanged(string propertyName, object oldValue, object newValue)
        {
            ICollection objsModified = Session.GetObjectsToSave();
            List<IXPObject> rebuildedObjs = new List<IXPObject>();
            bool thisSaved = Session.IsObjectToSave(this);
            foreach (object obj in objsModified)
            {
                ProductionInventoryDoc item = obj as ProductionInventoryDoc;
                if (item != null) rebuildedObjs.Add((IXPObject)obj);
            }
            foreach (IXPObject item in rebuildedObjs)
            {
                Session.RemoveFromSaveList(item);
            }
        }
        /// <summary>
        /// On delete, clears pending ProductionInventoryDoc objects from the save list in the same
        /// way.
        /// </summary>
        protected override void OnDeleting()
        {
            ICollection objsModified = Session.GetObjectsToSave();
            List<IXPObject> rebuildedObjs = new List<IXPObject>();
            bool thisSaved = Session.IsObjectToSave(this);
            foreach (object obj in objsModified)
            {
                ProductionInventoryDoc item = obj as ProductionInventoryDoc;
                if (item != null) rebuildedObjs.Add((IXPObject)obj);
            }
            foreach (IXPObject item in rebuildedObjs)
            {
                Session.RemoveFromSaveList(item);
            }
        }
    }
    /// <summary>
    /// A plain holder for one row of DetailData; its property names match the query aliases used
    /// there.
    /// </summary>
    public class DeliveryDocInfo
    {
        public int IdDw { get; set; }
        public string DeliceryCode { get; set; }
        public decimal Qty { get; set; }
        public decimal Price { get; set; }
        public DeliveryDocInfo() { }
    }
}
