/*
 * Helpers for building an e-archive invoice: they check whether the loaded document corrects a
 * final invoice, choose the city of issue, and collect external release references according to a
 * stored KSeF additional setting. GetInventoryDocuments reads that setting once and hands off to
 * one of three collectors, each of which returns an empty list rather than null when nothing
 * applies. The correction check shares the xDokumentSpKorygowany field, which it loads on first
 * use and reuses on later calls. HasJPKDocumentMarker tests a comma-separated marker string for an
 * exact entry.
 */
#pragma warning disable

using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using SaleDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV3Service : IEArchiveInvoiceService
    {
        /// <summary>
        /// Returns true only when the current document is a correction and the document it corrects
        /// has a positive id and a non-zero czyKoncowa flag.
        /// </summary>
        private bool CzyKorektaKoncowejFaktury()
        {
            if (xDokument.czyKorekta != 0)
            {
                // The corrected document is cached in the field, so once it is set it is not
                // reloaded, even if xDokument.idKorygowany later changes.
                if (xDokumentSpKorygowany == null)
                {
                    xDokumentSpKorygowany = xFactory.NewObject("BDokumentSp");
                    xDokumentSpKorygowany.Load($"id={xDokument.idKorygowany}");
                }

                // The id check is required alongside the flag, so a corrected document whose id is
                // zero or negative gives false.
                if (xDokumentSpKorygowany.id > 0 && xDokumentSpKorygowany.czyKoncowa != 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The department city takes precedence. A null or empty department city falls back to the
        /// company address city, so a document without a department always gets the company city.
        /// </summary>
        private string GetIssueCity(TradeBaseDocument tradeBaseDocument, CompanyData companyData)
        {
            string issueCity = string.Empty;

            if (tradeBaseDocument.DepartmentId != null)
            {
                issueCity = departmentRepository.GetById(tradeBaseDocument.DepartmentId.Value).DepartmentCity;
            }

            if (string.IsNullOrEmpty(issueCity))
            {
                issueCity = companyData.Address.City;
            }

            return issueCity;
        }

        /// <summary>
        /// Returns at most one value: the invoice's own custom field whose id matches the setting.
        /// The list is empty when there is no id, no matching definition that is not read-only, or
        /// the value is blank.
        /// </summary>
        private List<string> GetExternalReleasesBySetting_SendNumberAndDateFromInvoiceFields(TradeBaseDocument tradeBaseDocument, int? customFieldId)
        {
            List<string> result = new List<string>();

            if (!customFieldId.HasValue)
            {
                return result;
            }
            
            CustomFieldDefinition customFieldDefinition = tradeBaseDocument.GetCustomFieldsDefinitions().FirstOrDefault(d => d.Id == customFieldId && !d.IsReadOnly);
            if (customFieldDefinition == null)
            {
                return result;
            }

            // A null field value yields null here and is then treated as blank.
            string customFieldValue = tradeBaseDocument.GetCustomFieldValueBySymbol(customFieldDefinition.Symbol)?.ToString();

            if (string.IsNullOrWhiteSpace(customFieldValue))
            {
                return result;
            }
            
            result.Add(customFieldValue);
            
            return result;
        }

        /// <summary>
        /// Collects the values of the given custom field from the WZ documents found among the
        /// related documents. The values keep the order in which the service returns the tuples.
        /// </summary>
        private List<string> GetExternalReleasesBySetting_SendNumberAndDateFromForeginOrderFields(TradeBaseDocument tradeBaseDocument, int? customFieldId)
        {
            List<string> result = new List<string>();

            var relatedDocuments = tradeBaseDocument.RelatedDocuments.GetItems<RelatedDocumentLight>(RelatedDocumentLight.Props);
            if(relatedDocuments?.Any() ?? false)
            {
                var wzTuples = _ksefRelatedDocumentsOwnFieldsService
                    .GetOrderedWZListFromRelatedDocuments(relatedDocuments, 1000);

                if (!wzTuples.Any())
                {
                    return result;
                }

                var wzIds = wzTuples.Select(x => x.Item1).ToList();

                // Only the ids (Item1) are passed on. The values are not checked for blanks,
                // unlike in the invoice-field collector.
                var customValues = _ksefRelatedDocumentsOwnFieldsService.GetWarehouseDocumentCustomFieldValues(wzIds, customFieldId);

                // A null answer from the service falls back to the empty list.
                return customValues?.Select(x => x.DimValue).ToList() ?? result;
            }

            return result;
        }

        /// <summary>
        /// Returns the text part (Item2) of each ordered WZ tuple, cut to 256 characters. For
        /// example, a 300-character entry keeps its first 256 characters.
        /// </summary>
        private List<string> GetExternalReleasesBySetting_SendRelatedExternalReleases(TradeBaseDocument tradeBaseDocument)
        {
            List<string> result = new List<string>();

            var relatedDocuments = tradeBaseDocument.RelatedDocuments.GetItems<RelatedDocumentLight>(RelatedDocumentLight.Props);
            if (relatedDocuments != null && relatedDocuments.Any())
            {
                var formattedExternalReleases = _ksefRelatedDocumentsOwnFieldsService
                    .GetOrderedWZListFromRelatedDocuments(relatedDocuments, 1000);

                foreach (var externalRelease in formattedExternalReleases)
                {
                    const int maxExternalReleaseLength = 256;
                    // For a null Item2 the comparison is false, so the null is added to the list
                    // as it is.
                    var limitedExternalRelease = externalRelease.Item2?.Length > maxExternalReleaseLength ? externalRelease.Item2.Substring(0, maxExternalReleaseLength) : externalRelease.Item2;
                    result.Add(limitedExternalRelease);
                }
            }

            return result;
        }

        /// <summary>
        /// Only sale documents yield entries. Any other document type gets an empty list.
        /// </summary>
        private List<string> GetInventoryDocuments(TradeBaseDocument tradeBaseDocument)
        {
            var result = new List<string>();
            if (!(tradeBaseDocument is SaleDocument saleDocument))
            {
                return result;
            }

            var ksefSetting25 = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.SalesInvoicesRelatedDocumentsExternalReleases);
            // When no setting is stored, the selector falls back to 0 and goes to whichever case
            // has that value, or to default.
            switch ((KsefAdditionalSettingsExternalReleasesRelatedDocumentsEnum)(ksefSetting25?.SettingSelector ?? default))
            {
                case KsefAdditionalSettingsExternalReleasesRelatedDocumentsEnum.DoNotSend:
                    return result;
                case KsefAdditionalSettingsExternalReleasesRelatedDocumentsEnum.UseFromRelatedOrders:
                    return GetExternalReleasesBySetting_SendRelatedExternalReleases(tradeBaseDocument);
                case KsefAdditionalSettingsExternalReleasesRelatedDocumentsEnum.UseFromExternalOrder:
                    // This option reads SettingUserValue, while the foreign order option below
                    // reads SettingUserValue2.
                    return GetExternalReleasesBySetting_SendNumberAndDateFromInvoiceFields(tradeBaseDocument, ksefSetting25?.SettingUserValue);
                case KsefAdditionalSettingsExternalReleasesRelatedDocumentsEnum.UseFromForeginInvoiceOrder:
                    return GetExternalReleasesBySetting_SendNumberAndDateFromForeginOrderFields(tradeBaseDocument, ksefSetting25?.SettingUserValue2);
                default:
                    return result;
            }
        }

        /// <summary>
        /// Check if string contains marker
        /// </summary>
        /// <param name="marker">marker to look for</param>
        /// <param name="jpkV7">jpkV7 contains markers in string for example "TT_WEW:3/J,WEW_TTM:7/XF"</param>
        bool HasJPKDocumentMarker(string marker, string jpkV7)
        {
            // we should get false for marker "J" and jpkv7 "D:3/PG,J:2/ZK" even though the string contains "J".
            // we add comas before and after to check only this type of marker so "J:" marker will return false as
            // marker name is different.
            return ("," + jpkV7.ToLower() + ",").Contains("," + marker.ToLower() + ",");
        }
    }
}
