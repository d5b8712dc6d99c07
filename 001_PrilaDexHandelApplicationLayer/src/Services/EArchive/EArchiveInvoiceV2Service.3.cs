/*
 * Builds the list of inventory document numbers that a sale document references, for use when the
 * invoice is sent to the e-archive. The list is built only when the FA3TypIDocuments setting
 * selects it. Related inventory documents that are outside the buffer are ordered by date, then
 * issue order, then number. The list is capped in count and each number is cut to a maximum
 * length. A helper also checks whether a comma-separated JPK marker list contains a given marker,
 * ignoring case.
 */
using Microsoft.Extensions.Logging;
using PrilaDex.Common.Messaging.Actions;
using PrilaDex.CommonDocuments.DAL;
using PrilaDex.CommonDocuments.Definitions;
using PrilaDex.Company.Interfaces;
using PrilaDex.Company.Interfaces.Enums;
using PrilaDex.CommonDocuments.DAL.Extensions;
using PrilaDex.Dimensioning.Interfaces;
using PrilaDex.Dimensioning.Interfaces.Entities.DTOs;
using PrilaDex.Forte.Handel.DAL.Ext.Mapping;
using PrilaDex.Forte.Handel.DAL.Ext.Replacing;
using PrilaDex.Forte.Handel.DAL.Structures.Handel;
using PrilaDex.Handel.ApplicationLayer.Exceptions.EArchive;
using PrilaDex.Handel.ApplicationLayer.Helpers.EArchive;
using PrilaDex.Handel.ApplicationLayer.Helpers;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.ApplicationLayer.Interfaces.Repositories;
using PrilaDex.Handel.ApplicationLayer.KsefUPO;
using PrilaDex.Handel.ApplicationLayer.Mappers.DocumentMapper;
using PrilaDex.Handel.ApplicationLayer.Mappers.EArchive;
using PrilaDex.Handel.ApplicationLayer.Queries.Contractors.Meta;
using PrilaDex.Handel.ApplicationLayer.Services.EArchive.Configuration;
using PrilaDex.Handel.ApplicationLayer.Services.EArchive.Configuration.Service;
using PrilaDex.Handel.ApplicationLayer.Services.EArchive.Enums;
using PrilaDex.Handel.ApplicationLayer.Services.EArchive.Extensions;
using PrilaDex.Handel.ApplicationLayer.Services.EArchive.Helpers;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Metadata;
using PrilaDex.LockService.Interfaces;
using PrilaDex.OnlineLicencing.Definitions.Licence;
using PrilaDex.OnlineLicencing.Interfaces;
using PrilaDex.Platform.Scripting.Environment.Services;
using PrilaDex.Subjects.Interfaces.Entities.DTOs;
using PrilaDex.Users.Interfaces.DTO;
using Symfonia.Business.Cloud.DAL.Structures;
using Symfonia.Common.Clasifications.DictItems;
using Symfonia.Common.Defs;
using Symfonia.Common.Dictionaries;
using Symfonia.Common.Dictionaries.Ext.Counties;
using Symfonia.Common.Dictionaries.Reports;
using Symfonia.Common.Dimensions.Metadata;
using Symfonia.Common.Subjects.Enums;
using Symfonia.Common.Subjects.Metadata;
using Symfonia.PL.Common.eArchive.API.Api;
using Symfonia.PL.Common.eArchive.DTO.Credential;
using Symfonia.PL.Common.eArchive.DTO.Response;
using Symfonia.PL.Common.eArchive.DTO.Vat;
using Symfonia.PL.Common.eArchive.DTO.Vat.Invoice;
using PrilaDex.Handel.BusinessLayer.Documents.EArchive.Helpers;
using Symfonia.PL.Vindication.ApplicationLayer.Helpers;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.ApplicationLayer.Services.Documents;
using Symfonia.PL.Common.eArchive.DTO.Vat.Invoice.Draft;
using PrilaDex.HandelBLQueries.Contractors.Meta.Entities;
using Symfonia.PL.Common.eArchive.DTO.Vat.Invoice.Draft.Positions.Payments;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Repositories;
using PrilaDex.Handel.BusinessLayer.Structures.Ksef;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Interfaces.Helpers;
using PrilaDex.Handel.Core.Structures.EArchive;
using Symfonia.PL.Common.eArchive.DTO.Vat.Invoice.Draft.Positions.Payments.Single;
using Symfonia.PL.Vindication.ApplicationLayer;
using Symfonia.PL.Common.eArchive.DTO.Vat.Invoice.Send;
using PrilaDex.Common.Tools;
using PrilaDex.Common.Tools.Collections;
using PrilaDex.Common.Tools.Logging;
using PrilaDex.Handel.ApplicationLayer.Services.EArchive.Validators;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.RelatedDocument.Interfaces.Entities;
using Symfonia.PL.Common.eArchive.DTO.Vat.Invoice.Draft.Positions;
using SaleDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV2Service : IEArchiveInvoiceService
    {
        /// <summary>
        /// Returns an empty list, never null, whenever any precondition fails or no related
        /// inventory documents qualify.
        /// </summary>
        private List<string> GetInventoryDocuments(TradeBaseDocument tradeBaseDocument)
        {
            var inventoryDocuments = new List<string>();
            // Only sale documents can carry inventory document references; every other trade
            // document type yields an empty list.
            if (!(tradeBaseDocument is SaleDocument))
                return inventoryDocuments;
            var ksefAdditionalSetting = _ksefAdditionalSettingsRepository.GetBySettingType(
                KsefAdditionalSettingsEnum.FA3TypIDocuments);
            // A missing setting counts as selector 0, so the feature is off unless the setting
            // exists and its selector is exactly 1.
            if ((ksefAdditionalSetting?.SettingSelector ?? 0) != 1)
                return inventoryDocuments;
            // RelatedDocuments may be null, in which case the method falls through and returns the
            // empty list.
            var relatedDocuments = tradeBaseDocument.RelatedDocuments?.GetItems<RelatedDocumentLight>(RelatedDocumentLight.Props);
            if (relatedDocuments != null && relatedDocuments.Any())
            {
                // Buffered inventory documents are skipped. Distinct on the Id/Number/Date
                // projection collapses duplicate links to the same document.
                var documents = relatedDocuments.Where(d => d.DocumentTypeId == (int)DocumentTypeEnum.InventoryDocument && !d.InBuffer).Select(x => new { x.Id, x.Number, x.Date }).Distinct().ToList();
                if (documents != null && !documents.Any())
                    return inventoryDocuments;
                var id = documents.Select(x => x.Id).ToList();
                // Fetches the stored issue order for these ids. The inner join below keeps only
                // documents that have a matching order entry.
                var idSortOrders = _orderOfIssuedDocumentsRepository.GetByDocumentIdList(id, (short)DocumentTypeEnum.InventoryDocument);
                const int maxInventoryDocumentsInEntityFaWiersze = 1000;
                // Issue order breaks ties between documents with the same date, and the number
                // breaks any remaining ties. After sorting, only the first 1000 are kept.
                var inventoryDocumentsOrder = documents
                    .Join(idSortOrders, ro => ro.Id, od => od.Iddk, (ro, od) => new
                    {
                        ro.Id,
                        ro.Number,
                        ro.Date,
                        od.SortOrder
                    })
                    .OrderBy(x => x.Date)
                    .ThenBy(x => x.SortOrder)
                    .ThenBy(x => x.Number)
                    .Take(maxInventoryDocumentsInEntityFaWiersze).ToList();
                const int maxInventoryDocumentNumberLength = 256;
                foreach (var inventoryDocumentOrder in inventoryDocumentsOrder)
                    {
                        // For example, a 300-character number is cut to its first 256 characters.
                        // A null number fails the length comparison and is added as null.
                        var txt = inventoryDocumentOrder.Number?.Length > maxInventoryDocumentNumberLength
                            ? inventoryDocumentOrder.Number.Substring(0, maxInventoryDocumentNumberLength)
                            : inventoryDocumentOrder.Number;
                        inventoryDocuments.Add(txt);
                    }
            }

            return inventoryDocuments;
        }

        /// <summary>
        /// Expects jpkV7 as a comma-separated list of markers and a non-null marker.
        /// </summary>
        private bool HasJPKDocumentMarker(string marker, string jpkV7)
        {
            // Wrapping both values in commas makes only whole entries match. For example, jpkV7
            // "MPP,TP" gives ",mpp,tp,", which contains ",tp," for marker "tp". Marker "p" does
            // not match, because ",p," does not appear.
            return ("," + jpkV7.ToLower() + ",").Contains("," + marker.ToLower() + ",");
        }
    }
}
