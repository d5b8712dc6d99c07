using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Common.Metadata.API.Repositories;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Common.Metadata.API.DTO;
using MessageSeverity = PrilaDex.Common.Metadata.API.DTO.MessageSeverity;
using WorkParameter = PrilaDex.Handel.BusinessLayer.Entities.WorkParameter;
using NumerationKind = PrilaDex.Handel.Interfaces.Repositories.WorkParameters.DocumentNumerationKind;
using FkWorkParameters = PrilaDex.FK.Api.Interfaces.Repositories;

namespace PrilaDex.Handel.Dal.Repositories
{
	public class WorkParametersRepository : IWorkParametersRepository, PrilaDex.Common.Metadata.API.Repositories.IParametersRepository, FkWorkParameters.IWorkParametersRepository
	{
		private readonly Lazy<ITradeDbContextFactory> tradeDbContextFactory;
		private readonly Lazy<IProfileRepository> profileRepository;
		private readonly WorkParametersGraph definitionsGraph;
		private int _functionalityKh3 = -1;

		#region events
		/// <summary>
		/// Event invoked after work parameter was modified.
		/// Parameter is the identifier of the modified work parameter.
		/// </summary>
		public event Action<int> WorkParametersChanged;

		/// <summary>
		/// The same changes for the accounting parts (006), by the parameter's name in WorkParametersIds
		/// ("ContractorDataVerificationSource" for 1246); a parameter of no name there goes by its number.
		/// </summary>
		event EventHandler<FkWorkParameters.WorkParametersChangedEventArgs> FkWorkParameters.IWorkParametersRepository.WorkParametersChanged
		{
			add { namedWorkParametersChanged += value; }
			remove { namedWorkParametersChanged -= value; }
		}

		private EventHandler<FkWorkParameters.WorkParametersChangedEventArgs> namedWorkParametersChanged;

		private static readonly Dictionary<int, string> parameterNames = typeof(PrilaDex.Handel.Interfaces.Consts.WorkParametersIds)
			.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static).Where(f => f.IsLiteral && f.FieldType == typeof(int))
			.GroupBy(f => (int)f.GetRawConstantValue()).ToDictionary(g => g.Key, g => g.First().Name);
		#endregion

		#region constructor
		public WorkParametersRepository(Lazy<ITradeDbContextFactory> tradeDbContextFactory, Lazy<IProfileRepository> profileRepository,
			IWorkParameterDefinitionsRepository definitionsRepository, IBasUpdateSubscription basUpdate, ILoginService loginService)
		{
			this.tradeDbContextFactory = tradeDbContextFactory;
			this.profileRepository = profileRepository;
			this.definitionsGraph = definitionsRepository.GetDefinitionsGraph();

			BasUpdate = new BasUpdateHelper(basUpdate);
			BasUpdate.Subscribe(this.OnWorkParamentersChanged, "ZZ");

			loginService.UserLoggedOff += LoginService_UserLoggedOff;
			loginService.UserLoggedOn += LoginService_UserLoggedOn;
			this.WorkParametersChanged += id => namedWorkParametersChanged?.Invoke(this, new FkWorkParameters.WorkParametersChangedEventArgs(
				parameterNames.TryGetValue(id, out var name) ? name : id.ToString(CultureInfo.InvariantCulture)));
		}

		private void LoginService_UserLoggedOff(object sender, EventArgs e)
		{
			BasUpdate.UnSubscribe();
			parameterCache.Clear();
			_functionalityKh3 = -1;
		}

		private void LoginService_UserLoggedOn(object sender, EventArgs e)
		{
			BasUpdate.Subscribe(this.OnWorkParamentersChanged, "ZZ");
		}
		#endregion

		public IBasUpdateHelper BasUpdate { get; private set; }

		private ConcurrentDictionary<int, WorkParameter> parameterCache = new ConcurrentDictionary<int, WorkParameter>();

		public void Dispose()
		{
			BasUpdate.Dispose();
			BasUpdate = null;
			parameterCache.Clear();
		}

		private void OnWorkParamentersChanged(BasUpdateInfoEx obj)
		{
			try
			{
				if (obj.HasData())
				{
					// Only notifications whose "typ" is 32 and whose "baza1" is 20 are handled;
					// any other change notification carrying data is ignored.
					if (obj.FieldToInt("typ") == 32 && obj.FieldToInt("baza1") == 20)
					{
						// A notification that matches but has no "id2" makes .Value throw, and the
						// empty catch below swallows it, so the cache stays unchanged and no event
						// is raised.
						var id = obj.FieldToInt("id2").Value;

						// Only entries that are already cached are updated in place, and callers
						// holding that same instance see the new values at once. A parameter that
						// is not cached is loaded fresh on its next read.
						if (parameterCache.TryGetValue(id, out WorkParameter wp))
						{
							wp.NumericValue = obj.FieldToDouble("cena").Value;
							wp.DateValue = obj.FieldToDate("termin").Value;
							wp.TextValue = obj.FieldToString("opis").Value;
						}

						// The event is raised even when the parameter was not in the cache, so
						// subscribers always learn of the change.
						this.WorkParametersChanged?.Invoke(id);
					}
				}
				else if (obj.RecordId != 0)
				{
					// stary BasUpdate
					using (var context = tradeDbContextFactory.Value.Create())
					{
						var parameter = context.WorkParameters
							.Where(w => w.IdZZ == obj.RecordId)
							.FirstOrDefault();

						if (parameter != null)
						{
							if (parameterCache.TryGetValue(parameter.Id, out WorkParameter wp))
							{
								wp.NumericValue = parameter.NumericValue;
								wp.DateValue = parameter.DateValue;
								wp.TextValue = parameter.TextValue;
							}

							this.WorkParametersChanged?.Invoke(parameter.Id);
						}
					}
				}
			}
			catch
			{
			}
		}

		public WorkParameter GetParameterById(int id)
		{
			// The cache is checked first, so after the first read a value changes only through a
			// change notification or when the cache is cleared on log-off or Dispose.
			if (parameterCache.TryGetValue(id, out WorkParameter cacheValue))
			{
				return cacheValue;
			}

			WorkParameter valuesParameter;
			// This lookup builds TradeDbContext directly instead of going through
			// tradeDbContextFactory as the other reads do.
			using (var context = new TradeDbContext())
			{
				valuesParameter = context.WorkParameters.AsNoTracking().FirstOrDefault(x => x.Id == id);
			}

			// The object returned and cached is the definition instance held in definitionsGraph,
			// not the database row. GetAllParameters and GetWorkParametersGraph overwrite those
			// same instances, so every holder sees their refills.
			foreach (var group in this.definitionsGraph.PrametersGroups)
			{
				var definition = group.Parameters.FirstOrDefault(x => x.Id == id);
				if (definition != null)
				{
					// When no database row exists, valuesParameter is null and the definition's
					// DefaultValue is applied instead.
					FillParametersWithValues(definition, valuesParameter);
					// TryAdd keeps the first instance if two threads race. Both threads still
					// return the same definition object, so the result does not depend on which
					// add wins.
					this.parameterCache.TryAdd(id, definition);
					return definition;
				}
			}

			// An id with no definition in any group gives null and is not cached. Accessors that
			// dereference the result without ?. throw NullReferenceException in that case.
			return null;
		}

		private void FillParametersWithValues(WorkParameter definition, WorkParameter parameter)
		{
			// A definition with no stored row falls back to its DefaultValue.
			if (parameter == null) // parameter was not found assign defaults
			{
				TryToAssignDefaultData(definition);

				return;
			}

			definition.DateValue = parameter.DateValue;
			definition.NumericValue = parameter.NumericValue;
			definition.TextValue = parameter.TextValue;
		}

		private void TryToAssignDefaultData(WorkParameter definition)
		{
			// TextValue always receives the raw default. DateValue and NumericValue change only if
			// the text parses, so otherwise they keep whatever they held before.
			definition.TextValue = definition.DefaultValue;

			// This parse uses the current culture, so for example "1,5" becomes 1.5 under a
			// culture that uses a decimal comma and 15 under the invariant culture.
			if (DateTime.TryParse(definition.DefaultValue, out var date))
			{
				definition.DateValue = date;
			}

			if (double.TryParse(definition.DefaultValue, out var text))
			{
				definition.NumericValue = text;
			}
		}

		/// <summary>
		/// The rows are read eagerly, but the projection below is lazy. FillParametersWithValues
		/// runs on each enumeration and overwrites the shared definition instances, which are also
		/// the cached ones.
		/// </summary>
		public IEnumerable<WorkParameter> GetAllParameters()
		{
			List<WorkParameter> parameters;
			using (var context = this.tradeDbContextFactory.Value.Create())
			{
				parameters = context.WorkParameters.AsNoTracking().ToList();
			}

			var definitions = new List<WorkParameter>();
			foreach (var group in this.definitionsGraph.PrametersGroups)
			{
				definitions.AddRange(group.Parameters);
			}

			return definitions.Select(x =>
			{
				// The list is searched linearly for each definition, so the cost is O(definitions
				// × rows).
				var parameter = parameters.FirstOrDefault(y => y.Id == x.Id);
				this.FillParametersWithValues(x, parameter);
				return x;
			});
		}

		/// <summary>
		/// This refills every shared definition from the database and returns the graph object
		/// itself, not a copy, which also updates any instances already cached.
		/// </summary>
		public WorkParametersGraph GetWorkParametersGraph()
		{
			List<WorkParameter> valuesParameters;
			using (var context = this.tradeDbContextFactory.Value.Create())
			{
				valuesParameters = context.WorkParameters.AsNoTracking().ToList();
			}

			foreach (var definitonGroup in this.definitionsGraph.PrametersGroups)
			{
				foreach (var groupParameter in definitonGroup.Parameters)
				{
					var parameter = valuesParameters.FirstOrDefault(x => x.Id == groupParameter.Id);
					this.FillParametersWithValues(groupParameter, parameter);
				}
			}

			return this.definitionsGraph;
		}

		/// <summary>
		/// Method returns the value of chosen boolean work parameter.
		/// </summary>
		/// <param name="parameterID">The parameter ID.</param>
		/// <returns>
		///  If the value of parameter is set to <b>1</b> or <b>0</b>, method returns <b>true</b>.
		///  Otherwise the <b>false</b> value is returned.
		/// </returns>
		private bool getBooleanParameter(int parameterID)
		{
			// The documented 1/0 contract means this returns true when the value is 0 or 1 and
			// false for anything else, such as 2. If no definition exists, GetParameterById
			// returns null and this throws.
			WorkParameter parameter = this.GetParameterById(parameterID);

			if (parameter.NumericValue.Equals(1))
				return true;

			return parameter.NumericValue.Equals(0);
		}

		/// <summary>
		/// Gets a value indicating whether Issue date prices work parameter is set to <b>true</b> or <b>false</b>.
		/// </summary>
		public bool IssueDatePrices()
		{
			return this.getBooleanParameter(1233);
		}

		/// <summary>
		/// Gets a value indicating whether Contractor prices work parameter is set to <b>true</b> or <b>false</b>.
		/// </summary>
		public bool ContractorPrices()
		{
			return this.getBooleanParameter(1207);
		}

		/// <summary>
		/// Gets a value indicating whether subsection work parameter on "VAT" work parameters group has been set to calculate value of positions in document after entering total of vat.
		/// </summary>
		public bool DefaultCalculateVatMethod()
		{
			return this.GetParameterById(1050).NumericValue == 2;
		}

		/// <summary>
		/// Gets a value of work parameter with decimal format, on "Payment forms" work parameters group, used for default cash limit.
		/// </summary>
		public decimal CashLimitValue()
		{
			var parameter = this.GetParameterById(1245);
			decimal limit;
			// The text is parsed with the invariant culture, so "1500.50" parses and "1500,50"
			// fails. A failed parse leaves limit at 0.
			decimal.TryParse(parameter.TextValue, NumberStyles.Number, CultureInfo.InvariantCulture, out limit);
			return limit;
		}

		/// <summary>
		/// Gets a type of available preferred data verification source on "Contractors" work parameters group.
		/// <para>If current value is wrong then the default value is returned.</para>
		/// </summary>
		/// <returns>
		/// An object value that represents a source of data verification.
		/// </returns>
		/// <exception cref="System.Exception">
		/// Throws if getting the work parameter did not succeed.
		/// </exception>
		public ContractorDataVerificationSource GetContractorDataVerificationSource()
		{
			WorkParameter dbParameter = this.GetParameterById(1246);
			if (dbParameter == null)
			{
				throw new Exception(string.Format("Getting {0} work parameter failed.", typeof(ContractorDataVerificationSource)));
			}

			ContractorDataVerificationSource defaultValue = ContractorDataVerificationSource.VAT_Status;
			// The cast truncates, so a stored 0.9 also counts as 0 and gives the default.
			if ((int)dbParameter.NumericValue == 0)
			{
				return defaultValue;
			}

			var result = (ContractorDataVerificationSource)(int)dbParameter.NumericValue;
			// Values that are not named members of the enum fall back to the default. The call
			// goes through the enum type name to Enum.IsDefined.
			if (!ContractorDataVerificationSource.IsDefined(typeof(ContractorDataVerificationSource), result))
			{
				return defaultValue;
			}

			return result;
		}

		/// <summary>
		/// Gets a value indicating whether getting default address for document is possible.
		/// </summary>
		public bool CanGetDefaultAddress()
		{
			return this.GetParameterById(2363).NumericValue != 2;
		}

		/// <summary>
		/// Gets a value indicating whether enable printing contractor BDO registration number on KPiR "24" documents.
		/// </summary>
		public bool CanPrintBDORegistrationNumber()
		{
			return this.GetParameterById(2450).NumericValue != 2;
		}

		/// <summary>
		/// Gets a value indicating current maximum length of the contractor shortcut.
		/// </summary>
		public int MaxContractorShortcutLength()
		{
			// The cast truncates toward zero, so 12.7 becomes 12. No range check is applied.
			return (int)this.GetParameterById(1116).NumericValue;
		}

		/// <summary>
		/// Gets a value that specifies how barcodes should be verified.
		/// </summary>
		public bool BarcodeUniqueness()
		{
			return this.GetParameterById(1205).NumericValue == 2;
		}

		/// <summary>
		/// Gets a value indicating current maximum length of the product shortcut.
		/// </summary>
		public int MaxProductShortcutLength()
		{
			return (int)this.GetParameterById(1117).NumericValue;
		}

		/// <summary>
		/// Gets a value indicating whether program calculates value of purchase documents using Price type 105 or prime cost.
		/// </summary>
		public bool IsOverhead()
		{
			return this.GetParameterById(1169).NumericValue == 2;
		}

		/// <summary>
		/// Gets a value indicating whether after changing the position price, a sales price or purchase prime cost has to be recalculated.
		/// </summary>
		public bool ShouldCalculateMarginOrOverheadBasedOnSalePrice()
		{
			return this.GetParameterById(1170).NumericValue != 2;
		}

		/// <summary>
		/// Gets a value indicating whether the value of quantity complaint sort default for 1.
		/// </summary>
		public bool DefaultTiterOfQuantity()
		{
			return this.GetParameterById(1235).NumericValue == 2;
		}

		/// <summary>
		/// Gets a value indicating whether the foreign currency rate should be suggested.
		/// </summary>
		public bool SuggestingForeignCurrencyRate()
		{
			return this.GetParameterById(1240).NumericValue == 2;
		}

		/// <summary>
		/// Gets a value indicating whether is require an additional step to set data registration to the document.
		/// </summary>
		public bool SetDataRegistration()
		{
			return this.GetParameterById(1184).NumericValue != 2;
		}

		/// <summary>
		/// Gets a value indicating whether is assigned to seller to make WZs etc.
		/// </summary>
		public bool WarehouseAcces()
		{
			return this.GetParameterById(2349).NumericValue == 2;
		}

		/// <summary>
		/// Gets a value indicating whether it is allowed for the program to verify automatically whether entered product data is correct
		/// </summary>
		public bool AutomaticProductDataValidation()
		{
			return this.GetParameterById(1103).NumericValue != 2;
		}

		/// <summary>
		/// Gets a two-element tuple containing integers which express the type and the number of default price in the order.
		/// </summary>
		public Tuple<int, int> DocumentPriceType()
		{
			// The stored code packs type and number together. For example, 5 gives type 2 and
			// number 1. The value 255 is special and maps to type 0 and number -1.
			int idNormalPrice = (int)this.GetParameterById(1100).NumericValue;

			return new Tuple<int, int>(
				idNormalPrice == 255 ? 0 : idNormalPrice / 2, // <- price type
				idNormalPrice == 255 ? -1 : idNormalPrice % 2); // <- price number
		}

		/// <summary>
		/// Gets a two-element tuple containing integers which express the type and the number of default price in buy documents.
		/// </summary>
		public Tuple<int, int> ReceiptPriceType()
		{
			int idNormalPrice = (int)this.GetParameterById(1165).NumericValue;

			return new Tuple<int, int>(
				idNormalPrice == 255 ? 0 : idNormalPrice / 2, // <- zakup price type
				idNormalPrice == 255 ? -1 : idNormalPrice % 2); // <- zakup price number
		}

		/// <summary>
		/// Gets values of default document descriptions work parameter (shortcut).
		/// </summary>
		/// <returns>
		/// On success the method returns a value of &quot;default document descriptions&quot; work parameter; otherwise <see cref="NumerationKind.Abbreviated">integer value of abbreviated descriptions</see> is returned.
		/// </returns>
		public DocumentNumerationKind DocumentNumerationKind()
		{
			// A missing definition gives null, which falls back to Abbreviated. Any integer is
			// cast to the enum without checking that it is a defined member.
			var result = (int?)this.GetParameterById(1070)?.NumericValue;
			return (DocumentNumerationKind?)result ?? NumerationKind.Abbreviated;
		}

		/// <summary>
		/// Gets a value indicating whether printed document should automatically add to buffer.
		/// </summary>
		public bool AutoSaveDocumentToBuffer()
		{
			var result = (int?)this.GetParameterById(2454)?.NumericValue;
			// A missing definition counts as 1, which means true.
			return result.GetValueOrDefault(1) == 1;
		}

		/// <summary>
		/// Gets a value indicating whether GUK should be used in card index instead of REGON number.
		/// </summary>
		public bool UseGUKInCardIndex()
		{
			var result = (int?)this.GetParameterById(2455)?.NumericValue;
			return result.GetValueOrDefault(1) == 1;
		}

		/// <summary>
		/// Gets a value that specifies if it is possible to issue Receipt and Invoice which does not have NIP number.
		/// </summary>
		/// <returns>
		/// On success function returns a <see cref="IssueInvoiceToReceiptValues"/> value; otherwise <see cref="IssueInvoiceToReceiptValues.No"/> is returned.
		/// </returns>
		public IssueInvoiceToReceiptValues IssueReceiptAndInvoiceWithoutNip()
		{
			var result = (int?)this.GetParameterById(1241)?.NumericValue;
			// As with the numeration kind, this casts without checking membership, and only a
			// missing definition gives No.
			return (IssueInvoiceToReceiptValues?)result ?? IssueInvoiceToReceiptValues.No;
		}

		/// <summary>
		/// Gets a value that specifies if it is possible to issue Invoice to Receipt.
		/// </summary>
		/// <returns>
		/// On success function returns a <see cref="IssueInvoiceToReceiptValues"/> value; otherwise <see cref="IssueInvoiceToReceiptValues.No"/> is returned.
		/// </returns>
		public IssueInvoiceToReceiptValues IssueInvoiceToReceipt()
		{
			var result = (int?)this.GetParameterById(1289)?.NumericValue;
			return (IssueInvoiceToReceiptValues?)result ?? IssueInvoiceToReceiptValues.No;
		}

		/// <summary>
		/// Gets a value that specifies if payment deadline's start date is issue date on sales document.
		/// </summary>
		/// <returns>
		/// The method returns <b>true</b> if the work parameter value is set to &quot;Issue date&quot;; otherwise <b>false</b> is returned.
		/// </returns>
		public bool IsPaymentDeadlineBasedOnIssueDateForSale()
		{
			var result = (int?)this.GetParameterById(1130)?.NumericValue;
			return result.GetValueOrDefault(1) == 1;
		}

		/// <summary>
		/// Gets a value that specifies if payment deadline's start date is receive date on income document.
		/// </summary>
		/// <returns>
		/// The method returns <b>true</b> if the work parameter value is set to &quot;Receive date&quot;; otherwise <b>false</b> is returned.
		/// </returns>
		public bool IsPaymentDeadlineBasedOnReceivedDateForPurchase()
		{
			var result = (int?)this.GetParameterById(1173)?.NumericValue;
			return result.GetValueOrDefault(1) == 1;
		}

		/// <summary>
		/// Gets a maximum value of the sales document for the simplified invoice.
		/// </summary>
		public decimal MaxValueOfSimplifiedInvoice()
		{
			decimal value;
			// This parses with the current culture, unlike CashLimitValue, which uses the
			// invariant culture. Text that does not parse, including null, gives zero.
			if (decimal.TryParse(this.GetParameterById(1288).TextValue, out value))
			{
				return value;
			}

			return decimal.Zero;
		}

		/// <summary>
		/// Indicates whether message box should be shown to user when contractor credit limit is exceeded on sale document.
		/// </summary>
		public bool ShouldShowMessageBoxWhenContractorLimitIsExceeded()
		{
			// Here a missing definition gives false instead of throwing.
			WorkParameter workParameter = this.GetParameterById(WorkParameterID.ContractorLimitOverstepping);
			if (workParameter == null)
			{
				return false;
			}

			return workParameter.NumericValue == 1;
		}

		/// <summary>
		/// Gets a value indicating whether the discount should be set according to individual discount of the contractor. The default value is <b>true</b>.
		/// </summary>
		public bool IsDiscountCalculatedForContractor()
		{
			// This reads the same parameter 1207 as ContractorPrices, but compares it differently.
			// Here 0 gives false, while getBooleanParameter returns true for 0.
			return (this.GetParameterById(1207)?.NumericValue ?? 1) == 1;
		}

		/// <summary>
		/// Gets a value indicating whether the value of discount is calculated from the contractor's shortcut or, if it is calculated from price then the appropriate value is set in a given position. The default value is <b>true</b>.
		/// </summary>
		public bool IsDiscountCalculatedFromPrice()
		{
			return (this.GetParameterById(1189)?.NumericValue ?? 1) == 1;
		}

		/// <summary>
		/// Gets a value that indicates whether to update the net value or gross value of the sale document position when its price or quantity has been changed. The default value is <b>Net value</b>.
		/// </summary>
		public PositionCalculation CalculationAfterProductValueChanged()
		{
			var id = this.GetParameterById(WorkParameterID.CalculationAfterProductValueChanged)?.NumericValue ?? 1;
			// The value is cast to the enum without a membership check.
			return (PositionCalculation)(int)id;
		}

		/// <summary>
		/// Gets a value indicating whether the other positions of the document in the program's buffer will be updated after changing the product which is already in the manipulated sale document. The default value is <b>false</b>.
		/// </summary>
		public bool ShouldUpdatePositionsOfDocumentInBuffer()
		{
			return (this.GetParameterById(1101)?.NumericValue ?? 2) == 1;
		}

		/// <summary>
		/// Gets a value that specifies if the periodic prices scheduled for the operation date should be applied to prices on ordering and offers in foreign currency. The default value is <b>true</b>.
		/// </summary>
		public bool ApplyPeriodicPriceToForeignOrdersAndOffers()
		{
			return (this.GetParameterById(1234)?.NumericValue ?? 1) == 1;
		}

		/// <summary>
		/// Gets a value that specifies what kind of date the version of periodic price whould be searched for. <see cref="TypeOfDateOfPeriodicPrice.IssueDate">Issue date</see> value is default for parameter.
		/// </summary>
		public TypeOfDateOfPeriodicPrice DateOfPeriodicPrice()
		{
			// Uses parameter 1233, the same one IssueDatePrices reads. Any value other than 1
			// selects LoadingDate.
			if ((this.GetParameterById(1233)?.NumericValue ?? 1) != 1)
				return TypeOfDateOfPeriodicPrice.LoadingDate;

			return TypeOfDateOfPeriodicPrice.IssueDate;
		}

		public bool ShouldSumQuantityAfterBarCodeAdd()
		{
			return (this.GetParameterById(2332)?.NumericValue ?? 2) == 1;
		}

		/// <summary>
		/// Gets a value indicating whether the user should be informed about default delivery address.
		/// </summary>
		/// <returns></returns>
		public bool ShouldInformAboutDefaultDeliveryAddress()
		{
			return (this.GetParameterById(2363)?.NumericValue ?? 1) == 1;
		}

		/// <summary>
		/// Gets a value indicating whether the user should be informed about SyncDataPool update message.
		/// </summary>
		/// <returns></returns>
		public bool AcceptRemoteBasUpdateRefresh()
		{
			return (this.GetParameterById(2456)?.NumericValue ?? 2) == 1;
		}

		/// <summary>
		/// Gets a value indicating whether non registered article sale profit should be calculated as net value.
		/// </summary>
		public bool NonRegisteredArticlesSaleProfitAsNetValue()
		{
			return (this.GetParameterById(1105)?.NumericValue ?? 2) == 1;
		}

		/// <summary>
		/// Gets a value indicating whether vat rate is editable.
		/// </summary>
		/// <returns></returns>
		public bool CanVatRateChange()
		{
			return (this.GetParameterById(1183)?.NumericValue ?? 2) == 1;
		}

		/// <summary>
		///	Gets a value indicating whether fiscalized document could be edited.
		/// </summary>
		/// <returns></returns>
		public bool ShouldProtectFiscalizedDocuments()
		{
			return (this.GetParameterById(1112)?.NumericValue ?? 2) == 1;
		}

		/// <summary>
		/// Gets a value indicating whether sale document editor window should be displayed as metadata view.
		/// </summary>
		/// <returns></returns>
		public bool IsSaleDocumentInMetadataView()
		{
			return (this.GetParameterById(1281)?.NumericValue ?? 1) == 1;
		}

		/// <summary>
		/// Gets a value indicating whether foreign order document editor window should be displayed as metadata view.
		/// </summary>
		/// <returns></returns>
		public bool IsForeignOrderDocumentInMetadataView()
		{
			return (this.GetParameterById(1282)?.NumericValue ?? 1) == 1;
		}

		/// <summary>
		/// Gets a value indicating whether inventory document editor window should be displayed as metadata view.
		/// </summary>
		public bool IsInventoryDocumentInMetadataView()
		{
			return (this.GetParameterById(1283)?.NumericValue ?? 1) == 1;
		}

		/// <summary>
		/// Gets a value indicating whether purchase document editor window should be displayed as metadata view.
		/// </summary>
		/// <returns></returns>
		public bool IsPurchaseDocumentInMetadataView()
		{
			return (this.GetParameterById(1284)?.NumericValue ?? 1) == 1;
		}

		/// <summary>
		/// Gets a value indicating whether information about advance invoice should be displayed.
		/// </summary>
		public bool ShouldWarnBeforeAdvanceInvoiceFiscalization()
		{
			return (this.GetParameterById(1248)?.NumericValue ?? 1) == 1;
		}

		/// <summary>
		/// Gets a value indicating what process of advance invoice payment should be.
		/// </summary>
		/// <returns></returns>
		public AdvanceInvoiceProcess GetAdvanceInvoiceProcess()
		{
			// Only 1, 2 and 4 are accepted. Any other stored value, including 0 or 3, falls back
			// to _50_50.
			var result = (int)(this.GetParameterById(2460)?.NumericValue ?? 2);
			if (result == 1
				|| result == 2
				|| result == 4)
				return (AdvanceInvoiceProcess)result;

			return AdvanceInvoiceProcess._50_50;
		}

		/// <summary>
		/// Gets a value indicating which advance invoice description type should be used by program.
		/// </summary>
		public AdvanceInvoiceDescriptionType GetAdvanceInvoiceDescriptionType()
		{
			var result = (int)(this.GetParameterById(2461)?.NumericValue ?? 1);
			if (result == 1
				|| result == 2
				|| result == 4)
				return (AdvanceInvoiceDescriptionType)result;

			return AdvanceInvoiceDescriptionType.Default;
		}

		/// <summary>
		/// Gets default description for advance invoice.
		/// </summary>
		/// <returns></returns>
		public string GetAdvanceInvoiceDefaultDescription()
		{
			// The default text is used only when the definition is missing. A null TextValue on an
			// existing definition also falls back, but an empty string does not.
			return this.GetParameterById(2462)?.TextValue ?? "Zaliczka";
		}

		/// <summary>
		/// Gets a value indicating whose payments and payment amount should be displayed on advance invoice.
		/// </summary>
		public AdvanceInvoicePaymentAmount GetAdvanceInvoicePaymentAmount()
		{
			// The accepted values are the single flags 1, 2, 4 and 8. A combination such as 3
			// falls back to Lorvomex.
			var result = (int)(this.GetParameterById(2463)?.NumericValue ?? 4);
			if (result == 1
				|| result == 2
				|| result == 4
				|| result == 8)
				return (AdvanceInvoicePaymentAmount)result;

			return AdvanceInvoicePaymentAmount.Lorvomex;
		}

		/// <summary>
		/// Gets a value indicating what kind of breakdown should be used in advance invoice.
		/// </summary>
		public AdvanceInvoicePaymentBreakdown GetAdvanceInvoicePaymentBreakdown()
		{
			var result = (int)(this.GetParameterById(2464)?.NumericValue ?? 1);
			if (result == 1
				|| result == 2
				|| result == 4)
				return (AdvanceInvoicePaymentBreakdown)result;

			return AdvanceInvoicePaymentBreakdown.VATAndNetValue;
		}

		/// <summary>
		/// Gets a value indicating what reaction should be adapted when user rederives already selected product.
		/// </summary>
		public ArticleReselected GetArticleReselected()
		{
			var result = (int)(this.GetParameterById(1228)?.NumericValue ?? 1);
			if (result == 1
				|| result == 2
				|| result == 4)
				return (ArticleReselected)result;

			return ArticleReselected.FillOut;
		}

		/// <summary>
		/// Gets a value indicating whether a warning should be displayed when sale document positions that can be calculated as marginal but service type is wrong.
		/// </summary>
		/// <returns>
		/// <see langword="false"/> if the workParameter is not found in a Database; otherwise the value from a Database.
		/// </returns>
		public bool ShouldBlockDocumentIssueWithMarginServicePositions()
		{
			WorkParameter workParameter = this.GetParameterById(WorkParameterID.BlockDocumentIssueWithMarginServicePositions);
			if (workParameter == null)
			{
				return false;
			}

			return workParameter.NumericValue == 1;
		}

		/// <summary>
		/// Gets a value indicating what severity of displayed dialog should be set when a document issue date is earlier than today.
		/// </summary>
		/// <returns></returns>
		public MessageSeverity GetMessageSeverityForEarlierDocumentIssueDate(bool isIsueed)
		{
			// When isIsueed is true the result is always Warning. If the definition is missing,
			// this throws before isIsueed is checked.
			return (this.GetParameterById(1200).NumericValue == 1 || isIsueed
				? MessageSeverity.Warning
				: MessageSeverity.Question);
		}

		/// <summary>
		/// Gets a value that indicating if program can turn into the register the document which contains position quantity to zero
		/// </summary>
		/// <returns>
		///   <c>true</c> if it is possible, <c>false</c> otherwise.
		/// </returns>
		public bool ZeroWarehouseQuantitiveValueAdmission()
		{
			return this.GetParameterById(1236).NumericValue == 1;
		}

		/// <summary>
		/// Gets a value indicating whether product net price sale (or gross) should round six digit precision
		/// </summary>
		/// <returns>
		///   <c>true</c> if valid, <c>false</c> otherwise
		/// </returns>
		public bool IsPriceRoundingSixDigitsPrecision()
		{
			return this.GetParameterById(1168).NumericValue == 1;
		}

		/// <summary>
		/// Gets a value indicating whether this position in the document can change the unit of measurement
		/// </summary>
		/// <param name="service">if set to <c>true</c> for service positions; otherwise goods</param>
		/// <returns>
		///   <c>true</c> if it is possible, <c>false</c> otherwise.
		/// </returns>
		public bool CanChangeUnitOfMeasurementOnPosition(bool service)
		{
			// Goods read parameter 1167 and services read 1206. A missing definition throws in
			// either case.
			return !service
				? this.GetParameterById(1167).NumericValue == 1
				: this.GetParameterById(1206).NumericValue == 1;
		}

		/// <summary>
		/// Gets a value indicating whether the requirements for purchase documents are the same as for sales documents
		/// </summary>
		/// <returns>
		///   <c>true</c> if the conditions are the same <c>false</c> otherwise.
		/// </returns>
		public bool TheSamePurchaseAsSaleRequirements()
		{
			return this.GetParameterById(1211).NumericValue == 1;
		}

		/// <summary>
		/// Gets a value form work parameter regarding register method calculating contractor quantity sold and purchase
		/// </summary>
		public WorkParameter RegisterMethodCalculating()
		{
			return this.GetParameterById(1188);
		}

		public bool CanEditIssuedDocument()
		{
			return GetParameterById(1010).NumericValue == 1;
		}

		/// <summary>
		/// Determines whether the number of the current obligation should be represented as a number of forein order
		/// </summary>
		/// <returns><c>true</c> if the number of the current obligation should be represented as a number of forein order; <c>false</c> otherwise</returns>
		public bool IsObligationNumberEqualToForeignNumber()
		{
			// This is the only accessor here where 2 means true and a missing definition, treated
			// as 1, means false.
			return (this.GetParameterById(1182)?.NumericValue ?? 1) == 2;
		}

		/// <summary>
		/// Determines whether show price parameter of the document or value parameter value <code>0</code> is acceptable for a specified document type
		/// </summary>
		/// <param name="type">The type of document <see cref="SaleDocType"/></param>
		/// <returns>
		/// <c>true</c> if the parameter is disabled otherwise <c>false</c>
		/// </returns>
		public bool IsAvailablePriceOrValueLessThanOrEqualToZero(string type)
		{
			if (string.IsNullOrEmpty(type))
			{
				return false;
			}

			// The profile string is a ';'-separated list of document types, for example "FS;PA".
			// Entries are matched case-insensitively without trimming, so an entry " PA" does not
			// match "PA".
			var types = profileRepository.Value.GetProfileString("FIRMA.HM", "Ustawienia", "TypDkWartZero");

			if (string.IsNullOrWhiteSpace(types))
				return false;

			return types.Split(';').Any(x => string.Equals(x, type, StringComparison.OrdinalIgnoreCase));
		}

		public bool HideFunctionalityKh3()
		{
			return false;
		}

		/// <summary>
		/// Gets a value indicating whether user has turned on creating invoices using new suggestion method.
		/// </summary>
		/// <returns><b>true</b> if current work parameter value is equal to &quot;Current mode&quot; otherwise <b>false</b>.</returns>
		public bool UseNewInvoiceCreationMethod()
		{
			// This reads parameter 2463, the same one GetAdvanceInvoicePaymentAmount reads, but
			// here only the value 1 gives true.
			return (this.GetParameterById(2463)?.NumericValue ?? 1) == 1;
		}

		public InvoiceToForeignOrderQuantity GetInvoiceToForeignOrderQuantitySuggestionMethod()
		{
			// A missing definition defaults to 4. The cast is not validated against the enum.
			return (InvoiceToForeignOrderQuantity)(int)(this.GetParameterById(WorkParameterID.InvoiceToForeignOrderQuantitySuggestionMethod)?.NumericValue ?? 4);
		}

		public bool CopyDescriptionFromSourceDocument()
		{
			return (this.GetParameterById(1204)?.NumericValue ?? 1) == 1;
		}

		/// <summary>
		/// Gets a value which determines how KSeF Xml documents of Receipt should be updated in program database.
		/// </summary>
		/// <returns>
		/// A value from <see cref="XmlKsefUpdateMode"/> enum.
		/// </returns>
		public XmlKsefUpdateMode GetXmlKsefUpdateMode()
		{
			return (XmlKsefUpdateMode)(int)(this.GetParameterById(WorkParameterID.XmlKsefUpdateMode)?.NumericValue ?? 2);
		}

		public bool ShouldCreateForeignOrdersFromCompletedOffers()
		{
			// For this parameter, 2 means true and a missing definition, treated as 1, gives
			// false.
			return (this.GetParameterById(2482)?.NumericValue ?? 1) == 2;
		}
	}
}
