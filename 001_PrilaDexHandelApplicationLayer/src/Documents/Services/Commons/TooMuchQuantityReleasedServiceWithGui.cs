/*
 * Builds and shows a warning that a position's quantity cannot be set below the quantity already
 * released from it. ShowTooMuchQuantityReleasedMessage looks up the product to get its shortcut
 * and pops up the text from GetTooMuchQuantityReleasedMessage. That method converts the released
 * quantity to the document unit when the units differ, and it adds the position's number from the
 * LP service.
 */
using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
	public class TooMuchQuantityReleasedServiceWithGui : ITooMuchQuantityReleasedServiceWithGui
	{
		private readonly ILpService lpService;
		private readonly IPopupUIService popupUIService;
		private readonly IProductRepository productRepository;
		private readonly IQuantityCalculationService quantityCalculationService;

		public TooMuchQuantityReleasedServiceWithGui(
			ILpService lpService,
			IPopupUIService popupUIService,
			IProductRepository productRepository,
			IQuantityCalculationService quantityCalculationService)
		{
			this.lpService = lpService;
			this.popupUIService = popupUIService;
			this.productRepository = productRepository;
			this.quantityCalculationService = quantityCalculationService;
		}

		public void ShowTooMuchQuantityReleasedMessage(
			IEnumerable<InventoryPositionLight> allPositions,
			InventoryPositionLight currentPosition)
		{
			// A missing product leaves the name null, which then prints as empty text in the
			// message.
			var currentProduct = productRepository.GetProduct(currentPosition.ProductId);
			popupUIService.ShowMessage(GetTooMuchQuantityReleasedMessage(allPositions, currentPosition,
				currentProduct?.Shortcut), PossibleResults.OK, MessageType.Warning);
		}

		public string GetTooMuchQuantityReleasedMessage(
			IEnumerable<InventoryPositionLight> allPositions,
			InventoryPositionLight currentPosition,
			string currentProductName)
		{
			decimal releasedQuantity = currentPosition.ReleasedQuantity;
			var documentUom = currentPosition.UnitOfMeasurement;
			bool areUnitsOfMeasurementTheSame = documentUom == currentPosition.EvidenceUnitOfMeasurement;
			string message = "";
			if (!areUnitsOfMeasurementTheSame)
			{
				var evidenceReleasedQuantity = releasedQuantity;
				// The released quantity is held in the evidence unit. It is divided by the
				// conversion factor and rounded to 2 places away from zero, so 10 with factor 4
				// gives 2.50. The unconverted 10.00 is then appended in parentheses with the
				// evidence unit.
				releasedQuantity = decimal.Round(
					releasedQuantity / quantityCalculationService.GetConversionFactorUoM(currentPosition.ProductId,
						currentPosition.UnitOfMeasurement, currentPosition.EvidenceUnitOfMeasurement,
						currentPosition.ConversionFactorUoM), 2, System.MidpointRounding.AwayFromZero);
				message = " (" + evidenceReleasedQuantity.ToString("0.00") + " " +
				           currentPosition.EvidenceUnitOfMeasurement + ")";
			}

			// ToString("0.00") uses the current culture's decimal separator.
			return $"Ilość w pozycji nie może być mniejsza niż {releasedQuantity.ToString("0.00")} {currentPosition.UnitOfMeasurement}{message}. Towar {currentProductName} w pozycji nr {lpService.GetLp(currentPosition, allPositions)} z dostawy został już wydany.";
		}
	}
}
