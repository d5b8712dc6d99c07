/*
 * Validates sale documents position by position, attaching errors and warnings to the document's
 * field wrappers and returning the gathered result. It also sets the split-payment flag and picks
 * the payment delay and base date for the payment deadline. Validate gets light positions from
 * documentAllocator and casts each one to SaleBasePosition so messages can be attached. It first
 * runs sign, description and set checks, then adds a group-correction warning. A second pass over
 * non-corrected positions checks the VAT rate, PKWiU and fiscal rules. For positions with a
 * ProductId it also runs the product card checks, including the base-price comparison. Position
 * numbers in messages come from lpService.GetLp over the whole position list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Interfaces.Metadata;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using IProductRepository = PrilaDex.Handel.Interfaces.Metadata.Repositories.IProductRepository;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.Interfaces.Metadata.Helpers;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
	using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
	using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;

	/// <summary>
	/// Sale-specific layer over the trade document service; the payment overrides use the
	/// work-parameter and document-type repositories inherited from the base.
	/// </summary>
	public class SaleBaseDocumentBusinessService : TradeBaseDocumentBusinessService, ISaleBaseDocumentBusinessService
	{
		private readonly IProductRepository productRepository;
		private readonly IVatRatesRepository vatRatesRepository;
		private readonly ILpService lpService;
		private readonly IIncompleteReservationsServiceWithGui incompleteReservationsService;
		/// <summary>
		/// Protected so derived sale services can reuse message display and position allocation.
		/// </summary>
		protected readonly IShowMessage showMessage;
		protected readonly IDocumentAllocator documentAllocator;
		private readonly ICurrenciesRepository currenciesRepository;
		private readonly ICurrencyRateRepository currencyRateRepository;
		private readonly ISplitPaymentService splitPaymentService;

		public SaleBaseDocumentBusinessService(
			IProductRepository productRepository,
			IVatRatesRepository vatRatesRepository,
			ILpService lpService,
			IIncompleteReservationsServiceWithGui incompleteReservationsService,
			IShowMessage showMessage,
			IDocumentAllocator documentAllocator,
			ICurrenciesRepository currenciesRepository,
			ICurrencyRateRepository currencyRateRepository,
			ISplitPaymentService splitPaymentService,
			IWorkParametersRepository workParametersRepository,
			ITradeDictionaryElementsService tradeDictionaryElementsService,
			IDocumentTypeRepository documentTypeRepository)
			: base(workParametersRepository, tradeDictionaryElementsService, documentTypeRepository)
		{
			this.productRepository = productRepository;
			this.vatRatesRepository = vatRatesRepository;
			this.lpService = lpService;
			this.incompleteReservationsService = incompleteReservationsService;
			this.showMessage = showMessage;
			this.documentAllocator = documentAllocator;
			this.currenciesRepository = currenciesRepository;
			this.currencyRateRepository = currencyRateRepository;
			this.splitPaymentService = splitPaymentService;
		}

		public DataValidationResult Validate(SaleBaseDocument saleBaseDocument)
		{
			if (saleBaseDocument == null)
				throw new ArgumentNullException(nameof(saleBaseDocument));

			var priceKind = saleBaseDocument.PriceKind.Value;

			IEnumerable<SaleBasePositionLight> positions = this.documentAllocator.GetDocumentPositionsLight<SaleBasePositionLight>(saleBaseDocument);
			foreach (SaleBasePositionLight positionLight in positions)
			{
				// Messages are attached to the wrapper fields, so every light position must really
				// be a SaleBasePosition or the cast throws.
				var position = (SaleBasePosition)positionLight;

				// Ordinary documents, and new positions added to a correction, need strictly
				// positive price and value; set elements are exempt because the set itself carries
				// the amount.
				if (!saleBaseDocument.IsCorrection.Value || positionLight.IsNewCorrectPosition)
				{
					if (ShouldValidateValueGreaterThanZero(positionLight, saleBaseDocument) && !positionLight.IsElementOfSet)
					{
						// Only the net or gross side chosen by the price kind is checked; for
						// example, Net with Price 0 errors on Price while PriceGross is ignored.
						if (priceKind == (int)PriceKind.Net && positionLight.Price <= 0)
						{
							position.Price.AddError(this.PriceHasToBeGraterThanZero(positionLight, positions));
						}

						if (priceKind == (int)PriceKind.Gross && positionLight.PriceGross <= 0)
						{
							position.PriceGross.AddError(this.PriceHasToBeGraterThanZero(positionLight, positions));
						}

						if (priceKind == (int)PriceKind.Net && positionLight.Value <= 0)
						{
							position.Value.AddError(this.ValueHasToBeGraterThanZero(positionLight, positions));
						}

						if (priceKind == (int)PriceKind.Gross && positionLight.ValueGross <= 0)
						{
							position.ValueGross.AddError(this.ValueHasToBeGraterThanZero(positionLight, positions));
						}
					}
				}
				else if (saleBaseDocument.IsCorrection.Value && positionLight.Compensation == 0)
				{
					if (positionLight.Quantity < 0)
					{
						position.Quantity.AddError($"Ilość w pozycji nr {this.lpService.GetLp(positionLight, positions)} nie może być ujemna.");
					}

					if (ShouldValidateValueGreaterThanZero(positionLight, saleBaseDocument))
					{
						if (priceKind == (int)PriceKind.Net && positionLight.Value < 0)
						{
							position.Value.AddError(this.ValueCannotBeNegative(positionLight, positions));
						}

						if (priceKind == (int)PriceKind.Gross && positionLight.ValueGross < 0)
						{
							position.ValueGross.AddError(this.ValueCannotBeNegative(positionLight, positions));
						}
					}
				}

				// A position not taken from the product card (ProductId 0) must describe itself;
				// null and empty both fail.
				if (positionLight.ProductId == 0 && string.IsNullOrEmpty(positionLight.Description))
				{
					position.Description.AddError($"Brak opisu pozycji towarowej nr {this.lpService.GetLp(positionLight, positions)}.");
				}

				// A free-text set, outside advance invoices and not itself a corrected position,
				// must have child positions whose ParentId equals its NodeId.
				if (!saleBaseDocument.IsAdvanceInvoice() && positionLight.IsSet && !positionLight.IsCorrectedPosition && positionLight.ProductId == 0 && !positions
						.Where(pos => pos.IsElementOfSet && pos.ParentId == positionLight.NodeId).Any())
				{
					position.AddError($"Towar o opisie \"{positionLight.Description}\" jest kompletem niekartotekowym nie posiadającym elementów. Nie można użyć takiego towaru");
				}
			}


			// Compares the source documents of all positions with those named by corrected
			// positions; for example, with sources 5 and 7 and corrections naming only 5, document
			// 7's shortcut is listed.
			if (saleBaseDocument.IsGroupCorrection.Value)
			{
				var projectedPositions = positions.Select(pos => pos.OriginalDocumentId).Distinct();
				var correctedPositions = positions.Where(pos => pos.IsCorrectedPosition);
				var correctedDocumentsId = correctedPositions.Where(pos => pos.CorrectedDocumentId.HasValue).Select(pos => pos.CorrectedDocumentId).Distinct();
				var notCorrectedDocumentsId = projectedPositions.Where(id => !correctedDocumentsId.Contains(id));

				if (notCorrectedDocumentsId.Any())
				{
					var notCorrectedPositions = positions.Where(pos => notCorrectedDocumentsId.Contains(pos.OriginalDocumentId));
					var notCorrectedDocs = notCorrectedPositions.Select(pos => pos.CorrectedDocumentShortcut).Distinct();
					// Distinct keeps each shortcut once in the comma-separated list.
					var notCorrectedDocsString = string.Join(", ", notCorrectedDocs.ToArray());
					saleBaseDocument.DocumentPositions.AddWarning("Dokumenty, które nie zostały skorygowane, nie będą powiązane z wystawianą korektą zbiorczą. Dotyczy: " + notCorrectedDocsString);
				}
			}

			// The second pass skips corrected positions, so their VAT, PKWiU and product checks
			// are not repeated.
			foreach (var position in positions.Where(x => !x.IsCorrectedPosition))
			{
				var vatRate = this.vatRatesRepository.GetById(position.VatRateId);
				var docIssueDate = saleBaseDocument.OperationDate.Value;

				var posWrapper = (SaleBasePosition)position;
				// Without an operation date the VAT validity range cannot be compared and is
				// skipped.
				if (docIssueDate.HasValue)
				{
					// Compares date parts only; a bound with no value leaves that side of the
					// range open.
					if ((vatRate != null && vatRate.DateFrom.HasValue && docIssueDate.Value.Date < vatRate.DateFrom.Value.Date) ||
						(vatRate != null && vatRate.DateTo.HasValue && docIssueDate.Value.Date > vatRate.DateTo.Value.Date))
					{
						posWrapper.AddWarning(BaseDocumentMessages.VatRateRangeNotConsistentWithDateOfSale(this.lpService.GetLp(position, positions), vatRate.Name));
					}
				}

				if (position.OO && !vatRate.IsNP)
				{
					posWrapper.VatRateId.AddWarning(BaseDocumentMessages.WrongVatRateForOO(this.lpService.GetLp(position, positions)));
				}

				// The PKWiU warning needs a rate of type BrakWybranegoPkwiu and a blank or
				// whitespace-only code; bonus corrections and set elements are exempt.
				if (!saleBaseDocument.IsBonusCorrection.Value && !position.IsElementOfSet && string.IsNullOrWhiteSpace(position.CodePKWIU) && vatRate != null && vatRate.Type == PrilaDex.Handel.BusinessLayer.Enums.VatRateType.BrakWybranegoPkwiu)
				{
					posWrapper.CodePKWIU.AddWarning($"Nieokreślony 'PKWiU' dla pozycji nr {this.lpService.GetLp(position, positions)}");
				}

				var fiscalDocument = saleBaseDocument as SaleDocument;
				// A document already in the Fiscal state cannot hold positions outside the product
				// card, so this is an error rather than a warning.
				if (fiscalDocument != null && fiscalDocument.FiscalizationState.Value == (int)FiscalDocumentState.Fiscal && position.ProductId == 0)
				{
					posWrapper.AddError(BaseDocumentMessages.FiscalDocumentMustNotContainUnregisteredItems(this.lpService.GetLp(position, positions)));
				}

				// Walidacje kartoteki towarów dla pozycji ewidencji z kartoteki towarowej
				if (position.ProductId != 0)
				{
					this.ValidateCardIndexPosition(position, saleBaseDocument, positions);
				}
			}

			// The result is built from the messages attached to the document during both passes.
			return saleBaseDocument.GetDataValidationResult();
		}

		/// <summary>
		/// Loads the product once and runs the activity, reservation and base-price checks against
		/// it.
		/// </summary>
		private void ValidateCardIndexPosition(SaleBasePositionLight position, SaleBaseDocument saleBaseDocument, IEnumerable<SaleBasePositionLight> positions)
		{
			Product product = this.productRepository.GetProduct(position.ProductId);

			if (!product.IsActive)
			{
				((SaleBasePosition)position).ProductId.AddWarning("Towar '" + product.Name + "' w pozycji nr " + this.lpService.GetLp(position, positions) + " jest nieaktywny");
			}

			// For example, EvidenceQuantity 10 against 6 reserved plus 3 completed exceeds 9, so
			// the reservation service builds a warning.
			if (!saleBaseDocument.IsCorrection.Value
				&& position.ReservationType != (int)ReservationType.NoReservation
				&& product.Subtype == (short)ProductSubtype.Normal
				&& position.EvidenceQuantity > position.ReservationQuantity + position.CompletedQuantity)
			{
				var message = this.incompleteReservationsService.GetIncompleteReservationsMessage(positions, position, product.Name);
				((SaleBasePosition)position).Quantity.AddWarning(message);
			}
			
			this.ValidateWithBasePrice(position, saleBaseDocument, positions);
		}

		/// <summary>
		/// These builders give the shared messages the position's number from lpService.
		/// </summary>
		private string ValueCannotBeNegative(SaleBasePositionLight position, IEnumerable<SaleBasePositionLight> positions)
		{
			return $"Wartość w pozycji nr {this.lpService.GetLp(position, positions)} nie może być ujemna.";
		}

		private string ValueHasToBeGraterThanZero(SaleBasePositionLight position, IEnumerable<SaleBasePositionLight> positions)
		{
			return $"Wartość w pozycji nr {this.lpService.GetLp(position, positions)} musi być większa od zera.";
		}

		private string PriceHasToBeGraterThanZero(SaleBasePositionLight position, IEnumerable<SaleBasePositionLight> positions)
		{
			return $"Cena w pozycji nr {this.lpService.GetLp(position, positions)} musi być większa od zera.";
		}

		/// <summary>
		/// Converts the product's base price and the position price to comparable amounts and warns
		/// when the position sells below the base price.
		/// </summary>
		private void ValidateWithBasePrice(SaleBasePositionLight position, SaleBaseDocument doc, IEnumerable<SaleBasePositionLight> positions)
		{
			var basePrice = this.productRepository.GetProductBasePrice(position.ProductId);

			if (basePrice != null)
			{
				var currency = this.currenciesRepository.GetByShortcut(basePrice.Currency);

				// The rate stays 1 when the base price's currency shortcut is not found.
				decimal rate = 1;

				if (currency != null)
				{
					// Rate lookup falls back from the issue date, or the last working day when
					// there is no issue date, to the active rate, and then to 1.
					var currencyRate = this.currencyRateRepository.GetCurrencyRate(currency.Id, doc.IssueDate.Value ?? WorkAndHolidayDaysHelper.GetLastWorkingDay(DateTime.Today)) ??
										this.currencyRateRepository.GetActiveCurrencyRate(currency.Id);

					rate = (decimal)(currencyRate?.Value ?? 1);
				}

				// For example, base 100 at rate 4.2 gives 420; a price of 100 at document rate 4.0
				// gives 400, which is lower by 20 and warns.
				var basePriceValue = basePrice.Value * rate;
				var comparedPrice = position.Price * doc.ExchangeRate.Value.GetValueOrDefault(1);

				// Prices above the base, and all advance invoices, never warn.
				if (comparedPrice > basePriceValue || doc.IsAdvanceInvoice())
					return;

				// The 0.01 tolerance keeps rounding differences, and equal prices, from warning.
				if (Math.Abs(comparedPrice - basePriceValue) > 0.01M)
				{
					((SaleBasePosition)position).Price.AddWarning(BaseDocumentMessages.PriceItemIsLessThanBasePrice(this.lpService.GetLp(position, positions)));
				}
			}
		}

		/// <inheritdoc />
		public void SetSplitPayment(SaleBaseDocument doc)
		{
			// Corrections keep whatever split-payment flag they already have.
			if (doc.IsCorrection.Value)
			{
				return;
			}

			doc.SplitPayment.Value = splitPaymentService.ShouldBeSplitPayment(doc);
		}

		/// <summary>
		/// Only a SaleDocument consults the work parameter; any other sale document type always
		/// counts from the issue date.
		/// </summary>
		public bool IsPaymentDeadlineBasedOnIssueDate(SaleBaseDocument doc)
		{
			return !(doc is SaleDocument) || this._workParametersRepository.IsPaymentDeadlineBasedOnIssueDateForSale();
		}

		/// <summary>
		/// SaleDocument uses the base delay; other types use their document type's DeadlineDays, or
		/// 0 when the type code is unknown.
		/// </summary>
		protected override int GetPaymentDelay(TradeBaseDocument doc)
		{
			if (doc is SaleDocument)
				return base.GetPaymentDelay(doc);

			var type = this._documentTypeRepository.GetByDocumentCode(doc.DocumentTypeShortcut.Value);
			if (type == null)
				return 0;
			return type.DeadlineDays;
		}

		/// <summary>
		/// The cast requires a sale document; when the deadline is not based on the issue date, the
		/// normalized operation date is used instead.
		/// </summary>
		protected override DateTime? GetPaymentBaseDateForPaymentDeadline(TradeBaseDocument doc)
		{
			if (!IsPaymentDeadlineBasedOnIssueDate((SaleBaseDocument)doc))
			{
				return doc.NormalizedOperationDate;
			}

			return doc.IssueDate.Value;
		}
	}
}
