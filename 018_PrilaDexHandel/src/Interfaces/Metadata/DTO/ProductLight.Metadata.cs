/*
 * Carries a flat snapshot of one product. It covers identity and naming, measure units, VAT and
 * tax codes, stock limits, accounting and Intrastat figures, base, buy and sale pricing, cost
 * add-ons and set options. It also holds nested lists of price types, warehouse stocks, set
 * elements, logistic fields, units of measure, packages, bar codes and attachments. Every member
 * is a plain auto-property with no logic, so nothing is derived or checked here. The static Props
 * array names only the scalar properties and leaves out the eight list-typed ones.
 */
using System;
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System.Linq.Expressions;
using System.Collections.Generic;
using PrilaDex.Common.Business.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class ProductLight : LightDataRow
    {
        #region Id property

        /// <summary>
        /// Unset int, double and bool members keep their defaults of 0 or false, and unset strings
        /// stay null, so a zero Id cannot be told apart from an Id that was never filled.
        /// </summary>
        public int Id { get; set; }
        #endregion

        #region Shortcut property

        public string Shortcut { get; set; }
        #endregion

        #region Name property

        public string Name { get; set; }
        #endregion

        #region Type property

        public int Type { get; set; }
        #endregion

        #region CustomMeasureUnit property

        public string CustomMeasureUnit { get; set; }
        #endregion

        #region TypeMeasureUnit property

        public string TypeMeasureUnit { get; set; }
        #endregion

        #region ValueVAT property

        public int ValueVAT { get; set; }
        #endregion

        #region CodePKWIU property

        public string CodePKWIU { get; set; }
        #endregion

        #region CodeCN property

        public string CodeCN { get; set; }
        #endregion

        #region GroupJPK property

        public string GroupJPK { get; set; }
        #endregion

        #region VAT50 property

        public bool VAT50 { get; set; }
        #endregion

        #region ReverseCharge property

        public bool ReverseCharge { get; set; }
        #endregion

        #region SplitPayment property

        public bool SplitPayment { get; set; }
        #endregion

        #region IsUsedOnDocuments property

        public bool IsUsedOnDocuments { get; set; }
        #endregion

        #region WarehouseStocks property

        /// <summary>
        /// WarehouseStocks has no initializer, so it is null rather than empty until assigned. The
        /// same holds for every List property in this class, and none of them appears in Props.
        /// </summary>
        public List<WarehouseStockLight> WarehouseStocks { get; set; }
        #endregion

        #region WarehouseSettlement property

        public string WarehouseSettlement { get; set; }
        #endregion

        #region Marker property

        public string Marker { get; set; }
        #endregion

        #region Kind property

        public int Kind { get; set; }
        #endregion

        #region Catalog property

        public int Catalog { get; set; }
        #endregion

        #region Status property

        public string Status { get; set; }
        #endregion

        #region AgriculturalPromotionFund property

        public int AgriculturalPromotionFund { get; set; }
        #endregion

        #region StockMin property

        /// <summary>
        /// StockMin and StockMax are independent doubles, and nothing here checks that StockMin
        /// does not exceed StockMax.
        /// </summary>
        public double StockMin { get; set; }
        #endregion

        #region StockMax property

        public double StockMax { get; set; }
        #endregion

        #region FKAccount property

        public string FKAccount { get; set; }
        #endregion

        #region PostingParameter property

        public string PostingParameter { get; set; }
        #endregion

        #region IntrastatMass property

        public double IntrastatMass { get; set; }
        #endregion

        #region IsAdditionalMesasureUnit property

        /// <summary>
        /// IsAdditionalMesasureUnit appears with this same spelling in Props, as does
        /// IntrastatAdditionaltMeasureUnit further down. Renaming either property means changing
        /// its string too.
        /// </summary>
        public bool IsAdditionalMesasureUnit { get; set; }
        #endregion

        #region IntrastatConvertorMeasureUnit property

        public double IntrastatConvertorMeasureUnit { get; set; }
        #endregion

        #region RecurringInvoiceTemplate property

        public string RecurringInvoiceTemplate { get; set; }
        #endregion

        #region IntrastatAdditionaltMeasureUnit property

        public string IntrastatAdditionaltMeasureUnit { get; set; }
        #endregion

        #region BasePriceNetto property

        /// <summary>
        /// The base price group pairs a double amount with a currency string and a nullable
        /// exchange rate. BasePriceExchange can be null, while BasePriceNetto is always a number
        /// and defaults to 0.
        /// </summary>
        public double BasePriceNetto { get; set; }
        #endregion

        #region BasePriceCurrency property

        public string BasePriceCurrency { get; set; }
        #endregion

        #region BasePriceExchange property

        public double? BasePriceExchange { get; set; }
        #endregion

        #region SalePriceTranslation property

        public int SalePriceTranslation { get; set; }
        #endregion

        #region PriceRounding property

        public int PriceRounding { get; set; }
        #endregion

        #region PriceNegotiation property

        public bool PriceNegotiation { get; set; }
        #endregion

        #region PriceTypes property

        /// <summary>
        /// PriceTypes holds PriceTypeLight rows, the plain form of PriceType, so each entry brings
        /// its own ProductId, currency, exchange rate and OmnibusPrice.
        /// </summary>
        public List<PriceTypeLight> PriceTypes { get; set; }
        #endregion

        #region BuyPrice property

        /// <summary>
        /// The buy-price members are independent setters. Nothing here computes
        /// BuyPriceNotInPLNAfterConversion from BuyPriceNotInPLN and RateOfExchange, so any
        /// relation between them rests on the code that fills the row.
        /// </summary>
        public double BuyPrice { get; set; }
        #endregion

        #region BuyDate property

        /// <summary>
        /// BuyDate is a non-nullable DateTime, so a row with no buy date still holds
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime BuyDate { get; set; }
        #endregion

        #region BuyPriceNotInPLN property

        public double BuyPriceNotInPLN { get; set; }
        #endregion

        #region BuyCurrency property

        public string BuyCurrency { get; set; }
        #endregion

        #region RateOfExchange property

        public double? RateOfExchange { get; set; }
        #endregion

        #region BuyPriceNotInPLNAfterConversion property

        public double BuyPriceNotInPLNAfterConversion { get; set; }
        #endregion

        #region Other property

        /// <summary>
        /// Other, CustomDuty and Excise below each follow one shape: a double amount, a currency
        /// string, a double? exchange rate and a double value. No calculation links the four
        /// members of any group.
        /// </summary>
        public double Other { get; set; }
        #endregion

        #region CurrencyOfOther property

        public string CurrencyOfOther { get; set; }
        #endregion

        #region ExchangeRateOfOther property

        public double? ExchangeRateOfOther { get; set; }
        #endregion

        #region ValueOfOther property

        public double ValueOfOther { get; set; }
        #endregion

        #region CustomDuty property

        public double CustomDuty { get; set; }
        #endregion

        #region CustomDutyCurrency property

        public string CustomDutyCurrency { get; set; }
        #endregion

        #region ExchangeRateOfCustomDuty property

        public double? ExchangeRateOfCustomDuty { get; set; }
        #endregion

        #region CustomDutyValue property

        public double CustomDutyValue { get; set; }
        #endregion

        #region Excise property

        public double Excise { get; set; }
        #endregion

        #region CurrencyOfExcise property

        public string CurrencyOfExcise { get; set; }
        #endregion

        #region ExchangeRateOfExcise property

        public double? ExchangeRateOfExcise { get; set; }
        #endregion

        #region ExciseValue property

        public double ExciseValue { get; set; }
        #endregion

        #region NewBuyPrice property

        public double NewBuyPrice { get; set; }
        #endregion

        #region DeliveryTemplate property

        public string DeliveryTemplate { get; set; }
        #endregion

        #region FiscalName property

        public string FiscalName { get; set; }
        #endregion

        #region SetElements property

        /// <summary>
        /// SetElements starts out null like the other lists, and the three set flags that follow
        /// are plain booleans that default to false.
        /// </summary>
        public List<SetElementLight> SetElements { get; set; }
        #endregion

        #region NoEditOfSet property

        public bool NoEditOfSet { get; set; }
        #endregion

        #region PriceOfSetCalculatedBasedOfElements property

        public bool PriceOfSetCalculatedBasedOfElements { get; set; }
        #endregion

        #region ElementsOfSetShownOnSaleStatement property

        public bool ElementsOfSetShownOnSaleStatement { get; set; }
        #endregion

        #region LogisticFields property

        public List<LogisticFieldLight> LogisticFields { get; set; }
        #endregion

        #region UnitsOfMeasure property

        public List<UnitOfMeasureLight> UnitsOfMeasure { get; set; }
        #endregion

        #region ProductPackages property

        public List<ProductPackageLight> ProductPackages { get; set; }
        #endregion

        #region BarCodes property

        public List<BarCodeLight> BarCodes { get; set; }
        #endregion

        #region Attachments property

        public List<AttachmentLight> Attachments { get; set; }
        #endregion

        #region RefundableDeposits property

        /// <summary>
        /// RefundableDeposits is a string, not a list, so unlike the collections above it is
        /// included in Props.
        /// </summary>
        public string RefundableDeposits { get; set; }
        #endregion

        /// <summary>
        /// Props returns the same LocalProps array on every call, so all callers share one
        /// instance.
        /// </summary>
        public static string[] Props => LocalProps;

        /// <summary>
        /// Entries follow declaration order and match property names character for character. A
        /// scalar property added to the class without its name here is left out of Props. The list
        /// members WarehouseStocks, PriceTypes, SetElements, LogisticFields, UnitsOfMeasure,
        /// ProductPackages, BarCodes and Attachments are absent from this list.
        /// </summary>
        protected static readonly string[] LocalProps = new[]
        {
            "Id",
            "Shortcut",
            "Name",
            "Type",
            "CustomMeasureUnit",
            "TypeMeasureUnit",
            "ValueVAT",
            "CodePKWIU",
            "CodeCN",
            "GroupJPK",
            "VAT50",
            "ReverseCharge",
            "SplitPayment",
            "IsUsedOnDocuments",
            "WarehouseSettlement",
            "Marker",
            "Kind",
            "Catalog",
            "Status",
            "AgriculturalPromotionFund",
            "StockMin",
            "StockMax",
            "FKAccount",
            "PostingParameter",
            "IntrastatMass",
            "IsAdditionalMesasureUnit",
            "IntrastatConvertorMeasureUnit",
            "RecurringInvoiceTemplate",
            "IntrastatAdditionaltMeasureUnit",
            "BasePriceNetto",
            "BasePriceCurrency",
            "BasePriceExchange",
            "SalePriceTranslation",
            "PriceRounding",
            "PriceNegotiation",
            "BuyPrice",
            "BuyDate",
            "BuyPriceNotInPLN",
            "BuyCurrency",
            "RateOfExchange",
            "BuyPriceNotInPLNAfterConversion",
            "Other",
            "CurrencyOfOther",
            "ExchangeRateOfOther",
            "ValueOfOther",
            "CustomDuty",
            "CustomDutyCurrency",
            "ExchangeRateOfCustomDuty",
            "CustomDutyValue",
            "Excise",
            "CurrencyOfExcise",
            "ExchangeRateOfExcise",
            "ExciseValue",
            "NewBuyPrice",
            "DeliveryTemplate",
            "FiscalName",
            "NoEditOfSet",
            "PriceOfSetCalculatedBasedOfElements",
            "ElementsOfSetShownOnSaleStatement",
            "RefundableDeposits",
        };
    }
}
