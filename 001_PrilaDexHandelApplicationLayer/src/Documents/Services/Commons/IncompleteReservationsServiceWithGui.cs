/*
 * Builds and shows a warning when a position's quantity cannot be fully reserved. The shortfall is
 * taken from the position's quantities and formatted in the evidence unit. When the position's
 * unit differs, it is also shown in that unit through the conversion service, and ILpService
 * supplies the position number.
 */
using System;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System.Collections.Generic;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class IncompleteReservationsServiceWithGui : IIncompleteReservationsServiceWithGui
    {
        private readonly ILpService lpService;
        private readonly IPopupUIService popupUIService;
        private readonly IProductRepository productRepository;
        private readonly IQuantityCalculationService quantityCalculationService;

        public IncompleteReservationsServiceWithGui(ILpService lpService, IPopupUIService popupUIService, IProductRepository productRepository, IQuantityCalculationService quantityCalculationService)
        {
            this.lpService = lpService;
            this.popupUIService = popupUIService;
            this.productRepository = productRepository;
            this.quantityCalculationService = quantityCalculationService;
        }

        /// <summary>
        /// The product is looked up only for its Shortcut; if none is found, the name in the
        /// message is empty.
        /// </summary>
        public void ShowIncompleteReservationsMessage(IEnumerable<BasePositionLight> allPositions, BasePositionLight currentPosition)
        {
            var product = productRepository.GetProduct(currentPosition.ProductId);
            popupUIService.ShowMessage(GetIncompleteReservationsMessage(allPositions, currentPosition, product?.Shortcut), PossibleResults.OK, MessageType.Warning);
        }

        public string GetIncompleteReservationsMessage(IEnumerable<BasePositionLight> allPositions, BasePositionLight currentPosition, string currentProductName)
        {
            // The shortfall is the evidence quantity minus the reserved and completed quantities,
            // e.g. 10 - (6 + 1.5) = 2.5.
            var missingReservation = currentPosition.EvidenceQuantity - (currentPosition.ReservationQuantity + currentPosition.CompletedQuantity);
            bool areUnitsDifferent = currentPosition.UnitOfMeasurement != currentPosition.EvidenceUnitOfMeasurement;
            var mainUnitMissingReservationText = string.Empty;

            var roundedTrueMissingReservation = RoundMissingReservation(missingReservation);

            if (areUnitsDifferent)
            {
                // Dividing by the conversion factor and rounding to 4 places gives the shortfall
                // in UnitOfMeasurement. For example, 2.5 with a factor of 0.5 gives 5, shown as
                // 5.00 in parentheses.
                var roundedBaseUnitMissingReservation = Math.Round(missingReservation / this.quantityCalculationService.GetConversionFactorUoM(currentPosition.ProductId, currentPosition.UnitOfMeasurement, currentPosition.EvidenceUnitOfMeasurement, currentPosition.ConversionFactorUoM), 4, MidpointRounding.AwayFromZero);
                mainUnitMissingReservationText = $"({RoundMissingReservation(roundedBaseUnitMissingReservation)} {currentPosition.UnitOfMeasurement})";
            }

            return $"Nie można zarezerwować towaru '{currentProductName}' w pozycji nr {this.lpService.GetLp(currentPosition, allPositions)}. Brak rezerwacji dla {roundedTrueMissingReservation} {currentPosition.EvidenceUnitOfMeasurement} {mainUnitMissingReservationText}";
        }

        /// <summary>
        /// Formats a quantity with two to four decimals. Whole values, and values with one or two
        /// significant decimals after rounding to 4 places, use the "0.00" format (3 → 3.00, 2.5 →
        /// 2.50). Values with three or four keep their rounded digits (1.23456 → 1.2346). Decimals
        /// are counted after the first comma in the culture-formatted string.
        /// </summary>
        private string RoundMissingReservation(decimal missingReservation)
        {
            var roundedTrueMissingReservation = string.Empty;

            if (missingReservation % 1 != 0)
            {
                string reservationString = this.RemoveLastZeros(Math.Round(missingReservation, 4, MidpointRounding.AwayFromZero).ToString());
                int numberAfterComaLength = reservationString.Substring(reservationString.IndexOf(",") + 1).Length;

                if (numberAfterComaLength == 1 || numberAfterComaLength == 2)
                {
                    roundedTrueMissingReservation = Math.Round(missingReservation, 2, MidpointRounding.AwayFromZero).ToString("0.00");
                }
                else
                {
                    roundedTrueMissingReservation = reservationString.ToString();
                }
            }
            else
            {
                roundedTrueMissingReservation = Math.Round(missingReservation, 2, MidpointRounding.AwayFromZero).ToString("0.00");
            }

            return roundedTrueMissingReservation;
        }

        /// <summary>
        /// Strips trailing '0' characters so the decimal count above ignores padding zeros, e.g.
        /// "2,5000" becomes "2,5".
        /// </summary>
        private string RemoveLastZeros(string value)
        {
            while (value[value.Length - 1] == '0')
            {
                value = value.Remove(value.Length - 1);
            }

            return value;
        }
    }
}
