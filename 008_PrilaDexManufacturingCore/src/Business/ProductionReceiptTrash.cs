/*
 * Persists one waste item on a production receipt: the item, its quantity, unit, price,
 * destination warehouse and comments. AfterConstruction gives a new object a default destination
 * warehouse taken from a system setting. OnSaving rejects an object that is not deleted and has no
 * item, no warehouse, or a quantity that is not positive. The value and calculation totals are
 * alias expressions that XPO evaluates from ItemQTY, ItemPrice and the parent receipt's QTYToMake.
 */
using System;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using Symfonia.Common.DAL;
using Symfonia.Common.Subjects.DAL;
using System.Reflection;
using PrilaDex.Defs;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.SystemObjects;
using PrilaDex.Manufacturing;
using PrilaDex.Forte;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.OnlineLicencing.Interfaces;
using Symfonia.Common.Licencing;
using PrilaDex.Manufacturing.Common.Helpers;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// Klasa odpadu w arkuszu produkcyjnym - powtarza tego z planowanego ARP
    /// </summary>
    [DeferredDeletion(false)]
    public class ProductionReceiptTrash : XPCustomObject
    {
        public ProductionReceiptTrash(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Not persisted. Validate clears it and then fills it on failure, and OnSaving puts it
        /// into the thrown ValidationError.
        /// </summary>
        [NonPersistent]
        public string ValidationMessage = "";

        public override void AfterConstruction()
        {
            base.AfterConstruction();

            // Looks up the system setting that stores the default waste warehouse ID. If the
            // setting row is missing, psSetting is null and the null-conditional below gives ds as
            // null.
            ProductionSysSettings psSetting = Session.GetObjectByKey<ProductionSysSettings>(PrilaDex.Manufacturing.Module.Defs.ParametersDefaultTrashDestSite);
            string ds = psSetting?.SettingValue;
            // The warehouse is set only when the setting has text. A non-numeric value makes
            // Convert.ToInt32 throw during construction.
            if (!string.IsNullOrEmpty(ds))
                DestSite = (ProductionSites)Session.GetObjectByKey(typeof(ProductionSites), Convert.ToInt32(ds), true);
        }
        /// <summary>
        /// Walidacja danych
        /// </summary>
        /// <returns>Wynik walidacji</returns>
        public bool Validate()
        {
            // Cleared on every call, so no text left from an earlier failed call remains after a
            // successful validation.
            this.ValidationMessage = "";

            // Item is checked first because the messages for the two later checks read
            // Item.ItemCode.
            if (Item == null)
            {
                this.ValidationMessage = "Brak towaru w pozycji odpadu";
                return false;
            }
            if (DestSite == null)
            {
                this.ValidationMessage = string.Format("Brak wskazanego magazynu docelowego dla odpadu o kodzie {0}", this.Item.ItemCode);
                return false;
            }
            // Zero counts as invalid, so a quantity of 0 and a quantity of -1 both fail.
            if (ItemQTY <= 0)
            {
                this.ValidationMessage = string.Format("Nieprawdidłowa ilość w odpadzie dla kodu {0}", this.Item.ItemCode);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Przy zapisie sprawdzana jest prawidłowość wartości
        /// </summary>
        protected override void OnSaving()
        {
            // Unlike the relation class, this class runs the base save logic before validating,
            // and a failure then throws after it.
            base.OnSaving();

            if (!IsDeleted)
            {
                if (!this.Validate())
                {
                    throw new ValidationError(ValidationMessage);
                }
            }
        }
        #region DataBase

        /// <summary>
        /// Klucz główny - ID w bazie
        /// </summary>
        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>("ID", ref fID, value); }
        }
        int fID;

        /// <summary>
        /// Arkusz produkcyjny
        /// </summary>
        /// 
        [Persistent("ReceiptID")]
        [Association("ProductionReceiptTrashReferencesProductionReceipt")]
        public ProductionReceipt Receipt
        {
            get { return fReceipt; }
            set { SetPropertyValue<ProductionReceipt>("Receipt", ref fReceipt, value); }
        }
        private ProductionReceipt fReceipt;

        /// <summary>
        /// Numer pozycji
        /// </summary>
        public int LP
        {
            get { return fLP; }
            set { SetPropertyValue<int>("LP", ref fLP, value); }
        }
        /// <summary>
        /// A plain position number. No uniqueness or ordering is enforced here.
        /// </summary>
        private int fLP;

        /// <summary>
        /// Towar
        /// </summary>
        /// 
        [DisplayName("Towar")]
        [Persistent("ItemID")]
        [Association("ProductionReceiptTrashReferencesProductionInventoryItem")]
        public ProductionInventoryItem Item
        {
            get { return fItem; }
            set { SetPropertyValue<ProductionInventoryItem>("Item", ref fItem, value); }
        }
        private ProductionInventoryItem fItem;

        /// <summary>
        /// Ilość
        /// </summary>
        [DbType("decimal(28,5)")]
        public decimal ItemQTY
        {
            get { return fItemQTY; }
            set { SetPropertyValue<decimal>("ItemQTY", ref fItemQTY, value); }
        }
        decimal fItemQTY;

        /// <summary>
        /// Jednostka miary
        /// </summary>
        [Size(20)]
        public string ItemUoM
        {
            get { return fItemUoM; }
            set { SetPropertyValue<string>("ItemUoM", ref fItemUoM, value); }
        }
        /// <summary>
        /// The unit is stored as free text of up to 20 characters and is not linked to a unit
        /// object.
        /// </summary>
        string fItemUoM;

        /// <summary>
        /// Cena od formuły
        /// </summary>
        [DbType("decimal(28,5)")]
        public decimal ItemPrice
        {
            get { return fItemPrice; }
            set { SetPropertyValue<decimal>("ItemPrice", ref fItemPrice, value); }
        }
        decimal fItemPrice;

        /// <summary>
        /// Magazyn docelowy
        /// </summary>
        /// 
        [Size(20)]
        [Persistent("DestSiteID")]
        [Association("ProductionReceiptTrashReferencesProductionSites")]
        public ProductionSites DestSite
        {
            get { return fDestSite; }
            set { SetPropertyValue<ProductionSites>("DestSite", ref fDestSite, value); }
        }
        private ProductionSites fDestSite;
        
        /// <summary>
        /// Szczegóły
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string Comments
        {
            get { return fComments; }
            set { SetPropertyValue<string>("Comments", ref fComments, value); }
        }
        string fComments;

        /// <summary>
        /// Wartość = ItemQTY * ItemPrice
        /// </summary>
        [DisplayName("Wartość")]
        [PersistentAlias("[ItemQTY] * [ItemPrice]")]
        public decimal ItemValue
        {
            // Computed from the alias expression. For example, ItemQTY 2.5 and ItemPrice 4 give
            // 10.
            get { return (decimal)EvaluateAlias("ItemValue"); }
        }
        /// <summary>
        /// CalculatonQTY - ilość do rozliczenia = Receipt.QTYToMake  * ItemQTY
        /// </summary>
        [DisplayName("Ilość do kalkulacji")]
        [PersistentAlias("[Receipt.QTYToMake] * [ItemQTY]")]
        public decimal CalculationQTY
        {
            // Scales the waste quantity by the receipt's QTYToMake. For example, QTYToMake 100 and
            // ItemQTY 0.2 give 20.
            get { return (decimal)EvaluateAlias("CalculationQTY"); }
        }
        /// <summary>
        /// CalculatonValue - wartość do kalkulacji = CalculatonQTY * ItemPrice
        /// </summary>
        [DisplayName("Wartość do kalkulacji")]
        [PersistentAlias("[CalculationQTY] * [ItemPrice]")]
        public decimal CalculationValue
        {
            // Builds on the CalculationQTY alias. Continuing the example, 20 times an ItemPrice of
            // 3 gives 60.
            get { return (decimal)EvaluateAlias("CalculationValue"); }
        }

        #endregion
    }


}
