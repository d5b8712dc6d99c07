/*
 * Checks and applies a discount, either a percentage or a fixed amount, to the currently selected
 * sale positions. SetPositionsDiscount writes DiscountAmount on each selected position and
 * replaces any earlier discount rather than adding to it. The amount and percentage limits are
 * computed from PriceListPrice. The setters never reject a value; VerifyDiscountValue applies the
 * limits, which require every position to keep at least 0.01 of its price.
 */
using System;
using System.Linq;
using PrilaDex.App.Interfaces;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.Interfaces.ViewModels.Documents;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public class CommonSalePositionsViewModel<TDocumentDto, TPositionViewModel> : DocumentPositionsViewModel<TDocumentDto, TPositionViewModel>
        where TDocumentDto : class
        where TPositionViewModel : class, IDocumentPartViewModel<TDocumentDto>, ICommonSalePositionViewModel, IDirtyChecking
    {
        /// <summary>
        /// The total list price of the selected positions, the base for proportional splitting and
        /// for the limits in VerifyDiscountValue.
        /// </summary>
        public decimal GetMaximumAmountDiscount()
        {
            return SelectedPositions.Sum(x => x.PriceListPrice);
        }

        public decimal GetCurrentPositionsAmountDiscount()
        {
            return SelectedPositions.Sum(s => s.DiscountAmount);
        }

        /// <summary>
        /// Splits the amount in proportion to list price, rounded to cents. For example, three
        /// positions at 1.00 with a discount of 1.00 get 0.33 each, and the 0.01 left over goes to
        /// the first highest-priced position, so the discounts sum to exactly the discount.
        /// </summary>
        private void SetPositionsAmountDiscount(decimal discount)
        {
            if (!SelectedPositions.Any()) { return; }

            var modyfiedPositions = 0;

            foreach (var pos in SelectedPositions)
            {
                var tempDiscount = Math.Round(pos.PriceListPrice / GetMaximumAmountDiscount() * discount, 2, MidpointRounding.AwayFromZero);

                // A position must keep at least 0.01 of its price, so its discount is clamped and
                // the clamped positions are counted for the correction below.
                if (pos.PriceListPrice - tempDiscount < 0.01m)
                {
                    tempDiscount = pos.PriceListPrice - 0.01m;
                    modyfiedPositions++;
                }

                pos.DiscountAmount = tempDiscount;
            }

            //wyznaczenie sumy rabatów na pozycja. Sprawdzenie, czy dzielenie przy walidacji i przypisaniu wygenerowało równe wartości
            var positionToSetCorection = SelectedPositions.OrderByDescending(x => x.PriceListPrice).First();
            positionToSetCorection.DiscountAmount += (modyfiedPositions * 0.01m);

            // Whatever rounding or clamping left unassigned, positive or negative, is added to
            // that highest-priced position.
            var tempModifiedDiscount = discount - SelectedPositions.Sum(x => x.DiscountAmount);
            positionToSetCorection.DiscountAmount += tempModifiedDiscount;
        }

        private void SetPositionsPercentDiscount(decimal discount)
        {
            foreach (var pos in SelectedPositions)
            {
                //Zaokrąglenie ceny pobierzomej
                var refundablePrice = Math.Round(pos.PriceListPrice * (1 - discount / 100), 2, MidpointRounding.AwayFromZero);

                pos.DiscountAmount = Math.Round(pos.PriceListPrice - refundablePrice, 2, MidpointRounding.AwayFromZero);
            }
        }

        public void SetPositionsDiscount(decimal discount, bool discountPercent)
        {
            if(discountPercent)
            {
                SetPositionsPercentDiscount(discount);
            }
            else
            {
                SetPositionsAmountDiscount(discount);
            }
        }
        
        public bool VerifyDiscountValue(decimal discount, bool isPercentageDiscount, out string messageError)
        {
            if (discount < decimal.Zero)
            {
                messageError = "Rabat nie może być ujemny. Podaj inną wartość rabatu.";
                return false;
            }

            // A floor of 0.01 for each selected position.
            var minimumSaleLimit = 0.01m * SelectedPositions.Count();

            var maxDiscountValue = GetMaximumAmountDiscount();

            var maxDiscountPercentValue = discount * 0.01m * maxDiscountValue;
            
            var minimumRestOfSale = maxDiscountValue - minimumSaleLimit;

            // Passes only when the percentage share is at least 0.01 below the total minus the
            // floor. With a total of 10.00 over two positions, 99.7% (9.97) passes and 99.8%
            // (9.98) fails.
            if (isPercentageDiscount && maxDiscountPercentValue - (minimumRestOfSale) > -0.01m)
            {
                messageError = "Przy takiej wartości rabatu procentowego ceny niektórych pozycji będą mniejsze niż 0.01. Podaj inną wartość rabatu.";
                return false;
            }
            else if (!isPercentageDiscount && discount > GetMaximumAmountDiscount() - minimumSaleLimit)
            {
                // An amount may reach the total minus the floor. This message is shown when the
                // total equals the floor, leaving nothing to discount.
                if (maxDiscountValue == minimumSaleLimit)
                {
                    messageError = $"Nie można ustawić rabatu kwotowego. Suma pozycji to : {minimumSaleLimit}. Podaj inną wartość rabatu.";
                }
                else
                {
                    messageError = $"Rabat kwotowy musi być niższy przynajmniej o {minimumSaleLimit} od sumy pozycji : {maxDiscountValue}.{Environment.NewLine}Maksymalna wartość rabatu kwotowego to : {maxDiscountValue - minimumSaleLimit}{Environment.NewLine}Podaj inną wartość rabatu.";
                }

                return false;
            }

            messageError = "";
            return true;
        }
    }
}
