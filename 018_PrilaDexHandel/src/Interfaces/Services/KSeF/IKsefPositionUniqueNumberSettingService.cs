/*
 * Numbers invoice rows uniquely according to a setting, with a caller-supplied function that
 * returns a trade document's positions in order.
 */
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using Symfonia.PL.Common.eArchive.DTO.FA3;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Services.KSeF
{
    public interface IKsefPositionUniqueNumberSettingService
    {
        void SetPositionsUniqueNumberBySetting(
            FakturaV3 invoice,
            Func<TradeBaseDocument, IEnumerable<TradeBasePositionLight>> getOrderedPositionsFromDocument,
            TradeBaseDocument tradeBaseDocument
            );
        /// <summary>
        /// Takes the target rows and the setting directly instead of a whole FakturaV3 invoice;
        /// positions still come from the same ordering function.
        /// </summary>
        void SetUniqueNumberBySetting(
            List<WierszV3> rows,
            Func<TradeBaseDocument, IEnumerable<TradeBasePositionLight>> getOrderedPositionsFromDocument,
            TradeBaseDocument tradeBaseDocument,
            KsefAdditionalSettingsUniquePositionIdentifierEnum setting
            );
    }
}
