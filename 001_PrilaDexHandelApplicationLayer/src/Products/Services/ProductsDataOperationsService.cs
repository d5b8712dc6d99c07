/*
 * Handles product data operations for a metadata-driven form. It advertises four named operations
 * (New, Validation, AcceptCalculatedPrice, Edit) for the Product data path, decides whether each
 * may run, and dispatches the call to a handler. Most handlers build a Product DTO from the
 * arguments through the DTO factory, change or check it, and return it through the same factory.
 * Validation attaches errors and warnings to DTO fields instead of throwing. Two static flags on
 * ProductOperations, ChangeSalePrice and ChangeBuyPrice, are shared across calls:
 * CanExecuteOperation clears them for unedited data, and validation clears each one once its
 * exchange-rate checks pass.
 */
namespace PrilaDex.Handel.ApplicationLayer.Products.Services
{
	using PrilaDex.Common.Interfaces;
	using PrilaDex.Common.Metadata.API.Extensions;
	using PrilaDex.Common.Metadata.API.DTO;
	using PrilaDex.Common.Metadata.API.Enums;
	using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
	using PrilaDex.Handel.ApplicationLayer.Products.Consts;
	using PrilaDex.Handel.Interfaces.Metadata.Helpers;
	using PrilaDex.Handel.Interfaces.Metadata.DTO;
	using PrilaDex.Handel.Interfaces.Repositories;
	using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
	using PrilaDex.Handel.Interfaces.Services.Products;
	using PrilaDex.Handel.Interfaces.Services;
	using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
	using PrilaDex.Common.Metadata.API.Services;
	using PrilaDex.Common.Metadata.API.Repositories;
	using PrilaDex.Common.Metadata.API.Interfaces;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Linq;
	using System.Xml.XPath;

	/// <summary>
	/// Implements IDataOperationsService for the Product data path; all collaborators come in
	/// through the constructor and are only read afterwards.
	/// </summary>
	public class ProductsDataOperationsService : IDataOperationsService
	{
		private readonly IDataToValuesService dataToValuesService;
		private readonly IWorkParametersRepository workParameterRepository;
		private readonly IProductTradeDataRepository productTradeDataRepository;
		private readonly ITradeDictionaryElementsService tradeDictionaryElementsService;
		private readonly IMetadataDTOFactory metadataDTOFactory;
		private readonly ILicenceFunctionalitiesHelper licenceFunctionalitiesHelper;
		private readonly ISalePriceTranslationService salePriceTranslationService;
		private readonly IDateTimeProvider dateTimeProvider;
		private readonly IAppSettingsProvider appSettingsProvider;
		private readonly ICurrencyRateRepository _currencyRateRepository;
		private readonly IDatabaseChangesToXmlRepository _databaseChangesToXmlRepository;
		private readonly IGenericCRUDParamsService _genericCRUDParamsService;

		/// <summary>
		/// Turns the input into an XDocument: an XDocument is returned as it is, a string is parsed
		/// with XDocument.Parse, and any other type, including null, yields null.
		/// </summary>
		private static XDocument MakeXDocument(object src)
		{
			if (src is XDocument) return (XDocument)src;
			else if (src is string) return XDocument.Parse((string)src);
			else return null;
		}

		/// <summary>
		/// Read from app settings on every access; when the setting is absent (null), the value
		/// defaults to true, so unit multipliers below 1 are allowed unless the setting is
		/// explicitly false.
		/// </summary>
		private bool AllowConversionFactorUoMBelowOne => appSettingsProvider.Get<bool?>("AllowConversionFactorUoMBelowOne") ?? true;

		public ProductsDataOperationsService(IDataToValuesService dataToValuesService
			, IWorkParametersRepository workParameterRepository
			, IProductTradeDataRepository productTradeDataRepository
			, ITradeDictionaryElementsService tradeDictionaryElementsService
			, IMetadataDTOFactory metadataDTOFactory
			, ILicenceFunctionalitiesHelper licenceFunctionalitiesHelper
			, ISalePriceTranslationService salePriceTranslationService
			, IDateTimeProvider dateTimeProvider
			, IAppSettingsProvider appSettingsProvider
			, ICurrencyRateRepository currencyRateRepository
			, IDatabaseChangesToXmlRepository databaseChangesToXmlRepository
			, IGenericCRUDParamsService genericCRUDParamsService
			)
		{
			this.dataToValuesService = dataToValuesService;
			this.workParameterRepository = workParameterRepository;
			this.productTradeDataRepository = productTradeDataRepository;
			this.tradeDictionaryElementsService = tradeDictionaryElementsService;
			this.metadataDTOFactory = metadataDTOFactory;
			this.licenceFunctionalitiesHelper = licenceFunctionalitiesHelper;
			this.salePriceTranslationService = salePriceTranslationService;
			this.dateTimeProvider = dateTimeProvider;
			this.appSettingsProvider = appSettingsProvider;
			_currencyRateRepository = currencyRateRepository;
			_databaseChangesToXmlRepository = databaseChangesToXmlRepository;
			_genericCRUDParamsService = genericCRUDParamsService;
		}

		public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
		{
			// This is true only when the IsEdited parameter is present and parses as true; a
			// missing parameter counts as not edited.
			bool isEdited = operationArgs.TryGetParam<bool>("IsEdited", out bool edited) && edited;
			if (!isEdited)
			{
				// Clearing the shared flags here means a later Validation call skips the
				// sale-price and buy-price exchange-rate checks for unedited data.
				ProductOperations.ChangeSalePrice = false;
				ProductOperations.ChangeBuyPrice = false;
			}

			switch (operationArgs.OperationName)
			{
				// New defers to the generic Result.CanExecute, and Edit is always allowed.
				case "New": return Result.CanExecute(operationArgs);
				case "Edit": return new OperationResult(operationArgs, (object)true);
				case "Validation":
				// Validation and AcceptCalculatedPrice are allowed only while the data is being
				// edited.
				case "AcceptCalculatedPrice": return new OperationResult(operationArgs, (object)isEdited);

				default: return ExecuteOperationNotImplemented(operationArgs);
			}
		}

		#region ExecuteOperation

		public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
		{
			// The dispatch names match those returned by GetOperations; any other name produces an
			// error result rather than an exception.
			switch (operationArgs.OperationName)
			{
				case "New": return ExecuteNew(operationArgs);
				case "AcceptCalculatedPrice": return AcceptCalculatedPrice(operationArgs);
				case "Validation": return ExecuteValidate(operationArgs);
				case "Edit": return ExecuteEdit(operationArgs);

				default: return ExecuteOperationNotImplemented(operationArgs);
			}

		}

		protected virtual OperationParam[] GetNewOperationParams ()
		{
			return new[]
			{
				new OperationParam(RepositoryParametersExtensions.SqlProcParamTag, 0, "@catalogId", "CatalogId", false, "String"),
				new OperationParam(RepositoryParametersExtensions.SqlProcParamTag, 1, "@kindId", "KindId", false, "String"),
			};
		}

		protected virtual OperationResult ExecuteNew(ExecuteOperationArgs operationArgs)
		{
			string sqlProcNameNew = "[HM].[NewProductChanges]";
			var paramsNew = GetNewOperationParams();
			// The generic params service resolves the parameter values from the operation
			// arguments.
			var cTParams = _genericCRUDParamsService.GetParams(operationArgs, paramsNew);
			// The XML produced by the stored procedure replaces operationArgs.Data, so the result
			// carries the new product's data and not the incoming data.
			operationArgs.Data = _databaseChangesToXmlRepository.GetXml("Product", sqlProcNameNew, cTParams);
			return new OperationResult(operationArgs, operationArgs.Data);
		}

		private double? GetExchangeRateForCurrency(string currency)
		{
			// Rates are looked up for today's date. When the SuggestingForeignCurrencyRate work
			// parameter is set, the last working day is used instead.
			var exchangeDate = dateTimeProvider.Now.Date;
			if (workParameterRepository.SuggestingForeignCurrencyRate())
			{
				exchangeDate = exchangeDate.GetLastWorkingDay();
			}

			// A null currency yields null without a repository call. A currency with no stored
			// rate also yields null through the null-conditional operator.
			return currency is null ? null : _currencyRateRepository.GetCurrencyRate(currency, exchangeDate)?.Value;
		}

		private OperationResult ExecuteEdit(ExecuteOperationArgs operationArgs)
		{
			var product = metadataDTOFactory.Create<Product>(operationArgs, true);
			// Edit refreshes the exchange rate of the base price and of every price type from the
			// rate repository, overwriting any rate already in the data.
			product.BasePriceExchange.Value = GetExchangeRateForCurrency(product.BasePriceCurrency.Value);

			foreach (PriceType type in product.PriceTypes.GetItems<PriceType>())
			{
				type.CurrencyExchange.Value = GetExchangeRateForCurrency(type.Currency.Value);
			}

			return metadataDTOFactory.GetResult(product, operationArgs);
		}

		private OperationResult AcceptCalculatedPrice(ExecuteOperationArgs operationArgs)
		{
			var product = metadataDTOFactory.Create<Product>(operationArgs, true);
			// The calculated buy price becomes the current one and the buy date is set to today.
			// Only after that are sale prices recalculated, so the translation service works from
			// the new buy price.
			product.BuyPrice.Value = product.NewBuyPrice.Value;
			product.BuyDate.Value = DateTime.Today;
			salePriceTranslationService.UpdateSalePricesAfterBuyPriceChange(product);

			return metadataDTOFactory.GetResult(product, operationArgs);
		}

		private string GetFieldValue(ExecuteOperationArgs operationArgs, string fieldName)
		{
			// The XPath is built as root + DataXPath + fieldName, and the value found there is
			// cast to string.
			return (string)dataToValuesService.GetValueByXPath(
				operationArgs.Data,
				XPathExtensions.Join(XPathExtensions.Root, operationArgs.DataXPath, fieldName));
		}

		private OperationResult ExecuteValidate(ExecuteOperationArgs operationArgs)
		{
			var dto = metadataDTOFactory.Create<Product>(operationArgs, true);
			// Built-in DTO validation runs first; the checks below add further errors and warnings
			// to the same DTO fields.
			dto.Validate();

			var setElements = dto.SetElements.GetItems<SetElement>();
			var priceTypes = dto.PriceTypes.GetItems<PriceType>();
			var uomx = dto.UnitsOfMeasure.GetItems<UnitOfMeasure>();
			var bcx = dto.BarCodes.GetItems<BarCode>();

			// The Id defaults to 0 when absent, and 0 is treated as a product with no parents and
			// no prior shortcut.
			int id = operationArgs.GetParam<int>("Id", 0);

            // The tags arrive as a comma-separated string. For example,
            // "BuildIn,ValidationAllMessage" splits into two tags, and the second one enables
            // warnings.
            string[] controlTags = operationArgs.GetParam<String>("CommandOperationTags", null)?.Split(',');
            List<string> controlTagsList = controlTags?.ToList();
            // Warnings are produced only when the caller asks for all messages or the automatic
            // product data validation work parameter is on; errors are produced either way.
            bool showWarning = controlTagsList?.Contains("ValidationAllMessage") == true || workParameterRepository.AutomaticProductDataValidation();
			var parents = new List<DbResult<int, string>>();
			if (id > 0)
            {
				// Parent pairs are fetched only for a saved product; their keys are compared with
				// element ids below, and their count is checked against the level limit.
				parents = productTradeDataRepository.ParentsSet(id);
			}

			if (dto.Type.Value == Product.TypeSet
				|| dto.Type.Value == Product.TypePack)
			{
				var setElementExists = false;
				if (setElements != null)
				{
					var validated = new HashSet<int>();
					// Only entries with a positive ProductPartId count as elements; empty rows are
					// ignored and do not satisfy the "has elements" warning.
					for (int i = 0; i < setElements.Count; i++)
					{
						var se = setElements[i];
						int partId = se.ProductPartId.Value;
						if (partId > 0)
						{
							setElementExists = true;

							// An element equal to the product's own id gets a self-reference
							// error, worded for a set or a pack.
							if (partId == id)
							{
								if (dto.Type.Value == Product.TypeSet)
								{
									se.ProductPartId.AddError("Zestaw nie może być elementem samego siebie.");
								}
								else
								{
									se.ProductPartId.AddError("Komplet nie może być elementem samego siebie.");
								}
                            }

                            // An element whose id appears among the parent keys is rejected, with
                            // the parent's name from the pair value.
                            var parentElement = parents.Where(p => p.Key == partId).FirstOrDefault();
							if (parentElement != null)
							{
								se.ProductPartId.AddError("Towar '" + parentElement.Value + "' nie może być elementem aktualnie tworzonego. Aktualnie tworzony towar wchodzi w skład towaru '" + parentElement.Value + "' lub jego elementów.");
							}

							// When the parent list already has MaxLevelsInSet or more entries,
							// every element gets this error, because the check does not depend on
							// the element.
							if (parents.Count >= ProductOperations.MaxLevelsInSet)
							{
								se.ProductPartId.AddError($"Nie można umieścić towaru na liście elementów. Elementy kompletu lub zestawu mogą tworzyć strukturę składającą się maksymalnie z {ProductOperations.MaxLevelsInSet} poziomów.");
							}
							// HashSet.Add returns false on a repeat, so for ids 5, 7, 5 only the
							// second 5 is flagged.
							if (!validated.Add(partId))
							{
								se.ProductPartId.AddError("Ten sam element występuje na liście wielokrotnie.");
							}
						}
					}
				}
				if (showWarning && !setElementExists)
				{
					if (dto.Type.Value == Product.TypeSet)
					{
						dto.SetElements.AddWarning("Brak elementów zestawu.");
					}
					else
					{
						dto.SetElements.AddWarning("Brak elementów kompletu.");
					}
				}
			}

			if (ProductOperations.ChangeSalePrice == true)
	        {
				bool salePriceError = false;
		        // Each check fails when the currency is non-empty, not PLN, and its rate is null
		        // or 0. Any failure keeps ChangeSalePrice set, so the next validation checks
		        // again.
		        if (IsForeignCurrencyWithoutExchange(dto.BasePriceCurrency.Value, dto.BasePriceExchange.Value))
				{
					dto.BasePriceExchange.AddError("Brak kursu ceny bazowej.");
					salePriceError = true;
				}
				foreach (PriceType priceType in priceTypes)
				{
					// Price types that are inactive are skipped even if they lack a rate.
					if (IsForeignCurrencyWithoutExchange(priceType.Currency.Value, priceType.CurrencyExchange.Value) && priceType.IsActive.Value)
					{
						priceType.CurrencyExchange.AddError("Brak kursu ceny sprzedaży '" + priceType.Name.Value + "'.");
						salePriceError = true;
					}
				}
				if (!salePriceError)
				{
					ProductOperations.ChangeSalePrice = false;
				}
			}

			if (ProductOperations.ChangeBuyPrice == true)
	        {
				bool buyPriceError = false;
				if (IsForeignCurrencyWithoutExchange(dto.BuyCurrency.Value, dto.RateOfExchange.Value))
				{
					dto.RateOfExchange.AddError("Brak kursu walutowej ceny zakupu.");
					buyPriceError = true;
				}
				// For the Other, Duty and Excise components, a currency value of "%" is excluded
				// from the missing-rate check.
				if (IsForeignCurrencyWithoutExchange(dto.CurrencyOfOther.Value, dto.ExchangeRateOfOther.Value) && dto.CurrencyOfOther.Value != "%")
				{
					dto.ExchangeRateOfOther.AddError("Brak kursu ceny zakupu 'Inne'.");
					buyPriceError = true;
				}
				if (IsForeignCurrencyWithoutExchange(dto.CustomDutyCurrency.Value, dto.ExchangeRateOfCustomDuty.Value) && dto.CustomDutyCurrency.Value != "%")
				{
					dto.ExchangeRateOfCustomDuty.AddError("Brak kursu ceny zakupy 'Cło'.");
					buyPriceError = true;
				}
				if (IsForeignCurrencyWithoutExchange(dto.CurrencyOfExcise.Value, dto.ExchangeRateOfExcise.Value) && dto.CurrencyOfExcise.Value != "%")
				{
					dto.ExchangeRateOfExcise.AddError("Brak kursu ceny zakupy 'Akcyza'.");
					buyPriceError = true;
				}
				// The buy-price flag is cleared only when all four rate checks pass.
				if (!buyPriceError)
				{
					ProductOperations.ChangeBuyPrice = false;
				}
			}

			string shortcut = dto.Shortcut.Value;
			if (!string.IsNullOrEmpty(shortcut))
			{
				// For example, " AB", "AB " and "A  B" are rejected, while "A B" is accepted.
				if (shortcut.StartsWith(" ") || shortcut.EndsWith(" ") || shortcut.Contains("  "))
				{
					dto.Shortcut.AddError("Kod: Nieprawidłowy kod towaru. Spacja nie może być na początku i na końcu kodu, kod nie może zawierać wielokrotnych spacji.");
				}

				// The current id is passed so that the product's own stored shortcut is not
				// reported as a duplicate.
				if (productTradeDataRepository.IsProductShortcutDuplicated(id, shortcut))
				{
					dto.Shortcut.AddError("Kod: Towar o kodzie " + shortcut + " już istnieje.");
				}
			}

			var maxLen = workParameterRepository.MaxProductShortcutLength();
			// The lifted comparison is false when the shortcut is null. With a limit of 10, a
			// 12-character shortcut is an error unless the product is already referenced in
			// documents.
			if (maxLen < shortcut?.Length && !productTradeDataRepository.IsProductReferencedInDocuments(id))
			{
				dto.Shortcut.AddError(string.Format("Kod: Maksymalna długość zadeklarowana w parametrach pracy to {0}.", maxLen));
			}

			if (workParameterRepository.BarcodeUniqueness() == false)
			{
				// Each non-blank barcode is checked against the database (excluding this product)
				// and against the other rows in the form.
				foreach (BarCode bc in bcx)
				{
					if (string.IsNullOrWhiteSpace(bc.BarCodeValue.Value) == false)
					{
					    if (productTradeDataRepository.IsProductBarCodeUsed(bc.BarCodeValue.Value, id))
					    {
						    bc.BarCodeValue.AddError("Towar o takim kodzie paskowym już istnieje w bazie.");
					    }

                        // Equals excludes the row itself, so when two rows both hold "A", each row
                        // gets the uniqueness error.
                        if (bcx.FirstOrDefault(x => !x.Equals(bc) && x.BarCodeValue.Value == bc.BarCodeValue.Value) != null)
                        {
                            bc.BarCodeValue.AddError("Kod paskowy musi byc unikalny.");
                        }
                    }
                }
			}

			if (dto.Type.Value != Product.TypeSet
				&& dto.Type.Value != Product.TypePack)
			{
				// Services and to-purchase items get no price warnings. For the other types, a
				// zero base price produces a single warning in place of the per-price-type
				// warnings.
				if (dto.Type.Value != Product.TypeService
					&& dto.Type.Value != Product.TypeToPurchase)
				{
					if (showWarning)
					{
                        if (dto.BasePriceNetto.Value == 0)
                        {
                            dto.BasePriceNetto.AddWarning("Zerowa cena bazowa.");
                        }
                        else
                        { 
						foreach (PriceType priceType in priceTypes)
						{
							// Prices at or below zero are warned about, with the price type's name
							// in the message.
							if (priceType.SalePrice.Value <= 0)
							{
								priceType.SalePrice.AddWarning("Zerowa cena sprzedaży '" + priceType.Name.Value + "'.");
							}
						}
					}
				}
				}

				// A VAT value of 0 is an error for every type except sets and packs; the
				// dictionary checks below run only for a non-zero VAT and only with warnings
				// enabled.
				if (dto.ValueVAT.Value == 0)
				{
					dto.ValueVAT.AddError("VAT: Pole jest wymagane.");
				}
				else if (showWarning)
				{
					var vat = tradeDictionaryElementsService.GetElement("VatRates", dto.ValueVAT.Value) as TradeDictionaryElement;

					if (!vat.IsActive)
					{
						dto.ValueVAT.AddWarning("Użyta stawka VAT jest nieaktywna.");
					}

					// The dictionary dates are compared with DateTime.Now, which is not read from
					// the injected dateTimeProvider.
					if (vat.DateFrom != null && vat.DateFrom > DateTime.Now)
					{
						dto.ValueVAT.AddWarning("Użyta stawka VAT nie osiągnęła terminu obowiązywania.");
					}

					if (vat.DateTo != null && vat.DateTo < DateTime.Now)
					{
						dto.ValueVAT.AddWarning("Użyta stawka VAT przekroczyła termin obowiązywania.");
					}
				}

			}

				// These three unit checks run for every product type, including sets and packs.
				ValidateUnitsOfMeasureInLogisticFields(dto);
				ValidateMultiplierOfBasicUnit(dto);
				ValidateUnitInUnitsOfMeasure(dto);
			if (dto.Type.Value != Product.TypeSet)
			{
				// Only the first unit flagged as default is checked; sets skip this check.
				var defaultUnitOfMeasure = uomx.FirstOrDefault(x => x.IsDefault.Value);
				if (defaultUnitOfMeasure != null && string.IsNullOrEmpty(defaultUnitOfMeasure.Unit.Value))
				{
					defaultUnitOfMeasure.AddError("Jednostka domyślna musi być określona.");
				}
			}

			if (dto.Id.Value == 0)
			{
				// Applies only to a new product (Id 0); the error is attached to the Shortcut
				// field so that it is shown on the form.
				var (isAvailable, maxCount) = licenceFunctionalitiesHelper.ProductsLimit();
				if (isAvailable)
				{
					dto.Shortcut.AddError($"Brak możliwości dodania nowego towaru z powodu braku licencji. Został osiągnięty limit {maxCount}.");
				}
			}

			// A package must leave the base price currency empty; any currency code is an error.
			if (dto.Type.Value == Product.TypePackage && !string.IsNullOrEmpty(dto.BasePriceCurrency.Value))
			{
				dto.BasePriceCurrency.AddError("Towar typu 'opakowanie' musi mieć złotówkową cenę bazową.");
			}

			return metadataDTOFactory.GetResult(dto, operationArgs);
		}

		private void ValidateUnitInUnitsOfMeasure(Product product)
		{
			// A multiplier above 1 with no unit produces a warning, and the message states that
			// the multiplier will be ignored.
			foreach (UnitOfMeasure item in product.UnitsOfMeasure.GetItems<UnitOfMeasure>())
			{
				var multiplier = item.Multiplier.Value;
				var unit = item.Unit.Value;
				if (multiplier > 1 && string.IsNullOrEmpty(unit))
				{
					item.AddWarning("Nie uzupełniono jednostki dla typu jednostki: " + item.Name.Value + ". Przelicznik zostanie zignorowany.");
				}
			}
		}

		private void ValidateMultiplierOfBasicUnit(Product dto)
		{
			// Requires a unit entry named "Ewidencyjna"; First throws InvalidOperationException
			// when there is none. Its unit is the base unit that the other rows are compared with.
			var baseUnitType = dto.UnitsOfMeasure.GetItems<UnitOfMeasure>().First(x => x.Name.Value == "Ewidencyjna").Unit.Value;
			foreach (UnitOfMeasure item in dto.UnitsOfMeasure.GetItems<UnitOfMeasure>())
			{
				// Any row using the base unit must have a multiplier of 1 or less; for example, a
				// second row with the same unit and a multiplier of 6 is an error.
				if (baseUnitType == item.Unit.Value && item.Multiplier.Value > 1) 
				{
					item.AddError("Przelicznik jednostki ewidencyjnej musi wynosić 1.");
				}
				// Multipliers below 1 are errors only when AllowConversionFactorUoMBelowOne is
				// false.
				if (item.Multiplier.Value < 1 && AllowConversionFactorUoMBelowOne == false)
				{
					item.AddError("Przelicznik jednostki '" + item.Name.Value + "': minimalna wartość pola to 1.");
				}

			}
		}

		private void ValidateUnitsOfMeasureInLogisticFields(Product product)
		{
			foreach (LogisticField field in product.LogisticFields.GetItems<LogisticField>())
			{
				var value = field.Value.Value;
				var unit = field.Unit.Value;
				// A non-zero logistic value with no unit is only warned about, and it does not
				// block saving.
				if (value != 0 && string.IsNullOrEmpty(unit))
				{
					field.AddWarning("Nie uzupełniono jednostki dla danych logistycznych.");
				}
			}
		}

		private bool IsNotWhitespaceOrPLNCurrency(string currency)
		{
			// Blank, whitespace and "PLN" count as the home currency, which needs no exchange
			// rate.
			return !string.IsNullOrWhiteSpace(currency) && currency != "PLN";
		}

		private bool IsExchangeNullOr0(double? exchange)
		{
			// This is true for null or 0. For example, 4.2 gives false, while 0 or null gives
			// true.
			return exchange != null && exchange == 0 || exchange == null;
		}

		private bool IsForeignCurrencyWithoutExchange(string currency, double? exchange)
		{
			return IsNotWhitespaceOrPLNCurrency(currency) && IsExchangeNullOr0(exchange);
		}

		#endregion ExecuteOperation

		#region other methods

		/// <summary>
		/// General-case helper function.
		/// </summary>
		public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
		{
			// The error-severity result names the requested operation and data path; both the
			// can-execute and the execute dispatch fall back to it.
			return new OperationResult(operationArgs,
				string.Format("Operacja '{0}' dla danych '{1}' nie jest zaimplementowana",
					operationArgs.OperationName, operationArgs.DataXPath),
				PrilaDex.Common.Metadata.API.DTO.MessageSeverity.Error);
		}

		public static IList<string> DataXPaths
		{
			get
			{
				// Lists two data paths, but GetOperations returns operations only for the Product
				// root path, so the PriceTypes path gets an empty list.
				return new[] { XPathExtensions.JoinWithRoot("Product"), XPathExtensions.JoinWithRoot("Product", "PriceTypes") };
			}
		}

		public IList<DataOperation> GetOperations(string dataXPath)
		{
			var result = new List<DataOperation>();

			if (dataXPath == XPathExtensions.JoinWithRoot("Product"))
			{
				// New and Edit get priority -100. Validation and AcceptCalculatedPrice carry the
				// BuildIn tag plus their own tags, and ValidationAllMessage is the tag that
				// ExecuteValidate reads.
				result.Add(new DataOperation(dataXPath, "New", null) { ExecutionPriority = -100 });
				result.Add(new DataOperation(dataXPath, "Validation", new[] { "BuildIn", "ValidationAllMessage" }));
				result.Add(new DataOperation(dataXPath, "AcceptCalculatedPrice", new[] { "BuildIn", "BuyPrice" }));
				result.Add(new DataOperation(dataXPath, "Edit", new[] { "Hidden" }) { ExecutionPriority = -100 });
			}


			return result;
		}

		public DataOperation GetOperation(string dataXPath, string operationName)
		{
			// Names that CRUDOperations treats as CRUD return null here; other names are looked up
			// in the operation list for the given path.
			if (CRUDOperations.IsCRUD(operationName))
				return null;

			return GetOperations(dataXPath).GetOperationByName(operationName);
		}
		#endregion other methods
	}
}
