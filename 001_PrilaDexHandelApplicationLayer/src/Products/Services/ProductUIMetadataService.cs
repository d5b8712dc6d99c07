/*
 * Builds the UI metadata for the product form. On each request it creates a Product DTO from the
 * operation arguments and sets visibility and read-only flags on its wrappers, based on the
 * changed field, the product type, work parameters and permissions. The DTO factory then produces
 * the metadata XML, and the tab section is post-processed. GetUIMetadata is the entry point: the
 * DTO-level changes in ModifyUIMetadataWithDto run before the factory builds the result, and the
 * XML-level changes in ModifyUIMetadata run after it. Type-dependent visibility has two stages:
 * ShowBase resets a common set of fields, then one type-specific method hides or shows fields on
 * top of that.
 */
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.ApplicationLayer.Products.Consts;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Handel.ApplicationLayer.Products.Services
{
    /// <summary>
    /// Implements IUIMetadataService for the product form; its only fields are the injected
    /// services and a constant, so all request data travels through the arguments and the Product
    /// DTO.
    /// </summary>
    public class ProductUIMetadataService : IUIMetadataService
    {
        /// <summary>
        /// Collaborators injected through the constructor and assigned once; none of them is
        /// replaced afterwards.
        /// </summary>
        private readonly IDataToValuesService dataToValuesService;
        private readonly IProductTradeDataRepository productTradeDataRepository;
        private readonly IWorkParametersRepository workParametersRepository;
        private readonly IOperationsPermissionsService permissionsService;
        private readonly IMetadataDTOFactory metadataDTOFactory;
        /// <summary>
        /// Name of the attribute on the TabSection element that marks the tab to select;
        /// ModifyUIMetadata removes it on every pass and only ChangeTab sets it again.
        /// </summary>
        protected const string SelectedTabName = "SelectedTabName";

        /// <summary>
        /// Normalises the factory's UIMetadata value: an XDocument is returned as is, a string is
        /// parsed (XDocument.Parse throws on malformed XML), and any other value, null included,
        /// gives null, which makes the caller skip post-processing.
        /// </summary>
        private static XDocument MakeXDocument(object src)
        {
            var doc = src as XDocument;
            if (doc != null)
                return doc;

            var s = src as string;
            if (s != null)
                return XDocument.Parse(s);

            return null;
        }

        public ProductUIMetadataService(
            IDataToValuesService dataToValuesService,
            IProductTradeDataRepository productTradeDataRepository,
            IWorkParametersRepository workParametersRepository,
            IOperationsPermissionsService permissionsService,
            IMetadataDTOFactory metadataDTOFactory)
        {

            this.dataToValuesService = dataToValuesService;
            this.productTradeDataRepository = productTradeDataRepository;
            this.workParametersRepository = workParametersRepository;
            this.permissionsService = permissionsService;
            this.metadataDTOFactory = metadataDTOFactory;
        }

        /// <summary>
        /// Wraps the metadata XML string, which may be null, in a UIOperationResult tied to the
        /// same arguments.
        /// </summary>
        public UIOperationResult GetUIMetadata(ExecuteUIOperationArgs args)
        {
            return new UIOperationResult(args, GetUIMetadataImplementation(args));
        }

        private string GetUIMetadataImplementation(ExecuteUIOperationArgs args)
        {
            // Id defaults to 0 when absent, so a request without an Id never meets the Id above 0
            // condition below.
            var id = args.GetParam<int>("Id", 0);
            var isEdited = args.GetParam<bool>("IsEdited");
            Product product =
                metadataDTOFactory.Create<Product>(args, doNotUseCachedConfig: true);
            // Only on the first load of an existing product for editing (no changed field yet,
            // operation "Edit", Id above 0) are both price-change flags cleared. They are assigned
            // through the ProductOperations type rather than an instance, so they are static and
            // the reset is visible outside this request.
            if (string.IsNullOrEmpty(args.ChangedFieldName) && "Edit".Equals(args.OperationName) &&
                id > 0)
            {
                ProductOperations.ChangeSalePrice = false;
                ProductOperations.ChangeBuyPrice = false;
            }

            // The DTO is adjusted before GetResult so that the visibility and read-only changes
            // are already on the wrappers when the factory produces the metadata.
            ModifyUIMetadataWithDto(args, product);

            var uiMetadata = MakeXDocument(metadataDTOFactory.GetResult(product, args).UIMetadata);

            if (uiMetadata != null)
                uiMetadata = ModifyUIMetadata(args, uiMetadata, product);

            // A null document gives a null string rather than an exception.
            return uiMetadata?.ToString();
        }

        /// <summary>
        /// Applies only the rules tied to this request. Margin/overhead runs when the data path is
        /// the product's own XPath. Each currency check compares the changed field with that
        /// wrapper's ElementName, so a change to one currency touches only its paired exchange
        /// rate. The Intrastat converter unit controls the additional-unit flag.
        /// </summary>
        private void ModifyUIMetadataWithDto(ExecuteUIOperationArgs args, Product product)
        {
            if (product.XPath == args.DataXPath)
            {
                MarginOrOverhead(product);
            }

            if (String.Equals(args.ChangedFieldName, product.CurrencyOfOther.ElementName))
            {
                HideShowExchangeRate(product.CurrencyOfOther, product.ExchangeRateOfOther);
            }
            if (String.Equals(args.ChangedFieldName, product.CustomDutyCurrency.ElementName))
            {
                HideShowExchangeRate(product.CustomDutyCurrency, product.ExchangeRateOfCustomDuty);
            }
            if (String.Equals(args.ChangedFieldName, product.CurrencyOfExcise.ElementName))
            {
                HideShowExchangeRate(product.CurrencyOfExcise, product.ExchangeRateOfExcise);
            }
            if (String.Equals(args.ChangedFieldName, product.IntrastatConvertorMeasureUnit.ElementName))
            {
                ChangeIntrastatConvertorMeasureUnit(product);
            }
            // An empty ChangedFieldName means a full load, so type-dependent visibility is rebuilt
            // then and when Type itself changed; changes to other fields skip the rebuild.
            if (String.IsNullOrEmpty(args.ChangedFieldName) || String.Equals(args.ChangedFieldName, product.Type.ElementName))
            {
                ShowHideDependingOnProductType(product);
            }
        }

        /// <summary>
        /// Works on the produced XML. The ?. calls make the marker removal do nothing when the
        /// TabSection element or its attribute is missing, so after this step a tab is marked only
        /// if ChangeTab runs, which needs both IsEdited and a changed field named Type.
        /// </summary>
        private XDocument ModifyUIMetadata(ExecuteUIOperationArgs args, XDocument uiMetadata, Product product)
        {
            var isEdited = args.GetParam<bool>("IsEdited");
            var element = uiMetadata.Root;

            // Usunięcie zaznaczania ostatnio wybranej zakładki
            element.GetElementByPartialAttributePath(new List<string> { "TabSection" }, "Name")?.Attribute(SelectedTabName)?.Remove();

            // Zmiana zaznaczonej zakładki po zmianie typu edytowanego towaru
            if (isEdited && string.Equals(args.ChangedFieldName, "Type"))
                uiMetadata = ChangeTab(args.DataXPath, args.Data, uiMetadata);

            return uiMetadata;
        }

        /// <summary>
        /// A converter unit value of 0 makes IsAdditionalMesasureUnit read-only, and any other
        /// value makes it editable again, so the flag follows the current value on every change of
        /// that field.
        /// </summary>
        private void ChangeIntrastatConvertorMeasureUnit(Product dto)
        {
            if (dto.IntrastatConvertorMeasureUnit.Value == 0)
            {
                dto.IsAdditionalMesasureUnit.IsReadOnly = true;
                return;
            }

            dto.IsAdditionalMesasureUnit.IsReadOnly = false;
            return;
        }

        /// <summary>
        /// A currency value of "%" hides the paired exchange rate; any other value, null included,
        /// shows it.
        /// </summary>
        private void HideShowExchangeRate(ISimpleTypeWrapper<string> currency, ISimpleTypeWrapper<double?> exchangeRate)
        {
            if (currency.Value == "%")
            {
                exchangeRate.IsVisible = false;
                return;
            }

            exchangeRate.IsVisible = true;
            return;
        }

        /// <summary>
        /// Only the first price type row is adjusted, and an empty PriceTypes collection leaves
        /// everything unchanged. IsOverhead decides which column shows: true shows Overhead and
        /// hides Margin, false does the reverse, so exactly one of the two is visible.
        /// </summary>
        private void MarginOrOverhead(Product product)
        {
            if (product.PriceTypes.Count > 0)
            {
                var priceType = product.PriceTypes.Get<PriceType>(0);

                if (workParametersRepository.IsOverhead())
                {
                    priceType.Margin.IsVisible = false;
                    priceType.Overhead.IsVisible = true;
                    return;
                }

                priceType.Margin.IsVisible = true;
                priceType.Overhead.IsVisible = false;
                return;
            }
        }

        /// <summary>
        /// Pokazuje albo chowa pola w zależności od typu towaru.
        /// </summary>
        /// <param name="product">Plik dto na podstawie ktorego zwracane dane beda widoczne na froncie.</param>
        private void ShowHideDependingOnProductType(Product product)
        {
            // ShowBase runs first on every call, so fields hidden for a previous type become
            // visible again before the new type hides its own set. Example: switching from type 1
            // to 0 makes WarehouseStocks visible again through ShowBase, and since 0 matches no
            // case nothing else is hidden.
            var productType = product.Type.Value;
            ShowBase(product);
            switch (productType)
            {
                case 1:
                    // Every type method is called with canChange false, so every non-null entry in
                    // its list ends up hidden.
                    ShowHideIfTypeUsluga(product, false);
                    break;
                case 2:
                    ShowHideIfTypeZestaw(product, false);
                    break;
                case 3:
                    ShowHideIfTypeKomplet(product, false);
                    break;
                case 4:
                    ShowHideIfTypeUslugaMarza(product, false);
                    break;
                case 5:
                    ShowHideIfTypePackaging(product, false);
                    break;
            }
        }

        /// <summary>
        /// Walks the children of the TabSection element in document order and takes the Name of the
        /// first one whose IsVisible attribute reads "true" in any letter case. If one is found,
        /// that name is written to the SelectedTabName attribute; otherwise the document is
        /// returned with no tab marked.
        /// </summary>
        private XDocument ChangeTab(string dataXPath, object data, XDocument uiMetadata)
        {
            string selectedTabName = "";
            var element = uiMetadata.Root;

            foreach (var singleTab in element.GetElementByPartialAttributePath(new List<string> { "TabSection" }, "Name")?.Elements())
            {
                if (singleTab.Attribute("IsVisible").Value.ToLower() == "true")
                {
                    selectedTabName = singleTab.Attribute("Name").Value;
                    break;
                }
            }
            if (!string.IsNullOrWhiteSpace(selectedTabName))
                element.GetElementByPartialAttributePath(new List<string> { "TabSection" }, "Name")?.SetAttributeValue(SelectedTabName, selectedTabName);

            return uiMetadata;
        }
        /// <summary>
        /// Pokazuje albo chowa bazowe informacje o towarze, nie zależnie od typu.
        /// </summary>
        /// <param name="product">Plik dto na podstawie ktorego zwracane dane beda widoczne na froncie.</param>
        protected void ShowBase(Product product)
        {

            // Puts the shared fields back to visible before a type method runs. Entries can be
            // null, for example the custom-fields entry when GetCustomFields yields nothing, which
            // is why the loop checks each item.
            var list = new List<IMetadataDTOWrapper>
            {
                product.CustomMeasureUnit.GetUIParentByType(UIMetadataNodes.UIGroup),
                product.GroupJPK.GetUIParentByType(UIMetadataNodes.UITab),
                product.WarehouseStocks.GetUIParentByType(UIMetadataNodes.UITab),
                product.PriceTypes.GetUIParentByType(UIMetadataNodes.UITab),
                product.UnitsOfMeasure.GetUIParentByType(UIMetadataNodes.UITab),
                product.DeliveryTemplate.GetUIParentByType(UIMetadataNodes.UITab),
                product.LogisticFields.GetUIParentByType(UIMetadataNodes.UITab),
                product.ProductPackages.GetUIParentByType(UIMetadataNodes.UITab),
                product.BarCodes.GetUIParentByType(UIMetadataNodes.UITab),
                 product.GetCustomFields(null)?.FirstOrDefault()?.GetUIParentByType(UIMetadataNodes.UITab),

                product.ValueVAT,
                product.CodePKWIU,
                product.CodeCN,
                product.GroupJPK,
                product.VAT50,
                product.ReverseCharge,
                product.SplitPayment,
                product.SalePriceTranslation,
                product.AgriculturalPromotionFund.GetUIParentByType(UIMetadataNodes.UIGroup),
                product.GroupJPK,
                product.Kind,
                product.Catalog,
                product.Marker,
                product.Status,
                product.IntrastatMass.GetUIParentByType(UIMetadataNodes.UIGroup),
                product.StockMin,
                product.StockMax,
                product.DeliveryTemplate,
                product.FiscalName,

            };


            foreach (var item in list)
                if (item != null)
                  item.IsVisible = true;


            // The list is reused for a second pass. The set-elements tab, the set-price group and
            // refundable deposits start hidden; Zestaw and Komplet show the set tab again, Komplet
            // also the price group, and Packaging the deposits.
            list.Clear();

            list.Add(product.SetElements.GetUIParentByType(UIMetadataNodes.UITab));
            list.Add(product.PriceOfSetCalculatedBasedOfElements.GetUIParentByType(UIMetadataNodes.UIGroup));
            list.Add(product.RefundableDeposits);

            foreach (var item in list)
                if (item != null)
                item.IsVisible = false;

            // Both permissions are fetched in one call; the SingleOrDefault lookups below throw if
            // the result holds two records with the same Id.
            var permissionsData = permissionsService.GetPermissionsData(new List<string> { "HMF2354", "HMF2110" });
            var buyPriceElement = product.BuyPrice.GetUIParentByType(UIMetadataNodes.UITab);
            if (buyPriceElement != null)
            {
                // Visibility defaults to shown: the tab is hidden only when an HMF2354 record
                // exists with Access false, and a missing record or a null Access keeps it
                // visible.
                buyPriceElement.IsVisible = !(permissionsData.SingleOrDefault(x => x.Id == "HMF2354")?.Access == false);
                if (buyPriceElement.IsVisible) 
                {
                    // Editing defaults to denied: the tab is writable only when an HMF2110 record
                    // exists with Access true. Example: one HMF2354 record with Access true and no
                    // HMF2110 record give a visible but read-only tab. A hidden tab keeps its
                    // previous IsReadOnly value.
                    buyPriceElement.IsReadOnly = !(permissionsData.SingleOrDefault(x => x.Id == "HMF2110")?.Access ?? false);
                }
            }
        }

        /// <summary>
        /// Pokazuje albo chowa pola jeżeli produkt jest typu: Zestaw.
        /// </summary>
        /// <param name="product">Plik dto na podstawie ktorego zwracane dane beda widoczne na froncie.</param>
        /// <param name="canChange">Widoczność chowanych pól.</param>
        private void ShowHideIfTypeZestaw(Product product, bool canChange)
        {
            // For a set, hides most stock, price, tax and logistic entries, including the
            // buy-price tab whatever the permission check in ShowBase decided, and then shows the
            // set-elements tab.
            var list = new List<IMetadataDTOWrapper>
            {
                product.CustomMeasureUnit.GetUIParentByType(UIMetadataNodes.UIGroup),
                product.GroupJPK.GetUIParentByType(UIMetadataNodes.UITab),
                product.WarehouseStocks.GetUIParentByType(UIMetadataNodes.UITab),
                product.PriceTypes.GetUIParentByType(UIMetadataNodes.UITab),
                product.UnitsOfMeasure.GetUIParentByType(UIMetadataNodes.UITab),
                product.LogisticFields.GetUIParentByType(UIMetadataNodes.UITab),
                product.ProductPackages.GetUIParentByType(UIMetadataNodes.UITab),
                product.BarCodes.GetUIParentByType(UIMetadataNodes.UITab),
                product.BuyPrice.GetUIParentByType(UIMetadataNodes.UITab),
                product.ValueVAT,
                product.CodePKWIU,
                product.CodeCN,
                product.GroupJPK,
                product.VAT50,
                product.ReverseCharge,
                product.SplitPayment,
                product.DeliveryTemplate,
                product.FiscalName,
                product.IntrastatMass.GetUIParentByType(UIMetadataNodes.UIGroup),
                product.AgriculturalPromotionFund.GetUIParentByType(UIMetadataNodes.UIGroup),
                product.PostingParameter.GetUIParentByType(UIMetadataNodes.UIGroup),
                product.RefundableDeposits,

            };
            foreach (var item in list)
                if (item != null)
                    item.IsVisible = canChange;
            //Pole które powinno być widoczne

            var element = product.SetElements.GetUIParentByType(UIMetadataNodes.UITab);
            // Shown after the loop, so this assignment wins over any earlier one on the same node.
            if (element != null)
                element.IsVisible = true;
        }

        /// <summary>
        /// Pokazuje albo chowa pola jeżeli produkt jest typu: Komplet.
        /// </summary>
        /// <param name="product">Plik dto na podstawie ktorego zwracane dane beda widoczne na froncie.</param>
        /// <param name="canChange">Widoczność chowanych pól.</param>
        private void ShowHideIfTypeKomplet(Product product, bool canChange)
        {
            // For a kit, hides stock, units, packages, buy price and several tax and logistic
            // entries, then shows both the set-elements tab and the set-price group that ShowBase
            // had hidden.
            var list = new List<IMetadataDTOWrapper>
            {
                product.WarehouseStocks.GetUIParentByType(UIMetadataNodes.UITab),
                product.UnitsOfMeasure.GetUIParentByType(UIMetadataNodes.UITab),
                product.ProductPackages.GetUIParentByType(UIMetadataNodes.UITab),
                product.BuyPrice.GetUIParentByType(UIMetadataNodes.UITab),
                product.AgriculturalPromotionFund.GetUIParentByType(UIMetadataNodes.UIGroup),
                product.VAT50,
                product.SalePriceTranslation,
                product.RefundableDeposits,
                product.IntrastatMass.GetUIParentByType(UIMetadataNodes.UIGroup),
                product.StockMin,
                product.StockMax,
                product.DeliveryTemplate,
            };
            foreach (var item in list)
                if (item != null)
                    item.IsVisible = canChange;
            //Pole które powinno być widoczne
            list.Clear();
            list.Add(product.SetElements.GetUIParentByType(UIMetadataNodes.UITab));
            list.Add(product.PriceOfSetCalculatedBasedOfElements.GetUIParentByType(UIMetadataNodes.UIGroup));
            foreach (var item in list)
                if (item != null)
                item.IsVisible = true;
        }

        /// <summary>
        /// Pokazuje albo chowa pola jeżeli produkt jest typu: Usluga.
        /// </summary>
        /// <param name="product">Plik dto na podstawie ktorego zwracane dane beda widoczne na froncie.</param>
        /// <param name="canChange">Widoczność chowanych pól.</param>
        private void ShowHideIfTypeUsluga(Product product, bool canChange)
        {
            // For a service, hides stock, logistics, packaging and buy-price entries; everything
            // not listed keeps the state ShowBase gave it.
            var list1 = new List<IMetadataDTOWrapper>
            {
                product.WarehouseStocks.GetUIParentByType(UIMetadataNodes.UITab),
                product.BuyPrice.GetUIParentByType(UIMetadataNodes.UITab),
                product.LogisticFields.GetUIParentByType(UIMetadataNodes.UITab),
                product.ProductPackages.GetUIParentByType(UIMetadataNodes.UITab),
                product.SalePriceTranslation,
                product.RefundableDeposits,
                product.IntrastatMass.GetUIParentByType(UIMetadataNodes.UIGroup),
                product.StockMin,
                product.StockMax,
                product.DeliveryTemplate,
            };
            foreach (var item in list1)
                if (item != null)
                    item.IsVisible = canChange;
        }

        /// <summary>
        /// Pokazuje albo chowa pola jeżeli produkt jest typu: Marża na usłudze.
        /// </summary>
        /// <param name="product">Plik dto na podstawie ktorego zwracane dane beda widoczne na froncie.</param>
        /// <param name="canChange">Widoczność chowanych pól.</param>
        private void ShowHideIfTypeUslugaMarza(Product product, bool canChange)
        {
            // Hides a smaller set than for a plain service (packages tab, refundable deposits and
            // the Intrastat mass group), so stock and buy price stay as ShowBase left them.
            var list2 = new List<IMetadataDTOWrapper>
            {
                product.ProductPackages.GetUIParentByType(UIMetadataNodes.UITab),
                product.RefundableDeposits,
                product.IntrastatMass.GetUIParentByType(UIMetadataNodes.UIGroup)
            };


            foreach (var item in list2)
                if (item != null)
                    item.IsVisible = canChange;
        }

        /// <summary>
        /// Pokazuje albo chowa pola jeżeli produkt jest typu: Opakowanie.
        /// </summary>
        /// <param name="product">Plik dto na podstawie ktorego zwracane dane beda widoczne na froncie.</param>
        /// <param name="canChange">Widoczność chowanych pól.</param>
        private void ShowHideIfTypePackaging(Product product, bool canChange)
        {
            // For packaging, hides the units-of-measure and packages tabs and then shows
            // RefundableDeposits, which ShowBase had hidden.
            var list = new List<IMetadataDTOWrapper>
            {
                product.UnitsOfMeasure.GetUIParentByType(UIMetadataNodes.UITab),
                product.ProductPackages.GetUIParentByType(UIMetadataNodes.UITab),
            };

            //Pole które nie powinno być widoczne
            foreach (var item in list)
                if (item != null)
                    item.IsVisible = canChange;
            //Pole które powinno być widoczne
            list.Clear();
            list.Add(product.RefundableDeposits);
            foreach (var item in list)
                if (item != null)
                    item.IsVisible = true;
        }



        /// <summary>
        /// Builds a new array on every read, holding two paths formed with JoinWithRoot: one from
        /// the segment Product and one from Product and PriceTypes.
        /// </summary>
        public static IList<string> DataXPaths
        {
            get
            {
                return new[]
                {
                    new[] {"Product"}.JoinWithRoot(),
                    new[] {
                        "Product",
                        "PriceTypes"}.JoinWithRoot()
                };
            }
        }
    }
}
