/*
 * Handles the "ValueChanged" operation raised while a product is being edited, and recomputes the
 * fields that depend on the one that changed. CanExecuteOperation allows it only for an edited
 * record, and ExecuteOperation sends it to ExecuteValueChanged. That method builds a Product DTO
 * from the operation args and tests the event's field path against the DTO's fields in a fixed
 * order. The first match picks a handler, which changes the DTO and returns it through
 * metadataDTOFactory.GetResult. Buy-price fields go through changeExchangeService, CalculateRow
 * and CalculateNewBuyPrice, while sale-price fields set flags on ProductOperations and hand off to
 * productBusinessService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.ApplicationLayer.Products.Consts;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Services.Products;

namespace PrilaDex.Handel.ApplicationLayer.Products.Services
{
    public class ProductEventsDataOperationsService : IDataOperationsService
    {
        /// <summary>
        /// CheckStatus compares the new Status value with this exact text, so any other spelling or
        /// case skips the confirmation prompt.
        /// </summary>
        private const string InactiveStatus = "Nieaktywny";
        private readonly IWorkParametersRepository workParametersRepository;
        private readonly IProductTradeDataRepository productTradeDataRepository;
        private readonly IPopupUIService popupUIService;
        private readonly IProductBusinessService productBusinessService;
        private readonly ISalePriceTranslationService salePriceTranslationService;
        private readonly IChangeExchangeService changeExchangeService;
        private readonly IMetadataDTOFactory metadataDTOFactory;

        /// <summary>
        /// A new array is built on every call, holding the product root path and the path of its
        /// PriceTypes collection.
        /// </summary>
        public static IList<string> DataXPaths
        {
            get
            {
                return new[]
                {
                   XPathExtensions.JoinWithRoot(new object[] { "Product" }),
                   XPathExtensions.JoinWithRoot(new object[] { "Product", "PriceTypes" })
                };
            }
        }

        /// <summary>
        /// Type codes listed here make TypeIsInDefaultTiterOfQuantity return false, so
        /// ChangeCustomMeasureUnit skips moving the default unit for them.
        /// </summary>
        public readonly short[] ProductTypesWithoutUniQuantity =
        {
            3,
            2,
            5
        };

        public ProductEventsDataOperationsService(IWorkParametersRepository workParametersRepository,
        IProductTradeDataRepository productTradeDataRepository, IPopupUIService popupUIService, IMetadataDTOFactory metadataDTOFactory,
        IProductBusinessService productBusinessService, ISalePriceTranslationService salePriceTranslationService, IChangeExchangeService changeExchangeService)
        {

            this.workParametersRepository = workParametersRepository;
            this.productTradeDataRepository = productTradeDataRepository;
            this.popupUIService = popupUIService;
            this.productBusinessService = productBusinessService;
            this.salePriceTranslationService = salePriceTranslationService;
            this.changeExchangeService = changeExchangeService;
            this.metadataDTOFactory = metadataDTOFactory;
        }

        /// <summary>
        /// Returns an XDocument unchanged, parses a string with XDocument.Parse (which throws on
        /// malformed XML), and returns null for any other input.
        /// </summary>
        private static System.Xml.Linq.XDocument MakeXDocument(object src)
        {
            var doc = src as System.Xml.Linq.XDocument;
            if (doc != null)
            {
                return doc;
            }

            var str = src as string;
            if (str != null)
            {
                return System.Xml.Linq.XDocument.Parse(str);
            }

            return null;
        }

        /// <summary>
        /// Builds the error result given to every operation name other than "ValueChanged", naming
        /// both the operation and the data path.
        /// </summary>
        private OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs,
                $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana", MessageSeverity.Error);
        }
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // Null OperationParams give null through the ?. operator and then false; a dictionary
            // without an "IsEdited" key makes the indexer throw KeyNotFoundException.
            var isEdited = (bool?)((Dictionary<string, object>)operationArgs.OperationParams)?["IsEdited"] ?? false;

            // ValueChanged may run only while the record is being edited; the result carries that
            // flag.
            if (operationArgs.OperationName == "ValueChanged")
                return new OperationResult(operationArgs, isEdited);

            return ExecuteOperationNotImplemented(operationArgs);
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            if (operationArgs.OperationName == "ValueChanged")
                return ExecuteValueChanged(operationArgs);

            return ExecuteOperationNotImplemented(operationArgs);
        }

        /// <summary>
        /// Each data path exposes exactly one operation, "ValueChanged", of kind "BuildIn".
        /// </summary>
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            return new[]
            {
                new DataOperation(dataXPath, "ValueChanged", "BuildIn"),
            };
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            // CRUD operation names get null here before the name lookup runs, so this service
            // never claims them.
            if (PrilaDex.Common.Metadata.API.Enums.CRUDOperations.IsCRUD(operationName))
                return null;

            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        private OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs)
        {
            try
            {
                ExecuteEventOperationParams eventParams = null;

                // If the "EventParams" entry is missing or has another type, eventParams stays
                // null, and the first eventParams.FieldPath access below throws; the catch block
                // turns that into an error result.
                if (((Dictionary<string, object>)operationArgs.OperationParams).ContainsKey("EventParams"))
                {
                    eventParams = ((Dictionary<string, object>)operationArgs.OperationParams)["EventParams"] as ExecuteEventOperationParams;
                }

                var productDto = this.metadataDTOFactory.Create<Product>(operationArgs, true);

                // Checks run in order and the first field that matches returns, so a path that
                // matches more than one check is handled only by the earliest one.
                if (productDto.Name.IsField(eventParams.FieldPath))
                {
                    return ExecuteNameValueChanged(operationArgs, eventParams, productDto);
                }
                if (productDto.Shortcut.IsField(eventParams.FieldPath))
                {
                    return ExecuteShortcutValueChanged(operationArgs, eventParams, productDto);
                }
                if (productDto.VAT50.IsField(eventParams.FieldPath))
                {
                    return ValidateCheckBox(operationArgs, productDto, true);
                }
                if (productDto.ReverseCharge.IsField(eventParams.FieldPath))
                {
                    return ValidateCheckBox(operationArgs, productDto, false);
                }
                // These fields are already converted component values, so only their sum
                // NewBuyPrice is recomputed; CalculateRow is not run.
                if (productDto.ValueOfOther.IsField(eventParams.FieldPath) || productDto.CustomDutyValue.IsField(eventParams.FieldPath) ||
                    productDto.ExciseValue.IsField(eventParams.FieldPath) || productDto.BuyPriceNotInPLNAfterConversion.IsField(eventParams.FieldPath))
                {
                    CalculateNewBuyPrice(productDto);
                    return this.metadataDTOFactory.GetResult(productDto, operationArgs);
                }
                if (productDto.Type.IsField(eventParams.FieldPath))
                {
                    return ExecuteTypeValueChanged(operationArgs, eventParams, productDto);

                }
                if (productDto.BasePriceNetto.IsField(eventParams.FieldPath) || productDto.BasePriceCurrency.IsField(eventParams.FieldPath)
                || productDto.BasePriceExchange.IsField(eventParams.FieldPath) || productDto.PriceRounding.IsField(eventParams.FieldPath)
                || productDto.ValueVAT.IsField(eventParams.FieldPath))
                {
                    // The flag is set before the recalculation runs, and the field name is passed
                    // so productBusinessService knows which input drove the change.
                    ProductOperations.ChangeSalePrice = true;
                    productBusinessService.RecalculateSalePrices(productDto, eventParams.FieldName);
                    return this.metadataDTOFactory.GetResult(productDto, operationArgs);
                }
                if (productDto.CustomDuty.IsField(eventParams.FieldPath) || productDto.CustomDutyCurrency.IsField(eventParams.FieldPath)
                || productDto.ExchangeRateOfCustomDuty.IsField(eventParams.FieldPath) || productDto.Other.IsField(eventParams.FieldPath)
                || productDto.CurrencyOfOther.IsField(eventParams.FieldPath) || productDto.ExchangeRateOfOther.IsField(eventParams.FieldPath)
                 || productDto.BuyPriceNotInPLN.IsField(eventParams.FieldPath) || productDto.RateOfExchange.IsField(eventParams.FieldPath)
                 || productDto.Excise.IsField(eventParams.FieldPath) || productDto.CurrencyOfExcise.IsField(eventParams.FieldPath)
                 || productDto.ExchangeRateOfExcise.IsField(eventParams.FieldPath) || productDto.BuyCurrency.IsField(eventParams.FieldPath))
                {
                    // Order matters: exchange rates are refreshed first, CalculateRow then derives
                    // the component values from them, and only after that does
                    // CalculateNewBuyPrice add up those values. Summing first would use stale
                    // values.
                    ProductOperations.ChangeBuyPrice = true;
                    changeExchangeService.ChangeBuyExchange(productDto, eventParams.FieldPath);
                    CalculateRow(productDto);
                    CalculateNewBuyPrice(productDto);
                    return this.metadataDTOFactory.GetResult(productDto, operationArgs);
                }
                if (productDto.CustomMeasureUnit.IsField(eventParams.FieldPath))
                {
                    // A null return means the unit change is allowed. Control then falls through
                    // past the Intrastat check to the second CustomMeasureUnit test, which calls
                    // ChangeCustomMeasureUnit.
                    var operationResult = CheckIfUpdateUnit(operationArgs, eventParams, productDto);
                    if (operationResult != null) return operationResult;
                }
                if (productDto.IntrastatConvertorMeasureUnit.IsField(eventParams.FieldPath))
                {
                    return ChangeIntrastatConvertorMeasureUnit(operationArgs, productDto);
                }
                if (productDto.CustomMeasureUnit.IsField(eventParams.FieldPath))
                {
                    return ChangeCustomMeasureUnit(operationArgs, eventParams, productDto);
                }
                if (productDto.BuyPrice.IsField(eventParams.FieldPath))
                {
                    // A new buy price is passed on to the sale prices by
                    // salePriceTranslationService.
                    salePriceTranslationService.UpdateSalePricesAfterBuyPriceChange(productDto);
                    return this.metadataDTOFactory.GetResult(productDto, operationArgs);
                }
                if (productDto.Status.IsField(eventParams.FieldPath))
                {
                    return CheckStatus(operationArgs, eventParams, productDto);
                }

                // The first price-type row serves only as a template for matching field names
                // (IsField with true). The row that was actually edited is found by GetRowByPath.
                // If PriceTypes is empty, no price-type field can match.
                var priceTypeDto = productDto.PriceTypes.Get<PriceType>(0);
                if (priceTypeDto != null)
                {
                    if (priceTypeDto.IsActive.IsField(eventParams.FieldPath, true) || priceTypeDto.Margin.IsField(eventParams.FieldPath, true)
                        || priceTypeDto.Overhead.IsField(eventParams.FieldPath, true) || priceTypeDto.Currency.IsField(eventParams.FieldPath, true)
                        || priceTypeDto.CurrencyExchange.IsField(eventParams.FieldPath, true) || priceTypeDto.SalePrice.IsField(eventParams.FieldPath, true))

                    {
                        ProductOperations.ChangeSalePrice = true;
                        priceTypeDto = productDto.PriceTypes.GetRowByPath<PriceType>(eventParams.FieldPath);
                        productBusinessService.RecalculatePriceType(productDto, priceTypeDto, eventParams.FieldPath.Name());
                        return this.metadataDTOFactory.GetResult(productDto, operationArgs);
                    }
                }

                // A field with no handler gives a result built from the args alone, without the
                // DTO.
                return new OperationResult(operationArgs);
            }
            catch (Exception exception)
            {
                // Any exception raised while dispatching or in a handler, including bad casts of
                // OldValue, is returned as an error result carrying its message instead of being
                // thrown further.
                return new OperationResult(operationArgs, exception.Message, MessageSeverity.Error);
            }
        }
        private OperationResult ExecuteTypeValueChanged(ExecuteOperationArgs operationArgs, ExecuteEventOperationParams eventParams, Product product)
        {
            // This flag is set only when SetDataRegistration returns true; otherwise it is left as
            // it is.
            if (workParametersRepository.SetDataRegistration())
            {
                product.ElementsOfSetShownOnSaleStatement.Value = true;
            }
            // Units are reset only when the type moves from a code in this set to one outside it.
            // Old "1" to new "3" clears every unit except "Ewidencyjna". Old "3" to new "1", or
            // old "2" to new "3", leaves the units alone.
            string[] oldValuesIgnore = { "0", "1", "4" };

            bool oldValueInIgnored = eventParams.OldValue != null && oldValuesIgnore.Contains(eventParams.OldValue.ToString());
            bool newValueInIgnored = eventParams.NewValue != null && oldValuesIgnore.Contains(eventParams.NewValue.ToString());

            if (oldValueInIgnored != newValueInIgnored && !newValueInIgnored)
            {
                // The "Ewidencyjna" unit is kept; every other unit gets an empty Unit and a
                // multiplier of 1.0.
                var unitsOfMeasure = product.UnitsOfMeasure.GetItems<UnitOfMeasure>().Where(x => x.Name.Value != "Ewidencyjna");
                foreach (var unitOfMeasure in unitsOfMeasure)
                {
                    unitOfMeasure.Unit.Value = "";
                    unitOfMeasure.Multiplier.Value = 1.0;
                }
            }

            // The direct (int) cast unboxes OldValue, so a null or a non-int value throws here,
            // although the ToString checks above handle both.
            if ((int)eventParams.OldValue == 0)
                product.ProductPackages.DeleteAll();

            if ((int)eventParams.OldValue == 5)
            {
                // Leaving type 5 clears RefundableDeposits.
                product.RefundableDeposits.Value = "";
            }

            return this.metadataDTOFactory.GetResult(product, operationArgs);
        }

        /// <summary>
        /// Returns true for any type not in ProductTypesWithoutUniQuantity, so type 2 gives false
        /// and type 1 gives true.
        /// </summary>
        protected bool TypeIsInDefaultTiterOfQuantity(int productType)
        {
            return !ProductTypesWithoutUniQuantity.Any(x => x == productType);
        }

        protected OperationResult ChangeCustomMeasureUnit(ExecuteOperationArgs operationArgs, ExecuteEventOperationParams eventParams, Product product)
        {
            // When the default-titer parameter is on and the type qualifies, the IsDefault flag
            // moves to the unit whose Unit equals the chosen CustomMeasureUnit. Otherwise the
            // chosen unit is written into the "Ewidencyjna" row.
            if (workParametersRepository.DefaultTiterOfQuantity() && TypeIsInDefaultTiterOfQuantity(product.Type.Value))
            {
                // If no unit is flagged as default, nothing changes in this branch.
                var defaultUnit = product.UnitsOfMeasure.GetItems<UnitOfMeasure>().FirstOrDefault(x => x.IsDefault.Value);

                if (defaultUnit != null)
                {
                    var selectedUnit = product.UnitsOfMeasure.GetItems<UnitOfMeasure>().
                        FirstOrDefault(x => x.Unit.Value == product.CustomMeasureUnit.Value);
                    defaultUnit.IsDefault.Value = false;
                    selectedUnit.IsDefault.Value = true;
                }
            }
            else
            {
                var ewidencyjnaUnit = product.UnitsOfMeasure.GetItems<UnitOfMeasure>()
                    .FirstOrDefault(x => x.Name.Value == "Ewidencyjna");

                // If there is no "Ewidencyjna" row, the product is returned unchanged.
                if (ewidencyjnaUnit != null)
                {
                    ewidencyjnaUnit.Unit.Value = product.CustomMeasureUnit.Value;
                }
            }

            return this.metadataDTOFactory.GetResult(product, operationArgs);
        }

        /// <summary>
        /// Returns a result only when the change is refused. In that case the old unit is in use on
        /// documents, the user is told, and the field is restored to the old code. Otherwise it
        /// returns null so the caller goes on.
        /// </summary>
        protected OperationResult CheckIfUpdateUnit(ExecuteOperationArgs operationArgs, ExecuteEventOperationParams eventParams, Product product)
        {
            // The field to restore is looked up by the event's FieldName. If that lookup fails or
            // the field is not a string wrapper, no check is made.
            SimpleTypeWrapper<string> unit = product.GetFields(new List<string> { eventParams.FieldName })?.FirstOrDefault() as
                SimpleTypeWrapper<string>; ;
            if (unit != null)
            {
                var oldUnit = eventParams.OldValue?.ToString();
                var code = oldUnit;
                // An empty or null old unit cannot be referenced in documents, so the repository
                // is not queried for it.
                if (!string.IsNullOrEmpty(oldUnit) &&
                    productTradeDataRepository.IsProductUomReferencedInDocuments(product.Id.Value, oldUnit))
                {
                    popupUIService.ShowMessage(
                        "Towar w tej jednostce został już użyty na dokumentach. Zmiana jednostki lub przelicznika jest niemożliwa.",
                        PossibleResults.OK, MessageType.Information);
                    unit.Value = code;
                    return this.metadataDTOFactory.GetResult(product, operationArgs);
                }
            }
            return null;
        }

        protected OperationResult CheckStatus(ExecuteOperationArgs operationArgs, ExecuteEventOperationParams eventParams, Product product)
        {
            // The prompt appears only when the new status is InactiveStatus. Answering No restores
            // the old status, and any other answer keeps the deactivation.
            if (eventParams.NewValue?.ToString() == InactiveStatus)
            {
                if (popupUIService.ShowMessage("Deaktywacja spowoduje wyłączenie zapisu historii cen dla tego towaru.\nCzy kontynuować?", PossibleResults.YesNo, MessageType.Question) == MessageResult.No)
                    product.Status.Value = (string)eventParams.OldValue;
            }
                

            return this.metadataDTOFactory.GetResult(product, operationArgs);
        }
        protected OperationResult ChangeIntrastatConvertorMeasureUnit(ExecuteOperationArgs operationArgs, Product product)
        {
            // A zero converter clears the additional-unit flag; any other value, negative ones
            // included, sets it.
            if (product.IntrastatConvertorMeasureUnit.Value == 0)
            {
                product.IsAdditionalMesasureUnit.Value = false;
            }
            else
            {
                product.IsAdditionalMesasureUnit.Value = true;
            }
            return this.metadataDTOFactory.GetResult(product, operationArgs);
        }

        /// <summary>
        /// Trims the ends and collapses each run of two or more spaces into one, so "  ab   c "
        /// becomes "ab c". Tabs are left as they are, and null or empty input is returned
        /// unchanged.
        /// </summary>
        private string NormalizedShortcut(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                System.Text.RegularExpressions.Regex regex = new
                            System.Text.RegularExpressions.Regex("[ ]{2,}",
                            System.Text.RegularExpressions.RegexOptions.None);
                return regex.Replace(value.Trim(), " ");
            }
            return value;
        }

        protected OperationResult ExecuteNameValueChanged(ExecuteOperationArgs operationArgs, ExecuteEventOperationParams eventParams, Product product)
        {
            // The shortcut follows the name only while it is blank or equal to the trimmed first
            // line of the old name. A shortcut the user edited by hand is left alone.
            if
                            (string.IsNullOrWhiteSpace(product.Shortcut.Value) || product.Shortcut.Value == Convert.ToString(eventParams.OldValue).Split(new char[] { '\r', '\n' }).FirstOrDefault().Trim())
            {
                // A product already used on documents keeps its shortcut even when the name
                // changes.
                if (!productTradeDataRepository.IsProductReferencedInDocuments(product.Id.Value))
                {
                    string newValue = Convert.ToString(eventParams.NewValue);
                    // Only the first line of the new name is used. For example, a new name of
                    // "Pencil  red\r\nHB" with a matching shortcut gives the shortcut "Pencil
                    // red".
                    newValue = NormalizedShortcut(newValue.Split(new char[] { '\r', '\n' }).FirstOrDefault());
                    product.Shortcut.Value = newValue;
                }
            }

            return this.metadataDTOFactory.GetResult(product, operationArgs);
        }

        protected OperationResult ExecuteShortcutValueChanged(ExecuteOperationArgs operationArgs, ExecuteEventOperationParams eventParams, Product product)
        {
            // Convert.ToString on a null object returns an empty string, so newValue is never null
            // here.
            string newValue = Convert.ToString(eventParams.NewValue);
            string normalized = NormalizedShortcut(newValue);
            // The field is written back only when normalizing changed the text, which avoids
            // setting a value the user just typed.
            if (!newValue.Equals(normalized))
            {
                product.Shortcut.Value = normalized;
            }

            return this.metadataDTOFactory.GetResult(product, operationArgs);
        }

        /// <summary>
        /// VAT50 and ReverseCharge exclude each other: turning one on clears the other, and turning
        /// one off leaves the other unchanged.
        /// </summary>
        protected OperationResult ValidateCheckBox(ExecuteOperationArgs operationArgs, Product product, bool isvat50)
        {            
            if (isvat50)
            {
                if (product.VAT50.Value)
                    product.ReverseCharge.Value = false;
            }
            else
            {
                if (product.ReverseCharge.Value)
                    product.VAT50.Value = false;
            }

            return this.metadataDTOFactory.GetResult(product, operationArgs);
        }

        /// <summary>
        /// NewBuyPrice is the sum of the four component values in PLN. For example, 400 + 40 + 22 +
        /// 6 gives 468.
        /// </summary>
        protected void CalculateNewBuyPrice(Product product)
        {
            double temp = product.ValueOfOther.Value + product.CustomDutyValue.Value + product.ExciseValue.Value + product.BuyPriceNotInPLNAfterConversion.Value;
            product.NewBuyPrice.Value = temp;
        }

        /// <summary>
        /// Converts the foreign buy price and works out the other-costs, customs-duty and excise
        /// amounts in PLN. An exchange rate that is null, zero or negative is treated as 1.
        /// </summary>
        protected void CalculateRow(Product product)
        {
            double exchangeRate = 1;
            if (product.RateOfExchange.Value > 0)
            {
                exchangeRate = product.RateOfExchange.Value.Value;
            }

            double other = product.Other.Value;
            double exchangeRateOther = 1;
            if (product.ExchangeRateOfOther.Value > 0)
            {
                exchangeRateOther = product.ExchangeRateOfOther.Value.Value;
            }

            double exchangeRateCustomDuty = 1;
            if (product.ExchangeRateOfCustomDuty.Value > 0)
            {
                exchangeRateCustomDuty = product.ExchangeRateOfCustomDuty.Value.Value;
            }

            double exchangeRateExcise = 1;
            if (product.ExchangeRateOfExcise.Value > 0)
            {
                exchangeRateExcise = product.ExchangeRateOfExcise.Value.Value;
            }

            // Example: BuyPriceNotInPLN 100 at rate 4 gives 400.
            double buyPriceNotInPLNAfterConversion = product.BuyPriceNotInPLN.Value * exchangeRate;

            product.BuyPriceNotInPLNAfterConversion.Value = buyPriceNotInPLNAfterConversion;

            double otherOfPrice;
            // A currency of "%" makes Other a percentage of the converted price, and a null
            // currency counts as not "%". With Other 10 and "%", the result is 440 - 400 = 40.
            if ((product.CurrencyOfOther.Value ?? "") == "%")
            {
                otherOfPrice = (buyPriceNotInPLNAfterConversion * (1 + (other / 100.0))) - buyPriceNotInPLNAfterConversion;
            }
            else
            {
                // A non-percentage amount is converted with its own rate, so 3 at rate 2 gives 6.
                otherOfPrice = other * exchangeRateOther;
            }

            product.ValueOfOther.Value = otherOfPrice;

            double customDuty = product.CustomDuty.Value;
            double customDutyOfPrice;
            if ((product.CustomDutyCurrency.Value ?? "") == "%")
            {
                // A percentage duty applies to the converted price plus other costs. With 5% and a
                // base of 440, it gives 462 - 440 = 22.
                customDutyOfPrice = (buyPriceNotInPLNAfterConversion + otherOfPrice) * (1 + (customDuty / 100.0)) - (buyPriceNotInPLNAfterConversion + otherOfPrice);
            }
            else
            {
                customDutyOfPrice = customDuty * exchangeRateCustomDuty;
            }

            product.CustomDutyValue.Value = customDutyOfPrice;

            double excise = product.Excise.Value;
            double exciseOfPrice;
            if ((product.CurrencyOfExcise.Value ?? "") == "%")
            {
                // A percentage excise is compounded on the converted price plus other costs plus
                // duty, so it depends on the two amounts computed above.
                exciseOfPrice = (buyPriceNotInPLNAfterConversion + otherOfPrice + customDutyOfPrice) * (1 + (excise / 100.0)) - (buyPriceNotInPLNAfterConversion + otherOfPrice + customDutyOfPrice);
            }
            else
            {
                exciseOfPrice = excise * exchangeRateExcise;
            }

            product.ExciseValue.Value = exciseOfPrice;
        }
    }
}
