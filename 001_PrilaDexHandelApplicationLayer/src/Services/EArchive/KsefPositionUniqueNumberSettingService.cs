/*
 * Rewrites UnikalnyNumer on an FA3 invoice's rows and order rows according to the KSeF
 * unique-position-identifier setting, which is read once and applied to both row sets. Invoice
 * rows are matched to the document's positions by GUID text. For corrected positions, the root
 * corrected position GUID from the repository serves as the common identifier.
 * GetUniqueNumberBySetting then picks null, the common identifier or the row's own identifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.DTO.Documents;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using PrilaDex.Handel.Core.Interfaces.Repositories.Documents;
using Symfonia.PL.Common.eArchive.DTO.FA3;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public class KsefPositionUniqueNumberSettingService : IKsefPositionUniqueNumberSettingService
    {
        private readonly IKsefAdditionalSettingsRepository _ksefAdditionalSettingsRepository;
        private readonly IDocumentRootCorrectedPositionRepository _documentRootCorrectedPositionRepository;

        public KsefPositionUniqueNumberSettingService(
            IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository,
            IDocumentRootCorrectedPositionRepository documentRootCorrectedPositionRepository)
        {
            _ksefAdditionalSettingsRepository = ksefAdditionalSettingsRepository;
            _documentRootCorrectedPositionRepository = documentRootCorrectedPositionRepository;
        }

        /// <summary>
        /// Rows are changed in place. Nothing happens when rows is null or empty, or when the
        /// position delegate returns null.
        /// </summary>
        public void SetUniqueNumberBySetting(
            List<WierszV3> rows,
            Func<TradeBaseDocument, IEnumerable<TradeBasePositionLight>> getOrderedPositionsFromDocument,
            TradeBaseDocument tradeBaseDocument,
            KsefAdditionalSettingsUniquePositionIdentifierEnum setting)
        {
            if (rows != null && rows.Any())
            {
                var positions = getOrderedPositionsFromDocument(tradeBaseDocument)?.ToList();

                if (positions == null)
                {
                    return;
                }
                var positionIds = positions.Select(x => x.Id).ToList();

                var documentPositionsWithRootGuids = _documentRootCorrectedPositionRepository.GetRootCorrectedPositionGuidsByIdList(positionIds);

                // Each position GUID is paired with the GUID of the root position it corrects, or
                // with null when there is no entry or the repository returned null.
                var positionGuidPairs = positions.Select(x => (x.Guid, documentPositionsWithRootGuids?.FirstOrDefault(r => r.PositionId == x.Id)?.CorrectedPositionGuid)).ToList();

                foreach (var row in rows)
                {
                    // A number matching a position GUID, ignoring case, becomes that GUID's own
                    // text form. An unmatched number is kept unchanged.
                    var guid = positions.FirstOrDefault(x => x.Guid.ToString().Equals(row.UnikalnyNumer, StringComparison.InvariantCultureIgnoreCase))?.Guid.ToString() ?? row.UnikalnyNumer;
                    var commonGuid = GetCommonNumberGuidStringFromPositions(positionGuidPairs, row.UnikalnyNumer);

                    // For a row holding position G1 whose root is R1, OrdinalNumber gives null,
                    // CommonIdentifier gives R1, and any other setting gives G1. A position
                    // without a root entry gives G1 for CommonIdentifier as well.
                    row.UnikalnyNumer = GetUniqueNumberBySetting(guid, commonGuid, setting);
                }
            }

        }

        public void SetPositionsUniqueNumberBySetting(
            Symfonia.PL.Common.eArchive.DTO.FA3.FakturaV3 invoice,
            Func<TradeBaseDocument, IEnumerable<TradeBasePositionLight>> getOrderedPositionsFromDocument,
            TradeBaseDocument tradeBaseDocument)
        {
            var setting = GetUniquePositionIdentifierSetting();

            SetUniqueNumberBySetting(invoice?.Zamowienie, setting);
            SetUniqueNumberBySetting(invoice?.Wiersze, getOrderedPositionsFromDocument, tradeBaseDocument, setting);
        }


        /// <summary>
        /// With no stored setting the default is OrdinalNumber, which clears every number. The
        /// selector is cast unchecked, so an unknown value reaches the final branch of
        /// GetUniqueNumberBySetting and keeps the unique number.
        /// </summary>
        private KsefAdditionalSettingsUniquePositionIdentifierEnum GetUniquePositionIdentifierSetting()
        {
            var setting = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.KsefAdditionalSettingsUniquePositionIdentifierEnum);

            if (setting == null)
            {
                return KsefAdditionalSettingsUniquePositionIdentifierEnum.OrdinalNumber;
            }

            return (KsefAdditionalSettingsUniquePositionIdentifierEnum)setting.SettingSelector;
        }

        /// <summary>
        /// Order rows have no positions to match, so the same number is passed as unique and
        /// common. The setting then only chooses between clearing and keeping it.
        /// </summary>
        private void SetUniqueNumberBySetting(
            ZamowienieV3 rows,
            KsefAdditionalSettingsUniquePositionIdentifierEnum setting)
        {
            if (rows != null && rows.Wiersze?.Any() == true)
            {
                foreach (var row in rows.Wiersze)
                {
                    row.UnikalnyNumer = GetUniqueNumberBySetting(row.UnikalnyNumer, row.UnikalnyNumer, setting);
                }
            }

        }

        private string GetCommonNumberGuidStringFromPositions(IEnumerable<(Guid, Guid?)> positions, string oridinalNumber)
        {
            var position = positions.FirstOrDefault(x => x.Item1.ToString().Equals(oridinalNumber, StringComparison.InvariantCultureIgnoreCase));

            // FirstOrDefault on a value tuple yields (Guid.Empty, null) when nothing matches, so
            // an empty Guid means no position matched and the row's own number is returned.
            if (position.Item1 == Guid.Empty)
            {
                return oridinalNumber;
            }

            return (position.Item2 ?? position.Item1).ToString();
        }

        private string GetUniqueNumberBySetting(string uniqueNumber, string commonNumber, KsefAdditionalSettingsUniquePositionIdentifierEnum setting)
        {
            if (setting == KsefAdditionalSettingsUniquePositionIdentifierEnum.OrdinalNumber)
            {
                return null;
            }

            if (setting == KsefAdditionalSettingsUniquePositionIdentifierEnum.CommonIdentifier)
            {
                return commonNumber;
            }

            return uniqueNumber;
        }
    }
}
