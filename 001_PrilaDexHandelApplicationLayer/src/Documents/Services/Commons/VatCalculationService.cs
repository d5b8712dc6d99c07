namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons {

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using PrilaDex.Common.Metadata.API.Services;
	using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
	using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
    using PrilaDex.Handel.Interfaces.DTO.VAT;
    using PrilaDex.Handel.Interfaces.HmfInterop;
    using PrilaDex.Handel.Interfaces.Metadata.DTO;
    using PrilaDex.Handel.Interfaces.Metadata.Helpers;
    using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
    using PrilaDex.Handel.Interfaces.Services.Documents;
    using PrilaDex.Tools;
    using PerformanceMeterScope = Symfonia.Common.Defs.PerformanceMeterScope;

    /// <summary>
    /// Service that calculates VAT value and NET value of BODY.
    /// </summary>
    public partial class VatCalculationService : IVatCalculationService
    {

		private readonly IVatRatesRepository vatRatesRepository;
		private readonly IWorkParametersRepository parametersRepository;
		private readonly ICalculateVat calculateVat;
		private readonly ITradeDictionaryElementsService tradeDictionaryElementsService;
        private readonly IDocumentTypeRepository documentTypeRepository;

		/// <summary>
		/// Creates a new instance of the <see cref="VatCalculationService"/> class.
		/// </summary>
		/// <param name="calculateVat">Service responsible for calculating VAT and NET values</param>
		/// <param name="tradeDictionaryElementsService">Service for manipulating dictionary values</param>
		public VatCalculationService(IVatRatesRepository vatRatesRepository, IWorkParametersRepository parametersRepository, ICalculateVat calculateVat, ITradeDictionaryElementsService tradeDictionaryElementsService, IDocumentTypeRepository documentTypeRepository) {
            this.vatRatesRepository = vatRatesRepository;
            this.parametersRepository = parametersRepository;
            this.calculateVat = calculateVat;
			this.tradeDictionaryElementsService = tradeDictionaryElementsService;
            this.documentTypeRepository = documentTypeRepository;
        }

		/// <summary>
		/// Updates document footer values (Value, ValuePLN, ValueVat, ValueVatPLN, ValueGross, ValueGrossPLN and ToPayment) 
		/// using sum of document rate values.
		/// </summary>
		/// <param name="doc">Document to update</param>
		public void UpdateFooterValues(TradeBaseDocument doc) {
			IList<VatRateLight> vatRates = doc.VatRates.GetItems<VatRateLight>(VatRateLight.Props);

			doc.Value.Value = vatRates.Sum(v => v.Value);
			doc.ValuePLN.Value = vatRates.Sum(v => v.ValuePLN);

			doc.ValueVat.Value = vatRates.Sum(v => v.ValueVat);
			doc.ValueVatPLN.Value = vatRates.Sum(v => v.ValueVatPLN);

			doc.ValueGross.Value = vatRates.Sum(v => v.ValueGross);
			doc.ValueGrossPLN.Value = vatRates.Sum(v => v.ValueGrossPLN);


			CalculateToPay(doc);
		}

		/// <summary>
		/// Calculates ToPayment value and PaymentsSum of the document 
		/// </summary>
		/// <param name="doc">Document processed</param>
		private void CalculateToPay(TradeBaseDocument doc) {
			decimal sumRefundableDeposits = 0m;
			SaleDocument sdoc = doc as SaleDocument;
			// Refundable deposits are added only for issued sale documents that are not advance
			// invoices.
			if (sdoc != null && !sdoc.IsAdvanceInvoice() && doc.IsIssued.Value) {
				sumRefundableDeposits = sdoc.RefundableDeposits.GetItems<RefundableDepositLight>(RefundableDepositLight.Props).Sum(x=>x.Value);
			}
			// ToPay is gross minus payments plus deposits. For example, gross 123 with payments of
			// 100 and deposits of 10 gives 33.
			doc.ToPay.Value = doc.ValueGross.Value - doc.PaymentsSum.Value + sumRefundableDeposits;
		}

		/// <summary>
		/// Recalculates Net, Vat and Gross values of a document body or it's one nodeId position
		/// and sums  values.
		/// </summary>
		/// <param name="doc">Document, which body calculations are being recalculated.</param>
		///	<param name="nodeId">Position indentification number</param>
		/// <returns>
		/// Returns <paramref name="doc"/>, which body calculations are recalculated.
		/// </returns>
		public TradeBaseDocument CalculateNetVatGrossValues(TradeBaseDocument doc, int nodeId = 0, int positionVatRateId = 0, bool isVatRateManuallyModified = false) {
            // If nodeId is 0, all the body positions need to be recalculated; if the document is a correction, also all the 
            // positions need to be taken into account because the calculation basis is the last version of the document for each correction
            // (not just the corrected document), as long as we are recalculating and not just summing which is the case for summative VAT
            // calculation method documents
            if (nodeId == 0 || doc.IsCorrection.Value) {
                return this.CalculateNetVatGrossValuesAllPositions(doc);
            }

            // For summative VAT only the changed position, or its whole set, is recalculated; the
            // sums are then rebuilt over all positions, not only the changed VAT rate.
            if (doc.IsSummativeVATCalculationMethod) {
                // Under the checks above nodeId is nonzero here, so the else branch is taken only
                // for negative nodeIds.
                if (nodeId > 0)
                    return this.CalculateNetVatGrossValuesOnePosition(doc, nodeId);
                else
                    return this.RecalculateVatRatesSum(doc, null);
            }

			if (nodeId > 0) {
				// Positions with manually modified VAT rates are recalculated first, so their
				// values are current before the position's own VAT rate group is recalculated and
				// summed.
				if (isVatRateManuallyModified) {
					doc = this.CalculateNetVatGrossValuesManuallyModifiedVatRates(doc);
				}
				
				// For the non-summative method all positions sharing the position's VAT rate are
				// recalculated, because VAT is derived from the rate group, not from a single
				// line.
				return this.CalculateNetVatGrossValuesOneVatRate(doc, positionVatRateId);
            }
			else {
				return this.CalculateNetVatGrossValuesAllPositions(doc);
            }
        }

		/// <summary>
		/// Recalculates Net, Vat and Gross values of a document body positions 
		/// and sums  values.
		/// </summary>
		/// <param name="doc">Document, which body positions calculations are being recalculated.</param>
		/// <returns>
		/// Returns <paramref name="doc"/>, which body positions calculations are recalculated.
		/// </returns>
		public TradeBaseDocument CalculateNetVatGrossValuesAllPositions(TradeBaseDocument doc) {
			using (new PerformanceMeterScope(
				"CalculateNetVatGrossValuesAllPositions " + 
				"doctype=" + doc.DocumentTypeShortcut.Value + " " +
				"id=" + doc.DocumentNumber.Value)) 
                {
                // sets only Calculation-related columns
                    // positions calculations.
                    var positions = doc.DocumentPositions.GetItems<TradeBasePositionLight>(TradeBasePositionLightPropertyHelper.CalculationProperties);


                    if (doc is SaleDocument sdoc) {
                        // The same positions are both recalculated and summed. Only sale documents
                        // pass the corrected currency rate; other document types fall back to the
                        // default of false and 0.
                        this.CalculateNetVatGrossValuesBODY(doc, positions.ToArray(), positions.ToArray(), sdoc.IsCurrencyRateCorrected.Value, sdoc.CurrencyRateCorrected.Value);
                    }
                    else {
                        this.CalculateNetVatGrossValuesBODY(doc, positions.ToArray(), positions.ToArray());
                    }
                    // The changed values are written back with the same CalculationProperties they
                    // were read with, so other position columns are left unchanged.
                    doc.DocumentPositions.SetItems(positions.ToList(), TradeBasePositionLightPropertyHelper.CalculationProperties);
				}

 			
            return doc;
        }
        /// <summary>
        /// Recalculates Net, Vat and Gross values of a document body one position (with its set) 
        /// and sums  values.
        /// </summary>
        /// <param name="doc">Document, which body positions calculations are being recalculated.</param>
        /// <returns>
        /// Returns <paramref name="doc"/>, which body positions calculations are recalculated.
        /// </returns>
        private TradeBaseDocument CalculateNetVatGrossValuesOnePosition(TradeBaseDocument doc, int nodeId) {
            var positions = doc.DocumentPositions.GetItems<TradeBasePositionLight>(TradeBasePositionLightPropertyHelper.CalculationProperties);
                        
            var position = positions.Where(v => v.NodeId == nodeId).FirstOrDefault();
            if (position == null)
            {
                return doc;
            }

            IEnumerable<TradeBasePositionLight> position2Calculate;
            // A set and its elements are always recalculated together. Selecting the set takes it
            // and its children; selecting an element takes its parent and all its siblings.
            if (position.IsSet)
            {
                position2Calculate = positions.Where(v => v.NodeId == nodeId || v.ParentId == nodeId);
            }
            else if (position.IsElementOfSet)
            {
                position2Calculate = positions.Where(v => v.NodeId == position.ParentId || v.ParentId == position.ParentId);
            }
            else
            {
                position2Calculate = new List<TradeBasePositionLight>() { position };
            }

            // Only the selected positions are recalculated, but every position is passed to the
            // summing step, so the VAT rate totals stay complete.
            this.CalculateNetVatGrossValuesBODY(doc, position2Calculate.ToArray(), positions.ToArray());
            doc.DocumentPositions.SetItems(position2Calculate.ToList(), TradeBasePositionLightPropertyHelper.CalculationProperties);

            return doc;
        }

        /// <summary>
        /// Recalculates whole VAT rates list and sums up rates values.
        /// </summary>
        /// <param name="doc">Document which body positions calculations are recalculated.</param>
        /// <param name="tradePositions">List of trade positions</param>
        /// <returns>
        /// Returns <paramref name="doc"/>, which body positions calculations are recalculated.
        /// </returns>
        public TradeBaseDocument RecalculateVatRatesSum(TradeBaseDocument doc, IList<TradeBasePositionLight> tradePositions = null) {
			using (new PerformanceMeterScope(
				$"RecalculateVatRatesSum type={doc.DocumentTypeShortcut.Value}, docId={doc.Id.Value}")) 
			{
				// When no positions are passed in, set elements are left out so their amounts are
				// not counted twice alongside their parent set.
				var positions = tradePositions ?? doc.DocumentPositions
					.GetItems<TradeBasePositionLight>(TradeBasePositionLightPropertyHelper.CalculationProperties)
					.Where(x => !x.IsElementOfSet)
					.ToList(); // only Calculation-related columns

				// Manual modification flags are read before DeleteAll and copied onto the rebuilt
				// rates; without this step the flags would be lost.
				var modifiedVatRateIds = doc.VatRates.GetItems<VatRateLight>(VatRateLight.Props)
					.Where(x => x.IsVatModifiedManually)
					.Select(x => x.Id)
					.ToList();

				// wyczyszczenie listy stawek VAT
				doc.VatRates.DeleteAll();

				// zbieranie uzywanych stawek VAT z pozycji oraz slownika przypisujac do nich kody
				var vatRates = GetPositionsVatRates(positions);

				// zapewnienie kolejnosci stawek (malejaco od najwiekszej do najmniejszej)
				var sortedVatRates = SortVatRates(vatRates)
					.Select(x => (Id: x.Key, Code: x.Value, IsVatRateManuallyModified: modifiedVatRateIds.Exists(mvr => mvr == x.Key)))
					.ToList();

				var newVatRates = new List<VatRateLight>();
				// Rates are added in sorted order, so the document's VAT rate list keeps that
				// order.
				foreach (var vatRate in sortedVatRates) {
					// dodawanie stawek VAT na liscie pustych stawek
					if (newVatRates.Where(rate => rate.Id == vatRate.Id).Count() == 0) {
						AddNewVatRate(newVatRates, vatRate.Id, vatRate.Code, vatRate.IsVatRateManuallyModified);
					}

					// wyliczenie sumy wartosci
					this.CalculateVatRatesSum(doc, newVatRates, vatRate.Id, positions);
				}

				doc.VatRates.AddItems(newVatRates, VatRateLight.Props);
				doc.VatRates.SetModified();

				// The footer is always rebuilt from the new rate sums, so document totals and
				// ToPay follow any change to the positions.
				UpdateFooterValues(doc);
			}

			return doc;
        }

        /// <summary>
        /// Loops through all document trade positions and adds vat rates to the dictionary.
        /// </summary>
        /// <param name="positions">Collection of document trade positions</param>
        /// <returns>
        /// Returns a <see cref="Dictionary{int, string)"/> filled with VAT rates from among the trade positions.
        /// </returns>
        private Dictionary<int, string> GetPositionsVatRates(IEnumerable<TradeBasePositionLight> positions) {
			// tworzenie slownika stawek VAT na bazie pozycji dokumentu
			var vatRates = new Dictionary<int, string>();
			// Positions with VatRateId 0 are skipped, so positions with no rate never create a VAT
			// rate entry.
			var positionVatRates = positions
				.Where(x => x.VatRateId != 0)
				.Select(x => x.VatRateId)
				.Distinct()
				.ToList();

			foreach (int vatRateId in positionVatRates) {
				// Every distinct rate id must resolve in the dictionary service, because its
				// Shortcut is read without a null check.
				var vatRate = tradeDictionaryElementsService.GetElement("VatRates", vatRateId);
				vatRates.Add(vatRateId, vatRate.Shortcut);
			}

			return vatRates;
		}

        /// <summary>
        /// Puts given vat rates list in order: greater numbers first, smaller possibly zero or negative numbers second, letters last. 
        /// If you add any kind of code that MUST go before letters, numbers should be assigned to it 
        /// </summary>
        /// <param name="vatRates">Vat rates list which positions calculations are recalculated.</param>
        /// <returns>
        /// Returns <see cref="IOrderedEnumerable{KeyValuePair{int, string}}"/>, which is an ordered code list.
        /// </returns>
        private IOrderedEnumerable<KeyValuePair<int, string>> SortVatRates(Dictionary<int, string> vatRates) {
			return vatRates.OrderByDescending(x => {
				int number;

				// Only codes that end in a digit followed by '%' and parse as an integer once '%'
				// is trimmed sort by their number. For example "23%" gives 23 and "8%" gives 8, so
				// 23% comes before 8%. Any other code, including decimals such as "5.5%", sorts as
				// -1.
				if (System.Text.RegularExpressions.Regex.IsMatch(x.Value, @"^(?:.*\d+[%])$") 
					&& int.TryParse(x.Value.TrimStart().TrimEnd('%'), out number)) {

					return number;
				}

				return -1;
			})
			.ThenByDescending(x => System.Text.RegularExpressions.Regex.IsMatch(x.Value, "^[a-zA-Z]+$"));
		}

		/// <summary>
		/// Recalculates Net, Vat and Gross values of a document body one VAT rate positions 
		/// and sums  values.
		/// </summary>
		/// <param name="doc">Document, which body positions calculations are being recalculated.</param>
		/// <returns>
		/// Returns <paramref name="doc"/>, which body positions calculations are recalculated.
		/// </returns>
		private TradeBaseDocument CalculateNetVatGrossValuesOneVatRate(TradeBaseDocument doc, int positionVatRateId) {
			var positions = doc.DocumentPositions.GetItems<TradeBasePositionLight>(TradeBasePositionLightPropertyHelper.CalculationProperties);
					
			var positions2Calculate = positions.Where(v => v.VatRateId == positionVatRateId).ToList();

            if (doc.IsCorrection.Value && positions2Calculate.Count() > 0) {
                // positions from the original document that have no corrections has to be included in the calculation
                var correctedPostionsNodeIds = positions2Calculate.Where(p => p.IsDocumentPosition && p.Compensation == 0)
                    .Select(p => p.NodeId - 1);
                // The preceding node of an uncompensated document position is treated as its
                // counterpart and is added unless it is already in the list, so both lines of a
                // correction pair get recalculated together.
                var positions2Add = positions.Where(p => correctedPostionsNodeIds.Contains(p.NodeId) && !positions2Calculate.Contains(p));
                // Where() never returns null, so this check is always true; AddRange simply adds
                // nothing when there are no matches.
                if (positions2Add != null)
                    positions2Calculate.AddRange(positions2Add);
            }

			this.CalculateNetVatGrossValuesBODY(doc, positions2Calculate.ToArray(), positions.ToArray());
			doc.DocumentPositions.SetItems(positions2Calculate.ToList(), TradeBasePositionLightPropertyHelper.CalculationProperties);

			return doc;
        }

        /// <summary>
        /// Recalculates Net, Vat and Gross values of a document body one VAT rate positions 
        /// and sums  values.
        /// </summary>
        /// <param name="doc">Document, which body positions calculations are being recalculated.</param>
        /// <returns>
        /// Returns <paramref name="doc"/>, which body positions calculations are recalculated.
        /// </returns>
        private TradeBaseDocument CalculateNetVatGrossValuesManuallyModifiedVatRates(TradeBaseDocument doc) {
            // manually modified VAT rates id's
            var modifiedVatRateIds = doc.VatRates.GetItems<VatRate>()
                .Where(v => v.IsVatModifiedManually.Value)
                .Select(v => v.Id.Value)
                .ToList();

            IList<TradeBasePositionLight> positions = doc.DocumentPositions.GetItems<TradeBasePositionLight>(TradeBasePositionLightPropertyHelper.CalculationProperties);
            var positions2Calculate = positions.Where(p => modifiedVatRateIds.Exists(mvr => mvr == p.VatRateId));

            this.CalculateNetVatGrossValuesBODY(doc, positions2Calculate.ToArray(), positions.ToArray());
            doc.DocumentPositions.SetItems(positions2Calculate.ToList(), TradeBasePositionLightPropertyHelper.CalculationProperties);

            return doc;
        }

        private TradeBaseDocument CalculateNetVatGrossValuesBODY(TradeBaseDocument doc, IEnumerable<TradeBasePositionLight> positions2calculate, IEnumerable<TradeBasePositionLight> positions2sum, bool isCurrencyRateCorrected = false, decimal currencyRateCorrected = 0m) {
            using (new PerformanceMeterScope($"CalculateNetVatGrossValuesBODY " +
                $"doctype={doc.DocumentTypeShortcut.Value}, docId={doc.Id.Value}, corrected={isCurrencyRateCorrected}")) {
                if (positions2calculate != null && positions2calculate.Any()) {
                    // dokument obcy czy krajowy (ceny brutto czy netto)
                    bool isPriceGross = doc.PriceKind.Value == 1;

                    // document currency rate
                    decimal? exchangeRate = doc.ExchangeRate.Value;

                    // Bonus corrections are calculated like normal documents, not with the split
                    // into old and new position parts.
                    bool isCorrection = doc.IsCorrection.Value && !doc.IsBonusCorrection.Value;

                    var toBasePriceConversion = false;
                    if (isCorrection) {
                        // For corrections, work parameter 1135 set to 2 turns on the conversion to
                        // base price.
                        toBasePriceConversion = parametersRepository.GetParameterById(1135)
                            .NumericValue == 2;
                    }

                    bool isSummativeVATCalculationMethod = doc.IsSummativeVATCalculationMethod && !doc.IsBonusCorrection.Value;

                    // IF document is a correction THEN the algorithm for calculation must be modified
                    // to match the result as if the user had created the document from scratch or edited it.
                    // PROBLEM:
                    // Suppose we have positions with the same vat rate (e.g. 23%).
                    // If the user edit the price at one of these positions then:
                    // price * operation code (for correction 1 it's -1 for both lines in doc and corrected) 
                    // should not change, but the VAT should be recalculated for all vat rate 23% positions (qty or value) in the corrected document.
                    // SOLUTION:
                    // We should calculate whole position only for the correction. Besides, we have to change conversion algorithm if parameter is set.

                    IEnumerable<TradeBasePositionLight> firstPartPos2Calculate;
                    IEnumerable<TradeBasePositionLight> secondPartPos2Calculate;
                    if (isCorrection) {
                        //Correction
                        //old pos: 1. (Corr. doc.) 2. IsNewCorrectPosition
                        firstPartPos2Calculate = positions2calculate.Where(v => (v.IsDocumentPosition && v.Compensation == 0) || v.IsNewCorrectPosition); 
                        //new pos: 3. pos.Compensation != 0 4. (Corr. doc.) IsNewCorrectPosition
                        secondPartPos2Calculate = positions2calculate.Where(v => (v.IsDocumentPosition && v.Compensation != 0) || v.IsNewCorrectPosition);
                    }
                    else {
                        //Not correction
                        firstPartPos2Calculate = positions2calculate;
                        // The second part is an empty sequence, so for documents that are not
                        // corrections the calculator receives no new side.
                        secondPartPos2Calculate = positions2calculate.Where(v => false);
                    }

                    bool isAdvanceCurrencyConversionCorrection = doc is SaleDocument sdoc && sdoc.IsAdvanceInvoice() && doc.IsCurrencyDocument();

                    // When the document has no exchange rate, a rate of 1 is used.
                    VatCalculationRequest request = new VatCalculationRequestDirector().Construct(isPriceGross, exchangeRate.GetValueOrDefault(1m),
                        isSummativeVATCalculationMethod, firstPartPos2Calculate, isCorrection,
                        toBasePriceConversion, secondPartPos2Calculate, isCurrencyRateCorrected, currencyRateCorrected, isAdvanceCurrencyConversionCorrection);

                    VatCalculationResult result = calculateVat.Calculate(request);
                    if (result != null && result.Positions != null) {
                        var resultPositions = result.Positions.ToArray();
                        var resultCount = resultPositions.Count();
                        for (int i = 0; i < resultCount; i++) {
                            var resultPosition = resultPositions.ElementAt(i);

                            // Result positions are matched to inputs by index first; if the NodeId
                            // differs, the input is looked up by NodeId instead, so the calculator
                            // may return positions in a different order. First() throws if a
                            // result NodeId is not among the positions passed in.
                            var tradeBasePosition = positions2calculate.ElementAt(i);
                            if (resultPosition.NodeId != tradeBasePosition.NodeId) {
                                tradeBasePosition = positions2calculate.First(v => v.NodeId == resultPosition.NodeId);
                            }

                            this.CopyValues(resultPosition, tradeBasePosition);
                        }
                    }
                }

                // Sums always cover positions2sum, even when nothing was recalculated. Set
                // elements are left out so their parent set is not counted twice.
                this.RecalculateVatRatesSum(doc, positions2sum.Where(v => !v.IsElementOfSet).ToList());

                return doc;
            }
        }

        /// <summary>
        /// Copies calculated values into the trade position (with the sign of its compensation)
        /// and marks the position as modified when any value changed.
        /// </summary>
        /// <param name="resultPosition">Calculated position values</param>
        /// <param name="tradeBasePosition">Trade position to update</param>
        /// <returns>
        /// Returns true, if any value was changed.
        /// </returns>
        private bool CopyValues(VatCalculationResultPosition resultPosition, TradeBasePositionLight tradeBasePosition) {
            // Positions with a nonzero Compensation hold values with the opposite sign, so for
            // them the calculated values are stored negated.
            decimal sign = tradeBasePosition.Compensation != 0 ? -1 : 1;

            // Values are written and the position is marked modified only when at least one of the
            // six amounts differs, which keeps unchanged positions from being flagged.
            if (tradeBasePosition.Value != sign * resultPosition.ValueNet
                || tradeBasePosition.ValuePLN != sign * resultPosition.ValueNetPL
                || tradeBasePosition.ValueVat != sign * resultPosition.ValueVat
                || tradeBasePosition.ValueVatPLN != sign * resultPosition.ValueVatPL
                || tradeBasePosition.ValueGross != sign * resultPosition.ValueGross
                || tradeBasePosition.ValueGrossPLN != sign * resultPosition.ValueGrossPL) {

                tradeBasePosition.Value = sign * resultPosition.ValueNet;
                tradeBasePosition.ValuePLN = sign * resultPosition.ValueNetPL;
                tradeBasePosition.ValueVat = sign * resultPosition.ValueVat;
                tradeBasePosition.ValueVatPLN = sign * resultPosition.ValueVatPL;
                tradeBasePosition.ValueGross = sign * resultPosition.ValueGross;
                tradeBasePosition.ValueGrossPLN = sign * resultPosition.ValueGrossPL;
                tradeBasePosition._Modified = true;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks if the given vat rate exists in the document's DocumentVatRates list, adds new vat rate to it if it doesn't.
        /// </summary>
        /// <param name="currentVatRates">List of all document's vat rates</param>
        /// <param name="newVatRateId">Vat rate Id which is to be checked/added</param>
        /// <param name="newVatRateCode">Vat rate code which should be associated with the vat rate Id</param>
        private void AddNewVatRate(List<VatRateLight> currentVatRates, int newVatRateId, string newVatRateCode, bool isVatRateManuallyModified) {
            var currentVatRatesIds = currentVatRates.Select(x => x.Id);
            // Rate id 0 is never added, and duplicate ids are ignored.
            if (newVatRateId != 0 && !currentVatRatesIds.Contains(newVatRateId))
            {
                var vatRate = new VatRateLight();
                vatRate.Id = newVatRateId;
                vatRate.Code = newVatRateCode;
                vatRate.IsVatModifiedManually = isVatRateManuallyModified;
                currentVatRates.Add(vatRate);
            }
        }


        /// <summary>
        /// Checks which tradeBasePositions reflect the vatRate
        /// and calculates the sum of their gross values, then assigns them to the vatRate
        /// </summary>
        /// <param name="doc">document currently being worked on</param>
        /// <param name="vatRateId">vatRate to be counted</param>
        private void CalculateVatRatesSum(TradeBaseDocument doc, List<VatRateLight> vatRates, int vatRateId, IEnumerable<TradeBasePositionLight> tradeBasePositions) {
            var vatRate = vatRates.FirstOrDefault(rate => rate.Id == vatRateId);
            if (vatRate != null) {
                var positions = tradeBasePositions ?? doc.DocumentPositions.GetItems<TradeBasePositionLight>(TradeBasePositionLightPropertyHelper.CalculationProperties);
                
                // For corrections, only document positions or new correction positions that are
                // not set elements are summed; for other documents every position with the rate is
                // summed.
                List<TradeBasePositionLight> sorted = positions.Where(pos => pos.VatRateId == vatRateId 
                && ((pos.IsDocumentPosition || pos.IsNewCorrectPosition) && !pos.IsElementOfSet || !doc.IsCorrection.Value)).ToList();

                decimal vatValue = 0;
                decimal value = 0;
                decimal grossValue = 0;
                decimal vatValuePLN = 0;
                decimal valuePLN = 0;
                decimal grossValuePLN = 0;
                decimal mult;
                // When a bonus correction has a corrected position that is compensated and
                // negative, every sign is flipped. This turns the totals for that rate around, so
                // the rate shows as a reduction.
                bool isBonusCorrection = doc.IsBonusCorrection.Value && sorted.Any(pos => pos.IsCorrectedPosition && pos.Compensation != 0 && pos.Value < 0m);
                foreach (var pos in sorted) {
                    // The sign is undone again here: positions with a nonzero Compensation are
                    // stored negated and are subtracted, which returns their values to the
                    // calculator's sign. For example, values of 100 and -30 (compensated) sum to
                    // 130.
                    mult = pos.Compensation != 0 ? -1 : 1;

                    if (isBonusCorrection) {
                        mult = -mult;
                    }

                    vatValue += pos.ValueVat * mult;
                    value += pos.Value * mult;
                    grossValue += pos.ValueGross * mult;

                    vatValuePLN += pos.ValueVatPLN * mult;
                    valuePLN += pos.ValuePLN * mult;
                    grossValuePLN += pos.ValueGrossPLN * mult;
                }

				vatRate.ValueVat = vatValue;
				vatRate.Value = value;
				vatRate.ValueGross = grossValue;

				vatRate.ValueVatPLN = vatValuePLN;
				vatRate.ValuePLN = valuePLN;
				vatRate.ValueGrossPLN = grossValuePLN;
			}
        }

		/// <summary>
		/// Updates VatRegister property of the given document body position <paramref name="pos"/>
		/// and updates it.
		/// </summary>
		/// <param name="pos">Position to update.</param>
		/// <param name="doc">Document owning the position.</param>
		/// <returns>
		/// Returns true, if VatRegister was updated.
		/// </returns>
		public bool UpdateVatRegister(TradeBasePosition pos, TradeBaseDocument doc) {
			var newValue = GetVatRegisterValue(pos.VatRateId.Value, doc);

			if (newValue.HasValue) {
				pos.VatRegister.Value = newValue.Value;
			}

            // Returns false only when no register value was found, and then the position is left
            // unchanged.
            return newValue.HasValue;
        }


		/// <summary>
		/// Updates VatRegister property  of the given document body position <paramref name="pos"/>.
		/// </summary>
		/// <param name="pos">Position to update.</param>
		/// <param name="doc">Document owning the position.</param>
		/// <returns>
		/// Returns true, if VatRegister was updated.
		/// </returns>
		public bool UpdateVatRegister(TradeBasePositionLight pos, TradeBaseDocument doc) {
            var newValue = GetVatRegisterValue(pos.VatRateId, doc);

            if (newValue.HasValue) {
                pos.VatRegister = newValue.Value;
            }

            return newValue.HasValue;
        }

        /// <summary>
        /// Updates VatRegister property of the body positions of the given document <paramref name="doc"/>.
        /// </summary>
        /// <param name="doc">Document which body positions should be updated.</param>
        public void UpdateVatRegisters(TradeBaseDocument doc) {
            foreach (var pos in doc.DocumentPositions.GetItems<TradeBasePosition>()) {
                UpdateVatRegister(pos, doc);
            }
        }

        private int? GetVatRegisterValue(int vatRateId, TradeBaseDocument doc) {
            var documentType = documentTypeRepository.GetByDocumentCode(doc.DocumentTypeShortcut.Value);

            // The SME procedure takes priority over the NP register. If the document type is not
            // found, 0 is returned instead of null, so the register is still updated.
            if (doc.IsSmeRegisterAllowed() && doc.IsSmeProcedure.Value) {
                return documentType?.RegisterIdSme ?? 0;
            }

            var vatRate = vatRatesRepository.GetById(vatRateId);
            // The NP register is used only when the document is subject to VAT and the rate is NP.
            if (doc.ShouldVatBeSubjected() && vatRate?.IsNP == true) {
                return documentType?.RegisterIdNp ?? 0;
            }

            return doc.GetDocumentRegister();
        }

        /// <summary>
        /// Retrieves default VAT rate for a new document position.
        /// </summary>
        /// <param name="document">Document that we wish to retrieve default VAT rate for.</param>
        /// <returns>Appropriate VAT rate for a new <paramref name="document"/>.</returns>
        public int? GetVatRateIdForNewPosition(PurchaseDocument document) {
            // The NP rate is chosen before RR, and the default rate is used when neither applies;
            // the result is null if the repository returns no rate.
            if (ShouldSetNpVatRate(document))
            {
                return vatRatesRepository.GetNP()?.Id;
            }

            if (ShouldSetRRVatRate(document))
            {
                return vatRatesRepository.GetRR()?.Id;
            }

			return vatRatesRepository.GetDefault(null)?.Id;
		}

        public int GetVatRateIdForPosition(PurchaseDocument doc, int? productVatRate)
        {
            if (ShouldSetNpVatRate(doc))
            {
                // When an NP rate is needed but none is found, 0 is returned and the product's
                // rate is not used.
                return vatRatesRepository.GetNP()?.Id ?? 0;
            }

            if (ShouldSetRRVatRate(doc))
            {
                // When no RR rate is found, the product's rate is used; when there is no product
                // rate either, the result is 0.
                return vatRatesRepository.GetRR()?.Id ?? productVatRate ?? 0;
            }

            return productVatRate ?? 0;
        }

    }

}
