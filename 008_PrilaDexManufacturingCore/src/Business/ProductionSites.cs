/*
 * Maps warehouses whose integer ID is assigned from outside rather than generated. Each warehouse
 * has a description, a link to an HM_KH record that supplies its code, and a flag for use in
 * production. It also serves as the one side of several associations to receipts, orders, waste,
 * BOM and inventory records. OnSaving requires a non-empty description for any warehouse that is
 * not deleted. The static CheckSitePermission runs a raw SQL count through the system session and
 * reports whether the logged-in user is linked to a given site.
 */
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Data.Filtering;
using Symfonia.Common.DAL;
using Symfonia.Common.Subjects.DAL;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.SystemObjects;
using PrilaDex.Modules.Forte.Manufacturing;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// Klasa magazynów
    /// </summary>
    [DeferredDeletion(false)]
    public class ProductionSites : XPCustomObject
    {
        public ProductionSites(DevExpress.Xpo.Session session)
            : base(session)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        protected override void OnSaving()
        {
            // Deleted objects skip the description requirement.
            if (!IsDeleted)
            {
                // Null and empty descriptions are both rejected, while a description of only
                // spaces passes.
                if (string.IsNullOrEmpty(Description))
                {
                    throw new RequiredPropertyValueMissing("Magazyny", "Opis");
                }
            }
        }

        /// <summary>
        /// Sprawdzanie, czy zalogowany użytkownik ma uprawnienia na magazynie, na którym zostało utworzone zlecenie
        /// </summary>
        /// <param name="siteID"></param>
        /// <returns>
        /// Zwraca [false] gdy użytkownik nie ma uprawnień do magazynu, na którym utworzono zlecenie
        /// Zwraca [true] gdy użytkownik ma uprawnienia
        /// </returns>
        public static bool CheckSitePermission(string siteID)
        {
            // Starts as false and is overwritten by the count test below.
            bool result = false;
            // Counts hm.ZZ rows filtered by fixed typ and baza2 values, with id1 equal to the site
            // and id2 equal to the user. Both joins must match, so a site missing from hm.KH or a
            // user missing from STUsers produces a count of 0.
            string query = "select count(kh.id) from hm.ZZ zz inner join hm.KH kh on zz.id1 = kh.id inner join SSCommon.STUsers cus on cus.id = zz.id2 where zz.typ = 101 and zz.baza2 = 20 and zz.id1 = @p0 and zz.id2 = @p1";
            // Runs on the global system session. The site ID is bound as @p0 and the current
            // user's integer ID as @p1, so neither is concatenated into the SQL text.
            int cnt = (int)((DevExpress.Xpo.Session)Globals.BISession.DBSystemSession).ExecuteScalar(query,
                new QueryParameterCollection(new OperandValue(siteID), new OperandValue(PrilaDex.Modules.Forte.Manufacturing.Session.UserId.IntId)));
            // Any matching row grants permission. Duplicate link rows still only make the result
            // true.
            if (cnt > 0) 
                result = true;
            else
                result = false;
            return result;

        }

        #region DataBase

        /// <summary>
        /// ID w bazie
        /// </summary>
        [Key]
        [Indexed(Name = "iSiteID_InventorySites", Unique = true)]
        [DisplayName("Identyfikator z HM")]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>("ID", ref fID, value); }
        }
        int fID;

        /// <summary>
        /// Kod magazynu - pobierany z HM
        /// </summary>
        [DisplayName("Kod")]
        [PersistentAlias("[ExtSiteID.Code]")]
        public string SiteCode
        {
            // Read through the ExtSiteID association and not stored on this object. It follows
            // whatever HM_KH record is linked.
            get { return (string)EvaluateAlias("SiteCode"); }
        }

        /// <summary>
        /// Opis magazynu
        /// </summary>
        [Size(200)]
        [DisplayName("Opis")]
        public string Description
        {
            get { return fDescription; }
            set { SetPropertyValue<string>("Description", ref fDescription, value); }
        }
        string fDescription;

        /// <summary>
        /// Id z HM
        /// </summary>
        [Association("ProductionSitesReferencesHM_KH")]
        [MemberDesignTimeVisibility(false)]
        public HM_KH ExtSiteID
        {
            // Source of SiteCode. Hidden from design-time member lists.
            get { return fExtSiteID; }
            set { SetPropertyValue<HM_KH>("ExtSiteID", ref fExtSiteID, value); }
        }
        HM_KH fExtSiteID;

        /// <summary>
        /// Czy używany w produkcji
        /// </summary>
        [DisplayName("Użyj w produkcji")]
        [MemberDesignTimeVisibility(false)]
        public bool UseInProduction
        {
            // Stored flag that is hidden at design time. It is not used by any logic in this
            // class.
            get { return fUseInProduction; }
            set { SetPropertyValue<bool>("UseInProduction", ref fUseInProduction, value); }
        }
        bool fUseInProduction;

        #region Collections

        /// <summary>
        /// Odpady w zleceniach
        /// </summary>
        [Association("ProductionOrderTrashReferencesProductionSites")]
        public XPCollection<ProductionOrderTrash> ProductionOrderTrashes
        {
            // The collection properties below are the many ends of associations whose names match
            // the attributes on the referencing classes. One of them is
            // ProductionReceiptTrash.DestSite.
            get { return GetCollection<ProductionOrderTrash>("ProductionOrderTrashes"); }
        }
        /// <summary>
        /// Odpady w arkuszach
        /// </summary>
        [Association("ProductionReceiptTrashReferencesProductionSites")]
        public XPCollection<ProductionReceiptTrash> ProductionReceiptTrashes
        {
            get { return GetCollection<ProductionReceiptTrash>("ProductionReceiptTrashes"); }
        }
        /// <summary>
        /// Arkusze produkcyjne
        /// </summary>
        [Association("ProductionReceiptReferencesProductionSites")]
        public XPCollection<ProductionReceipt> ProductionReceipts
        {
            get { return GetCollection<ProductionReceipt>("ProductionReceipts"); }
        }
        /// <summary>
        /// Zlecenia produkcyjne
        /// </summary>
        [Association("ProductionOrderReferencesProductionSites")]
        public XPCollection<ProductionOrder> ProductionOrders
        {
            get { return GetCollection<ProductionOrder>("ProductionOrders"); }
        }
        /// <summary>
        /// Z Arkuszy produkcyjnych
        /// </summary>
        [Association("ProductionReceiptBOMReferencesProductionSites")]
        public XPCollection<ProductionReceiptBOM> ProductionReceiptBOMs
        {
            get { return GetCollection<ProductionReceiptBOM>("ProductionReceiptBOMs"); }
        }
        /// <summary>
        /// Z inwentaryzacji zlecenia
        /// </summary>
        [Association("ProductionInventoryDocReferencesProductionSites")]
        public XPCollection<ProductionInventoryDoc> ProductionOrderInventories
        {
            get { return GetCollection<ProductionInventoryDoc>("ProductionOrderInventories"); }
        }
        /// <summary>
        /// Z rozchodów
        /// </summary>
        [Association("ProductionOrderBOMReferencesProductionSites")]
        public XPCollection<ProductionOrderBOM> ProductionOrderBOMs
        {
            get { return GetCollection<ProductionOrderBOM>("ProductionOrderBOMs"); }
        }      

        #endregion
        
        #endregion
    }
}
