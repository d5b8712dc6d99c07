// Part of the trade metadata DTOs (PrilaDex.Handel.Interfaces.Metadata.DTO) that no part of the first
// commit holds: the wrapper form of ProductLight, written from that class, its subclasses and callers.
using PrilaDex.Common.Business.Interfaces.Metadata.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>Product card in its metadata form; ProductLight is its plain-row form.</summary>
    public class Product : ComplexTypeWrapper
    {
        /// <summary>Values of Type, the product subtypes the 017 mappings store (HM.Products.Subtype).</summary>
        public const int TypeService = 1;
        /// <summary>
        /// Compare these with Type.Value; for example, Type.Value == 2 matches TypeSet. The numbers
        /// are stored values, so changing one changes what existing rows mean.
        /// </summary>
        public const int TypeSet = 2;
        public const int TypePack = 3;
        /// <summary>
        /// TypePackage is 5 and TypeToPurchase is 6; there is no constant for 4, so a stored 4
        /// matches none of these.
        /// </summary>
        public const int TypePackage = 5;
        public const int TypeToPurchase = 6;

        /// <summary>Element names of the product's form data, for paths built from them.</summary>
        public static class XPaths
        {
            /// <summary>
            /// nameof(Product.ProductPackages) yields "ProductPackages", the same text as that
            /// property's XmlElement literal. Renaming the property changes this constant but not
            /// the literal, so rename both.
            /// </summary>
            public const string ProductPackages = nameof(Product.ProductPackages);
        }

        /// <summary>Whether the product is active (its IsActive element).</summary>
        [XmlIgnore]
        public bool IsActive => GetProp(nameof(IsActive), () => new SimpleTypeWrapper<bool>()).Value;

        /// <summary>The product's fields of the given names (those it has), in the order asked.</summary>
        public IEnumerable<IMetadataDTOWrapper> GetFields(IEnumerable<string> names)
        {
            // Maps each name through the inherited GetField, drops nulls and copies the result
            // into a List, so it is computed once. Order follows the input and duplicates repeat.
            // Example: the names Name, Foo, Id give the Name and Id wrappers when GetField returns
            // null for Foo. A null names argument makes Select throw ArgumentNullException.
            return names.Select(GetField).Where(field => field != null).ToList();
        }

        /// <summary>
        /// Each property below gets its wrapper from GetProp under its nameof and serializes under
        /// a matching XmlElement literal; the two must stay equal when a property is renamed.
        /// </summary>
        [XmlElement("Id")]
        public virtual ISimpleTypeWrapper<int> Id => GetProp(nameof(Id), () => new SimpleTypeWrapper<int>());

        /// <summary>
        /// Shortcut and Name are separate strings; nothing here keeps them unique or non-empty.
        /// </summary>
        [XmlElement("Shortcut")]
        public virtual ISimpleTypeWrapper<string> Shortcut => GetProp(nameof(Shortcut), () => new SimpleTypeWrapper<string>());

        [XmlElement("Name")]
        public virtual ISimpleTypeWrapper<string> Name => GetProp(nameof(Name), () => new SimpleTypeWrapper<string>());

        /// <summary>
        /// Holds the Type* numbers above as a plain int, so compare Value against those constants
        /// rather than literals.
        /// </summary>
        [XmlElement("Type")]
        public virtual ISimpleTypeWrapper<int> Type => GetProp(nameof(Type), () => new SimpleTypeWrapper<int>());

        /// <summary>
        /// Two separate unit strings, CustomMeasureUnit and TypeMeasureUnit; nothing in this class
        /// picks one over the other.
        /// </summary>
        [XmlElement("CustomMeasureUnit")]
        public virtual ISimpleTypeWrapper<string> CustomMeasureUnit => GetProp(nameof(CustomMeasureUnit), () => new SimpleTypeWrapper<string>());

        [XmlElement("TypeMeasureUnit")]
        public virtual ISimpleTypeWrapper<string> TypeMeasureUnit => GetProp(nameof(TypeMeasureUnit), () => new SimpleTypeWrapper<string>());

        /// <summary>
        /// ValueVAT is stored as an int; this class does no lookup or conversion on it.
        /// </summary>
        [XmlElement("ValueVAT")]
        public virtual ISimpleTypeWrapper<int> ValueVAT => GetProp(nameof(ValueVAT), () => new SimpleTypeWrapper<int>());

        /// <summary>
        /// CodePKWIU, CodeCN and GroupJPK are stored as strings, with no format check in this
        /// class.
        /// </summary>
        [XmlElement("CodePKWIU")]
        public virtual ISimpleTypeWrapper<string> CodePKWIU => GetProp(nameof(CodePKWIU), () => new SimpleTypeWrapper<string>());

        [XmlElement("CodeCN")]
        public virtual ISimpleTypeWrapper<string> CodeCN => GetProp(nameof(CodeCN), () => new SimpleTypeWrapper<string>());

        [XmlElement("GroupJPK")]
        public virtual ISimpleTypeWrapper<string> GroupJPK => GetProp(nameof(GroupJPK), () => new SimpleTypeWrapper<string>());

        /// <summary>
        /// VAT50, ReverseCharge and SplitPayment are independent flags; this class does not check
        /// combinations of them.
        /// </summary>
        [XmlElement("VAT50")]
        public virtual ISimpleTypeWrapper<bool> VAT50 => GetProp(nameof(VAT50), () => new SimpleTypeWrapper<bool>());

        [XmlElement("ReverseCharge")]
        public virtual ISimpleTypeWrapper<bool> ReverseCharge => GetProp(nameof(ReverseCharge), () => new SimpleTypeWrapper<bool>());

        [XmlElement("SplitPayment")]
        public virtual ISimpleTypeWrapper<bool> SplitPayment => GetProp(nameof(SplitPayment), () => new SimpleTypeWrapper<bool>());

        /// <summary>
        /// IsUsedOnDocuments is held as data on the card; this class does not compute it.
        /// </summary>
        [XmlElement("IsUsedOnDocuments")]
        public virtual ISimpleTypeWrapper<bool> IsUsedOnDocuments => GetProp(nameof(IsUsedOnDocuments), () => new SimpleTypeWrapper<bool>());

        /// <summary>
        /// Collection properties pass GetProp the item element name and the item type. These two
        /// arguments and the XmlArrayItem attribute all name WarehouseStock and must be changed
        /// together.
        /// </summary>
        [XmlElement("WarehouseStocks")]
        [XmlArrayItem("WarehouseStock", typeof(WarehouseStock))]
        public virtual ICollectionTypeWrapper WarehouseStocks => GetProp(nameof(WarehouseStocks), nameof(WarehouseStock), typeof(WarehouseStock), () => new CollectionTypeWrapper());

        /// <summary>
        /// WarehouseSettlement, Marker and Status are strings, while Kind and Catalog are ints;
        /// none of them has a dictionary wrapper here.
        /// </summary>
        [XmlElement("WarehouseSettlement")]
        public virtual ISimpleTypeWrapper<string> WarehouseSettlement => GetProp(nameof(WarehouseSettlement), () => new SimpleTypeWrapper<string>());

        [XmlElement("Marker")]
        public virtual ISimpleTypeWrapper<string> Marker => GetProp(nameof(Marker), () => new SimpleTypeWrapper<string>());

        [XmlElement("Kind")]
        public virtual ISimpleTypeWrapper<int> Kind => GetProp(nameof(Kind), () => new SimpleTypeWrapper<int>());

        [XmlElement("Catalog")]
        public virtual ISimpleTypeWrapper<int> Catalog => GetProp(nameof(Catalog), () => new SimpleTypeWrapper<int>());

        [XmlElement("Status")]
        public virtual ISimpleTypeWrapper<string> Status => GetProp(nameof(Status), () => new SimpleTypeWrapper<string>());

        [XmlElement("AgriculturalPromotionFund")]
        public virtual ISimpleTypeWrapper<int> AgriculturalPromotionFund => GetProp(nameof(AgriculturalPromotionFund), () => new SimpleTypeWrapper<int>());

        /// <summary>
        /// Stock limits are doubles; nothing here requires StockMin to be at most StockMax.
        /// </summary>
        [XmlElement("StockMin")]
        public virtual ISimpleTypeWrapper<double> StockMin => GetProp(nameof(StockMin), () => new SimpleTypeWrapper<double>());

        [XmlElement("StockMax")]
        public virtual ISimpleTypeWrapper<double> StockMax => GetProp(nameof(StockMax), () => new SimpleTypeWrapper<double>());

        /// <summary>
        /// FKAccount and PostingParameter are stored as text; this class does not check them.
        /// </summary>
        [XmlElement("FKAccount")]
        public virtual ISimpleTypeWrapper<string> FKAccount => GetProp(nameof(FKAccount), () => new SimpleTypeWrapper<string>());

        [XmlElement("PostingParameter")]
        public virtual ISimpleTypeWrapper<string> PostingParameter => GetProp(nameof(PostingParameter), () => new SimpleTypeWrapper<string>());

        /// <summary>
        /// Intrastat data: mass, a flag for an additional unit, a conversion factor and the unit's
        /// name. The factor is a double with no range check here.
        /// </summary>
        [XmlElement("IntrastatMass")]
        public virtual ISimpleTypeWrapper<double> IntrastatMass => GetProp(nameof(IntrastatMass), () => new SimpleTypeWrapper<double>());

        /// <summary>
        /// The element name is kept in exactly this spelling, as is IntrastatAdditionaltMeasureUnit
        /// below. The spelling is both the serialized name and the GetProp key, so altering it
        /// changes both.
        /// </summary>
        [XmlElement("IsAdditionalMesasureUnit")]
        public virtual ISimpleTypeWrapper<bool> IsAdditionalMesasureUnit => GetProp(nameof(IsAdditionalMesasureUnit), () => new SimpleTypeWrapper<bool>());

        [XmlElement("IntrastatConvertorMeasureUnit")]
        public virtual ISimpleTypeWrapper<double> IntrastatConvertorMeasureUnit => GetProp(nameof(IntrastatConvertorMeasureUnit), () => new SimpleTypeWrapper<double>());

        /// <summary>
        /// RecurringInvoiceTemplate is a string, as are DeliveryTemplate and FiscalName further
        /// down.
        /// </summary>
        [XmlElement("RecurringInvoiceTemplate")]
        public virtual ISimpleTypeWrapper<string> RecurringInvoiceTemplate => GetProp(nameof(RecurringInvoiceTemplate), () => new SimpleTypeWrapper<string>());

        [XmlElement("IntrastatAdditionaltMeasureUnit")]
        public virtual ISimpleTypeWrapper<string> IntrastatAdditionaltMeasureUnit => GetProp(nameof(IntrastatAdditionaltMeasureUnit), () => new SimpleTypeWrapper<string>());

        /// <summary>
        /// The base price is a net double with a currency string and a nullable exchange rate; a
        /// null rate is a legal state and readers must handle it.
        /// </summary>
        [XmlElement("BasePriceNetto")]
        public virtual ISimpleTypeWrapper<double> BasePriceNetto => GetProp(nameof(BasePriceNetto), () => new SimpleTypeWrapper<double>());

        [XmlElement("BasePriceCurrency")]
        public virtual ISimpleTypeWrapper<string> BasePriceCurrency => GetProp(nameof(BasePriceCurrency), () => new SimpleTypeWrapper<string>());

        [XmlElement("BasePriceExchange")]
        public virtual ISimpleTypeWrapper<double?> BasePriceExchange => GetProp(nameof(BasePriceExchange), () => new SimpleTypeWrapper<double?>());

        /// <summary>
        /// SalePriceTranslation and PriceRounding are plain ints with no dictionary wrapper;
        /// PriceNegotiation is a flag.
        /// </summary>
        [XmlElement("SalePriceTranslation")]
        public virtual ISimpleTypeWrapper<int> SalePriceTranslation => GetProp(nameof(SalePriceTranslation), () => new SimpleTypeWrapper<int>());

        [XmlElement("PriceRounding")]
        public virtual ISimpleTypeWrapper<int> PriceRounding => GetProp(nameof(PriceRounding), () => new SimpleTypeWrapper<int>());

        [XmlElement("PriceNegotiation")]
        public virtual ISimpleTypeWrapper<bool> PriceNegotiation => GetProp(nameof(PriceNegotiation), () => new SimpleTypeWrapper<bool>());

        /// <summary>
        /// PriceTypes follows the same collection pattern, with PriceType as both the item element
        /// name and the item type.
        /// </summary>
        [XmlElement("PriceTypes")]
        [XmlArrayItem("PriceType", typeof(PriceType))]
        public virtual ICollectionTypeWrapper PriceTypes => GetProp(nameof(PriceTypes), nameof(PriceType), typeof(PriceType), () => new CollectionTypeWrapper());

        /// <summary>
        /// Purchase price data: BuyPrice and BuyDate, then a foreign-currency price, its currency,
        /// a nullable RateOfExchange and the price after conversion. This class does not compute
        /// the converted value from the others.
        /// </summary>
        [XmlElement("BuyPrice")]
        public virtual ISimpleTypeWrapper<double> BuyPrice => GetProp(nameof(BuyPrice), () => new SimpleTypeWrapper<double>());

        [XmlElement("BuyDate")]
        public virtual ISimpleTypeWrapper<DateTime> BuyDate => GetProp(nameof(BuyDate), () => new SimpleTypeWrapper<DateTime>());

        [XmlElement("BuyPriceNotInPLN")]
        public virtual ISimpleTypeWrapper<double> BuyPriceNotInPLN => GetProp(nameof(BuyPriceNotInPLN), () => new SimpleTypeWrapper<double>());

        [XmlElement("BuyCurrency")]
        public virtual ISimpleTypeWrapper<string> BuyCurrency => GetProp(nameof(BuyCurrency), () => new SimpleTypeWrapper<string>());

        [XmlElement("RateOfExchange")]
        public virtual ISimpleTypeWrapper<double?> RateOfExchange => GetProp(nameof(RateOfExchange), () => new SimpleTypeWrapper<double?>());

        [XmlElement("BuyPriceNotInPLNAfterConversion")]
        public virtual ISimpleTypeWrapper<double> BuyPriceNotInPLNAfterConversion => GetProp(nameof(BuyPriceNotInPLNAfterConversion), () => new SimpleTypeWrapper<double>());

        /// <summary>
        /// Other, CustomDuty and Excise each repeat one four-field shape: an amount, its currency
        /// string, a nullable exchange rate and a value, all stored as given, with no computation
        /// here.
        /// </summary>
        [XmlElement("Other")]
        public virtual ISimpleTypeWrapper<double> Other => GetProp(nameof(Other), () => new SimpleTypeWrapper<double>());

        [XmlElement("CurrencyOfOther")]
        public virtual ISimpleTypeWrapper<string> CurrencyOfOther => GetProp(nameof(CurrencyOfOther), () => new SimpleTypeWrapper<string>());

        [XmlElement("ExchangeRateOfOther")]
        public virtual ISimpleTypeWrapper<double?> ExchangeRateOfOther => GetProp(nameof(ExchangeRateOfOther), () => new SimpleTypeWrapper<double?>());

        [XmlElement("ValueOfOther")]
        public virtual ISimpleTypeWrapper<double> ValueOfOther => GetProp(nameof(ValueOfOther), () => new SimpleTypeWrapper<double>());

        /// <summary>
        /// Customs duty group, with the same shape as the Other group above.
        /// </summary>
        [XmlElement("CustomDuty")]
        public virtual ISimpleTypeWrapper<double> CustomDuty => GetProp(nameof(CustomDuty), () => new SimpleTypeWrapper<double>());

        [XmlElement("CustomDutyCurrency")]
        public virtual ISimpleTypeWrapper<string> CustomDutyCurrency => GetProp(nameof(CustomDutyCurrency), () => new SimpleTypeWrapper<string>());

        [XmlElement("ExchangeRateOfCustomDuty")]
        public virtual ISimpleTypeWrapper<double?> ExchangeRateOfCustomDuty => GetProp(nameof(ExchangeRateOfCustomDuty), () => new SimpleTypeWrapper<double?>());

        [XmlElement("CustomDutyValue")]
        public virtual ISimpleTypeWrapper<double> CustomDutyValue => GetProp(nameof(CustomDutyValue), () => new SimpleTypeWrapper<double>());

        /// <summary>
        /// Excise group, the third with that shape.
        /// </summary>
        [XmlElement("Excise")]
        public virtual ISimpleTypeWrapper<double> Excise => GetProp(nameof(Excise), () => new SimpleTypeWrapper<double>());

        [XmlElement("CurrencyOfExcise")]
        public virtual ISimpleTypeWrapper<string> CurrencyOfExcise => GetProp(nameof(CurrencyOfExcise), () => new SimpleTypeWrapper<string>());

        [XmlElement("ExchangeRateOfExcise")]
        public virtual ISimpleTypeWrapper<double?> ExchangeRateOfExcise => GetProp(nameof(ExchangeRateOfExcise), () => new SimpleTypeWrapper<double?>());

        [XmlElement("ExciseValue")]
        public virtual ISimpleTypeWrapper<double> ExciseValue => GetProp(nameof(ExciseValue), () => new SimpleTypeWrapper<double>());

        /// <summary>
        /// NewBuyPrice is a separate double from BuyPrice; neither is set from the other in this
        /// class.
        /// </summary>
        [XmlElement("NewBuyPrice")]
        public virtual ISimpleTypeWrapper<double> NewBuyPrice => GetProp(nameof(NewBuyPrice), () => new SimpleTypeWrapper<double>());

        [XmlElement("DeliveryTemplate")]
        public virtual ISimpleTypeWrapper<string> DeliveryTemplate => GetProp(nameof(DeliveryTemplate), () => new SimpleTypeWrapper<string>());

        [XmlElement("FiscalName")]
        public virtual ISimpleTypeWrapper<string> FiscalName => GetProp(nameof(FiscalName), () => new SimpleTypeWrapper<string>());

        /// <summary>
        /// SetElements collects SetElement entries. The three boolean flags that follow are stored
        /// alongside it and are not derived from it here.
        /// </summary>
        [XmlElement("SetElements")]
        [XmlArrayItem("SetElement", typeof(SetElement))]
        public virtual ICollectionTypeWrapper SetElements => GetProp(nameof(SetElements), nameof(SetElement), typeof(SetElement), () => new CollectionTypeWrapper());

        [XmlElement("NoEditOfSet")]
        public virtual ISimpleTypeWrapper<bool> NoEditOfSet => GetProp(nameof(NoEditOfSet), () => new SimpleTypeWrapper<bool>());

        [XmlElement("PriceOfSetCalculatedBasedOfElements")]
        public virtual ISimpleTypeWrapper<bool> PriceOfSetCalculatedBasedOfElements => GetProp(nameof(PriceOfSetCalculatedBasedOfElements), () => new SimpleTypeWrapper<bool>());

        [XmlElement("ElementsOfSetShownOnSaleStatement")]
        public virtual ISimpleTypeWrapper<bool> ElementsOfSetShownOnSaleStatement => GetProp(nameof(ElementsOfSetShownOnSaleStatement), () => new SimpleTypeWrapper<bool>());

        /// <summary>
        /// The collections that follow use the same pattern: each one's item element name and type
        /// match its XmlArrayItem attribute.
        /// </summary>
        [XmlElement("LogisticFields")]
        [XmlArrayItem("LogisticField", typeof(LogisticField))]
        public virtual ICollectionTypeWrapper LogisticFields => GetProp(nameof(LogisticFields), nameof(LogisticField), typeof(LogisticField), () => new CollectionTypeWrapper());

        /// <summary>
        /// UnitsOfMeasure is a collection of UnitOfMeasure entries, separate from the single-string
        /// unit fields near the top.
        /// </summary>
        [XmlElement("UnitsOfMeasure")]
        [XmlArrayItem("UnitOfMeasure", typeof(UnitOfMeasure))]
        public virtual ICollectionTypeWrapper UnitsOfMeasure => GetProp(nameof(UnitsOfMeasure), nameof(UnitOfMeasure), typeof(UnitOfMeasure), () => new CollectionTypeWrapper());

        /// <summary>
        /// XPaths.ProductPackages above holds this property's name for building paths to this
        /// collection.
        /// </summary>
        [XmlElement("ProductPackages")]
        [XmlArrayItem("ProductPackage", typeof(ProductPackage))]
        public virtual ICollectionTypeWrapper ProductPackages => GetProp(nameof(ProductPackages), nameof(ProductPackage), typeof(ProductPackage), () => new CollectionTypeWrapper());

        /// <summary>
        /// BarCodes holds BarCode entries, and this class sets no limit on how many there are.
        /// </summary>
        [XmlElement("BarCodes")]
        [XmlArrayItem("BarCode", typeof(BarCode))]
        public virtual ICollectionTypeWrapper BarCodes => GetProp(nameof(BarCodes), nameof(BarCode), typeof(BarCode), () => new CollectionTypeWrapper());

        [XmlElement("Attachments")]
        [XmlArrayItem("Attachment", typeof(Attachment))]
        public virtual ICollectionTypeWrapper Attachments => GetProp(nameof(Attachments), nameof(Attachment), typeof(Attachment), () => new CollectionTypeWrapper());

        /// <summary>
        /// RefundableDeposits is a single string, not a collection like the properties before it.
        /// </summary>
        [XmlElement("RefundableDeposits")]
        public virtual ISimpleTypeWrapper<string> RefundableDeposits => GetProp(nameof(RefundableDeposits), () => new SimpleTypeWrapper<string>());
    }
}
