/*
 * Builds parts of a KSeF FA(3) invoice from a trade document. SetPositionsDeliveries adds
 * "Dostawa" entries to the header's DodatkowyOpis, one per position and delivery, taking them from
 * the position's reservation deliveries and from stored position deliveries.
 * GetOwnFieldsWithValuesFromDocument turns document and position custom field values into
 * additional description entries, but only for the fields that GetKsefCustomFields reads from the
 * KSeF settings tables. GetInvoiceType starts from the template mapping for the base type and lets
 * later checks override it, so the last matching rule wins.
 */
using AutoMapper;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.ApplicationLayer.Server;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Company.Interfaces;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.ApplicationLayer.Repositories;
using PrilaDex.Handel.BusinessLayer.Data;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using PrilaDex.Subjects.Interfaces.Metadata.DTO;
using Symfonia.PL.Common.eArchive.DTO;
using PrilaDex.Common.Platform.Scripting.Base.ModuleLoaders;
using Symfonia.PL.Common.eArchive.DTO.FA3;
using System;
using System.Linq;
using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.Consts;
using SaleDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
	public partial class EArchiveInvoiceV3Service : IEArchiveInvoiceService
	{
		/// <summary>
		/// Returns without changes for null arguments, for documents that are not SaleDocument, and
		/// when the resolved method is DontUse.
		/// </summary>
		private void SetPositionsDeliveries(NaglowekV3 header, TradeBaseDocument tradeBaseDocument)
		{
			if (header is null || tradeBaseDocument is null)
			{
				return;
			}
		
			if (tradeBaseDocument is SaleDocument == false)
			{
				return;
			}
		
			var positionsDeliveryMethod = KsefAdditionalSettingsDeliveryNamesEnum.DontUse;
		
			// A per-document additional-info record takes precedence over the global
			// PositionsDelivery setting, whose SettingSelector is cast to the enum.
			var additionalInfo = _ksefAdditionalInfoRepository.GetAdditionalInfoByDocumentId(tradeBaseDocument.Id.Value);
			if (additionalInfo != null)
			{
				positionsDeliveryMethod = additionalInfo.DeliveryNamesForKsef;
			}
			else
			{
				positionsDeliveryMethod = (KsefAdditionalSettingsDeliveryNamesEnum)_ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.PositionsDelivery).SettingSelector;
			}
		
			if (positionsDeliveryMethod == KsefAdditionalSettingsDeliveryNamesEnum.DontUse)
			{
				return;
			}
		
			// Stored position deliveries are loaded only when a related document has
			// FA3TypPrzekazanejWartosci symbol "1". Otherwise the list stays null, and it is read
			// only under the same flag.
			var isUOORecognized = tradeBaseDocument.RelatedDocuments.GetItems<RelatedDocumentLight>().Any(rh => rh.FA3TypPrzekazanejWartosci != null && rh.FA3TypPrzekazanejWartosci.Symbol != null && rh.FA3TypPrzekazanejWartosci.Symbol.Value == "1");
		
			System.Collections.Generic.IEnumerable<SalePositionsDeliveriesEntity> deliveriesFromLocationToTrader = null;
			if (isUOORecognized)
			{
				deliveriesFromLocationToTrader = _salePositionsDeliveriesRepository.GetSalePositionsDeliveries(tradeBaseDocument.Id.Value);
			}
		
			var rows = new List<DeliveryInfo>();
			// When UserOrdinalNumber is null, positionNumber keeps the previous position's number,
			// or 0 for the first position. int.Parse throws on non-numeric text.
			int positionNumber = 0;
			foreach (TradeBasePosition position in tradeBaseDocument.DocumentPositions.GetItems<TradeBasePosition>())
			{				
				if (position.UserOrdinalNumber.Value != null)
				{
					positionNumber = int.Parse(position.UserOrdinalNumber.Value);
				}
		
				foreach (ReservationDelivery deliveryFromTraders in position.ReservationsDelivery.GetItems<ReservationDelivery>())
				{
					// A missing delivery or delivery name still adds a row, with an empty name.
					InsertDeliveryInfo(rows, positionNumber, deliveryFromTraders?.Delivery?.Name.Value ?? string.Empty);
				}
		
				if (isUOORecognized)
				{
					// Stored deliveries are matched to the position by Guid.
					foreach (SalePositionsDeliveriesEntity deliveryFromLocationToTrader in deliveriesFromLocationToTrader.Where(dfl => dfl.Guid == position.Guid.Value))
					{
						InsertDeliveryInfo(rows, positionNumber, deliveryFromLocationToTrader.DeliveryName);
					}
				}
			}
		
			// Example: rows (2,"B"), (1,"Z"), (2,"A") sort to (1,"Z"), (2,"A"), (2,"B").
			// DistinctDeliveries keeps all three. Any other non-DontUse method keeps the first per
			// position: (1,"Z"), (2,"A").
			List<DeliveryInfo> orderedRows = rows.OrderBy(r => r.PositionOrdinalNumber).ThenBy(r => r.DeliveryName).ToList();
			List<DeliveryInfo> deliveriesInfo = positionsDeliveryMethod == KsefAdditionalSettingsDeliveryNamesEnum.DistinctDeliveries
				? orderedRows
				: orderedRows.GroupBy(r => r.PositionOrdinalNumber).Select(r => r.First()).ToList();
		
			if (deliveriesInfo.Count > 0)
			{
		        if (header.DodatkowyOpis == null)
		        {
		            header.DodatkowyOpis = new List<DodatkowyOpisPolaV3>();
		        }
				foreach (var deliveryInfo in deliveriesInfo)
				{
					// The row number is the position number as text, and the value is cut to its
					// first 256 characters.
					header.DodatkowyOpis.Add(new DodatkowyOpisPolaV3
					{
						NrWiersza = deliveryInfo.PositionOrdinalNumber.ToString(), 
						Klucz = "Dostawa", 
						Wartosc = deliveryInfo.DeliveryName.Length > 256 ? deliveryInfo.DeliveryName.Substring(0, 256) : deliveryInfo.DeliveryName,
					});
				}
			}
		}

		/// <summary>
		/// Header fields get no NrWiersza, while position fields carry the ordinal of the matching
		/// invoice row. Read-only definitions, fields not configured for KSeF, and blank values are
		/// skipped in both parts.
		/// </summary>
		private List<DodatkowyOpisPolaV3> GetOwnFieldsWithValuesFromDocument(List<WierszV3> rows, SaleBaseDocument document)
		{
		    var fields = new List<DodatkowyOpisPolaV3>();

		    if (document == null)
                return fields;

            #region Nagłówek
		    var prototype = document.GetCustomFieldsDefinitions();

            var settings = GetKsefCustomFieldsForSaleDocument();

		    foreach (CustomFieldDefinition definition in prototype)
		    {
		        if (definition.IsReadOnly)
		            continue;

		        // Configured fields are matched to definitions by Id, which the SQL query fills
		        // from DimensionsId.
		        var field = settings.FirstOrDefault(x => x.Id == definition.Id);

		        if (field == null)
		            continue;

		        string value = document.GetCustomFieldValueBySymbol(definition.Symbol, true)?.ToString();

		        if (string.IsNullOrWhiteSpace(value))
		            continue;

		        fields.Add(new DodatkowyOpisPolaV3 { Klucz = field.SymbolToKsef, Wartosc = value });
		    }
            #endregion

            #region Wiersze
            settings = GetKsefCustomFieldsForSaleDocumentItems();

		    IList<CustomFieldDefinition> itemPrototype = null;

            foreach (var position in document.DocumentPositions.GetItems<BasePosition>())
                {
		        // Set elements and positions that IsPositionToOmit rejects are skipped, so no
		        // fields are produced for them.
		        if (position.IsElementOfSet.Value || IsPositionToOmit(document.IsCorrection.Value, position, true))
		            continue;

		        // Definitions are read once, from the first position that is not skipped, and
		        // reused for every later position.
		        itemPrototype ??= position.GetCustomFieldsDefinitions();

		        foreach (CustomFieldDefinition definition in itemPrototype)
		        {
		            if (definition.IsReadOnly)
		                continue;

		            var field = settings.FirstOrDefault(x => x.Id == definition.Id);

		            if (field == null)
		                continue;

		            string value = position.GetCustomFieldValueBySymbol(definition.Symbol, true)?.ToString();

		            if (string.IsNullOrWhiteSpace(value))
		                continue;

		            // The ordinal is looked up in the already built invoice rows by the position's
		            // Guid.
		            var ordinal = GetOridinalNumberFromInvoicePosition(position.Guid.Value, rows);

		            fields.Add(new DodatkowyOpisPolaV3
		            {
		                NrWiersza = ordinal,
		                Klucz = field.SymbolToKsef,
		                Wartosc = value
                    });
		        }
            }
            #endregion


            return fields;
		}

        private IList<KsefCustomFieldDto> GetKsefCustomFieldsForSaleDocument()
        {
            return GetKsefCustomFields(PrilaDex.Handel.Interfaces.Consts.Clasifications.SaleDocumentsAdditionalFieldsClasificationDefinitionGuid);
        }

        private IList<KsefCustomFieldDto> GetKsefCustomFieldsForSaleDocumentItems()
        {
            return GetKsefCustomFields(PrilaDex.Handel.Interfaces.Consts.Clasifications.SaleDocumentsPositionsAdditionalFieldsClasificationDefinitionGuid);
        }

        /// <summary>
        /// Returns the dimension Id and SymbolToKsef for dimensions that are active (DimActive = 1)
        /// and flagged SendToKsef under the given classification definition. The Guid fills the {0}
        /// placeholder through SqlQuery, and ToList materializes the results before the context is
        /// disposed.
        /// </summary>
        private IList<KsefCustomFieldDto> GetKsefCustomFields(Guid classificationDefGuid)
        {
            using (var context = tradeDbContextFactory.Create())
            {
                const string sql = @"
SELECT cdims.DimensionsId AS Id, s.SymbolToKsef
FROM HM.KSefSettings_STClasificationDims s
INNER JOIN SSCommon.STClasificationDims cdims ON cdims.Guid = s.ClasificationDimsGuid
INNER JOIN SSCommon.STClasificationsDef cdef ON cdef.Id = cdims.ClasificationsDefId
WHERE cdef.Guid = {0} AND cdims.DimActive = 1 AND s.SendToKsef = 1";

                return context.Database
                    .SqlQuery<KsefCustomFieldDto>(sql, classificationDefGuid)
                    .ToList();
            }
        }

        /// <summary>
        /// Example: for an advance base type with a settlement present, isCorrection false,
        /// czyKoncowa 0 and CzyKorektaKoncowejFaktury true, the type becomes ROZLICZENIE and then
        /// KOREKTA_ROZLICZENIA.
        /// </summary>
        private string GetInvoiceType(short baseType, bool advanceInvoiceSettlementExitst, bool isCorrection)
        {
            string invoiceType = mapper.GetSaleDocumentTemplateToKsefMapping(baseType);

            if (advanceInvoiceSettlementExitst)
            {
                invoiceType = isCorrection 
                    ? RodzajFaktury.KOREKTA_ROZLICZENIA.ToString() 
                    : RodzajFaktury.ROZLICZENIE.ToString();
            }

            if (mapper.IsAdvanceInvoice(baseType))
            {
                // This check reads xDokument rather than the parameters, so that state must be set
                // before the call.
                if (xDokument.czyKoncowa != 0)
                {
                    invoiceType = RodzajFaktury.ROZLICZENIE.ToString();
                }

                if (CzyKorektaKoncowejFaktury())
                {
                    invoiceType = RodzajFaktury.KOREKTA_ROZLICZENIA.ToString();
                }
            }

            return invoiceType;
        }
    }
}
