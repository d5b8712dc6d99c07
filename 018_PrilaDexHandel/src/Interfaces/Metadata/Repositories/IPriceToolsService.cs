/*
 * Price helpers for positions: a currency rate looked up by currency and date, a base price
 * converted between position and document rates, a position currency resolved from the pricing
 * context, and rounding.
 */
using System;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.BusinessLayer;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.Interfaces.Metadata.Repositories
{
    public interface IPriceToolsService
    {
        decimal GetPositionCurrencyRate(string docCurrency, DateTime operationDate);

        decimal ComputePositionBasePriceWithPositonCurrencyRate(decimal basePrice, decimal posCurrencyRate, decimal docCurrencyRate);

        string GetPosCurrency
            (short priceGroup, int productId, int productKindId, int contractorId, int contractorKindId,
                int departmentId, DateTime date, decimal quantity, DocumentBaseTypeEnum documentBaseType, int positionId,
                bool productRegularPriceOnly);

        decimal RoundPrice(decimal d, int decimals, MidpointRounding mode);

        /// <summary>
        /// The default of -1 is compiled into each calling assembly, so a new default reaches a
        /// caller only after that caller is rebuilt; RoundPrice(x) with one argument resolves to
        /// this overload.
        /// </summary>
        decimal
            RoundPrice(decimal price, short priceRounding = -1);
    }
}
