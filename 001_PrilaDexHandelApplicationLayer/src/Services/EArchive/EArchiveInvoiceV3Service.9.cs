/*
 * Builds the correction section (KorektaV3) of an e-archive invoice when the trade document is a
 * correction. GetCorrectedDocument loads each corrected document, adds its identifying data
 * through FillDaneFaKorygowanejV3, and checks with IsPodmiotChanged whether buyer or company data
 * differs between the corrected document and the correction. Differing party data is written into
 * Nabywca or Sprzedawca. For advance invoices it also fills the amount before correction and the
 * exchange rate.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Company.Interfaces;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Database.Interfaces;
using PrilaDex.Handel.ApplicationLayer.Helpers;
using PrilaDex.Handel.ApplicationLayer.Helpers.eArchive;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using Symfonia.Common.Subjects.DTO;
using Symfonia.PL.Common.eArchive.DTO;
using Symfonia.PL.Common.eArchive.DTO.FA3;
using Symfonia.PL.Common.eArchive.DTO.Payments;
using Symfonia.PL.Common.eArchive.Services;
using Symfonia.PL.Common.eArchive.Services.FA3Model;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.BusinessLayer.DTO;
using Symfonia.PL.Common.eArchive.IBusinessLayer.Services;
using PrilaDex.Handel.ApplicationLayer.Mappers.EArchive.v3;
using PrilaDex.Handel.ApplicationLayer.Helpers.TrackHistoryStamps;
using PrilaDex.Handel.ApplicationLayer.Mappers.EArchive;
using PrilaDex.Handel.Interfaces.Metadata;
using Symfonia.PL.Common.Business.GetSetConfigParameters;
using PrilaDex.Handel.BusinessLayer.Services.GetSetConfigParameters;
using Symfonia.Common.Defs.SOrder.EnumTypes;
using Symfonia.Common.Defs.Contractors.EnumTypes;
using PrilaDex.Handel.BusinessLayer.DTO.eArchive;
using Newtonsoft.Json;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive;

public partial class EArchiveInvoiceV3Service : IEArchiveInvoiceService
{
    private KorektaV3 GetCorrectedDocument(TradeBaseDocument tradeBaseDocument, bool viesTransaction, CompanyData buyerCompanyData,
           bool isInvoiceInNameOfSeller, ContractorJSTSellerDTO jstSellerData, InvoiceBoundEnumType invoiceBoundType)
    {
        // A document that is not a correction has no correction section, so the caller gets null.
        if (tradeBaseDocument.IsCorrection.Value == false)
        {
            return null;
        }

        bool isPodmiotChanged = false;
        bool isSellInvoice = invoiceBoundType == InvoiceBoundEnumType.Sell;
        // Buyer data as it stands on the correction itself, used as the reference for detecting a
        // changed buyer on the corrected documents.
        PodmiotV3 tradeBaseDocumentBuyerData = GetBuyer(tradeBaseDocument, viesTransaction, true);
        PodmiotV3 buyerData = null;

        TradeBaseDocument currentDocument = null;

        KorektaV3 model = new KorektaV3
        {
            FaKorygowana = new List<KorektaV3.DaneFaKorygowanejV3>(),
            PrzyczynaKorekty = tradeBaseDocument.CorrectionCause.Value,
            OkresFaKorygowanej = GetDocumentOwnFieldValue("JPK_OkresFaKorygowanej")?.ToString()
        };

        // Several corrected documents come from the KZ list; otherwise only the single
        // CorrectedDocumentId is used.
        if (xDokument.dokumentyKorygowaneKZ.Count > 0)
        {
            // The list is indexed from 1 through Count, so the bounds start at 1 and include
            // Count.
            for (int i = 1; i <= xDokument.dokumentyKorygowaneKZ.Count; i++)
            {
                // A fresh empty DTO is read on each pass; after the loop currentDocument holds the
                // last corrected document, which the company-data and advance steps below rely on.
                currentDocument = isSellInvoice ?
                        metadataDTOFactory.Empty<SaleDocument>() :
                        metadataDTOFactory.Empty<PurchaseDocument>();

                currentDocument.Read((int) xDokument.dokumentyKorygowaneKZ.Item(i).Id, null);

                // Comparison stops at the first corrected document whose buyer differs, so
                // buyerData keeps that document's buyer rather than a later one.
                if (isPodmiotChanged == false)
                {
                    buyerData = GetBuyer(currentDocument, buyerCompanyData, true);
                    isPodmiotChanged = IsPodmiotChanged(buyerData, tradeBaseDocumentBuyerData);
                }

                model.FaKorygowana.Add(FillDaneFaKorygowanejV3(currentDocument));
            }
        }
        else
        {
            currentDocument = isSellInvoice ?
                    metadataDTOFactory.Empty<SaleDocument>() :
                    metadataDTOFactory.Empty<PurchaseDocument>();

            // A missing corrected id becomes 0 through GetValueOrDefault.
            currentDocument.Read(tradeBaseDocument.CorrectedDocumentId.Value.GetValueOrDefault(), null);

            buyerData = GetBuyer(currentDocument, buyerCompanyData, true);
            isPodmiotChanged = IsPodmiotChanged(buyerData, tradeBaseDocumentBuyerData);

            model.FaKorygowana.Add(FillDaneFaKorygowanejV3(currentDocument));
        }

        // A changed counterparty goes to Nabywca for sales and to Sprzedawca for purchases,
        // because the contractor is on the opposite side in each case.
        if (isPodmiotChanged)
        {
            if (isSellInvoice)
            {
                model.Nabywca = buyerData;
            }
            else
            {
                model.Sprzedawca = buyerData;
            }
        }

        // Company data is taken as of the corrected document's issue date and again, below, as of
        // the correction's issue date, so changes to the company's own data between the two dates
        // can be detected.
        var companyData = companyDataService.GetCompanyData(currentDocument?.IssueDate.Value ?? tradeBaseDocument.IssueDate.Value.GetValueOrDefault());

        // VIES status is evaluated separately against each company snapshot, since it depends on
        // the company data passed in.
        bool currentCompanyViesTransaction = IsViesTransaction(currentDocument.ContractorId.Value, companyData);

        var actualCompanyData = companyDataService.GetCompanyData(tradeBaseDocument.IssueDate.Value.GetValueOrDefault());
        bool actualViesTransaction = IsViesTransaction(currentDocument.ContractorId.Value, actualCompanyData);

        if (isSellInvoice)
        {
            PodmiotV3 currentSalerData = GetSellerForSaleDocument(companyData, currentCompanyViesTransaction,
                 isInvoiceInNameOfSeller, jstSellerData);

            PodmiotV3 actualSalerData = GetSellerForSaleDocument(actualCompanyData, actualViesTransaction,
               isInvoiceInNameOfSeller, jstSellerData);

            // This reuses the flag; the buyer result was already applied above, so overwriting it
            // here is harmless.
            isPodmiotChanged = IsPodmiotChanged(actualSalerData, currentSalerData);

            if (isPodmiotChanged)
            {
                // For sales the company is the seller, so its earlier data is recorded as
                // Sprzedawca.
                model.Sprzedawca = currentSalerData;
            }
        }
        else
        {
            PodmiotV3 tradeBaseDocumentSaler = GetSeller(companyData, currentCompanyViesTransaction, isSellInvoice);
            PodmiotV3 actualSaler = GetSeller(actualCompanyData, actualViesTransaction, isSellInvoice);

            isPodmiotChanged = IsPodmiotChanged(actualSaler, tradeBaseDocumentSaler);

            if (isPodmiotChanged)
            {
                // For purchases the company is the buyer, so its data from the corrected
                // document's date goes to Nabywca.
                model.Nabywca = tradeBaseDocumentSaler;
            }
        }

        if (mapper.IsNewAdvanceInvoice((int) tradeBaseDocument.BaseType.Value) || mapper.IsAdvanceInvoice((int) tradeBaseDocument.BaseType.Value))
        {
            if (currentDocument is not null)
            {
                // The pre-correction amount is the last corrected document's gross value plus the
                // total returned by the repository for this advance invoice and correction; for
                // example, 1000 gross plus -200 from an earlier correction gives 800.
                var value = currentDocument.ValueGross.Value + _relatedAdvanceInvoiceRepository.GetAdvanceInvoiceCorrectionsTotalBeforeCurrent(currentDocument.Id.Value, tradeBaseDocument.Id.Value);
                model.KwotaPrzedKorektaFakturyZaliczkowej = value;

                if (!string.IsNullOrEmpty(currentDocument.Currency.Value))
                {
                    // Only foreign-currency documents get a rate. A rate from an earlier
                    // correction takes precedence over the document's own rate.
                    var previousCorrectionRate = _relatedAdvanceInvoiceRepository.GetPreviousAdvanceCorrectionExchangeRate(currentDocument.Id.Value, tradeBaseDocument.Id.Value);
                    var exchangeRate = previousCorrectionRate ?? currentDocument.ExchangeRate.Value;

                    if (exchangeRate.HasValue)
                    {
                        // The rate is passed to NormalizeScale with bounds 2 and 4.
                        model.KursWalutyKorektyFakturyZaliczkowej = NormalizeScale(exchangeRate.Value, 2, 4);
                    }
                }
            }
        }

        return model;
    }

    private KorektaV3.DaneFaKorygowanejV3 FillDaneFaKorygowanejV3(TradeBaseDocument correctedDocument)
    {
        // With a KSeF number, the KSeF issue date and number identify the corrected invoice.
        // Otherwise the local issue date is used and the KSeF number is left null.
        if (!string.IsNullOrEmpty(correctedDocument.NumberKsef.Value))
        {
            return new KorektaV3.DaneFaKorygowanejV3
            {
                DataWystFaKorygowanej = correctedDocument.DataWystawieniaKsef.Value.Value,
                NrFaKorygowanej = correctedDocument.DocumentNumber.Value,
                NrKSeFFaKorygowanej = correctedDocument.NumberKsef.Value.ToString()
            };
        }
        else
        {
            return new KorektaV3.DaneFaKorygowanejV3
            {
                DataWystFaKorygowanej = correctedDocument.IssueDate.Value.GetValueOrDefault(),
                NrFaKorygowanej = correctedDocument.DocumentNumber.Value,
                NrKSeFFaKorygowanej = null
            };
        }
    }

    /// <summary>
    /// Fixes T to PodmiotV3 for the party comparisons above.
    /// </summary>
    private bool IsPodmiotChanged(PodmiotV3 podmiot1, PodmiotV3 podmiot2)
        => IsPodmiotChanged<PodmiotV3>(podmiot1, podmiot2);

    /// <summary>
    /// Parties are compared by their JSON serialization, so a difference in any serialized property
    /// counts as a change. Two null parties both serialize to "null" and count as unchanged.
    /// </summary>
    private bool IsPodmiotChanged<T>(T podmiot1, T podmiot2)
    {
        string dayne1 = JsonConvert.SerializeObject(podmiot1);
        string dayne2 = JsonConvert.SerializeObject(podmiot2);

        return !dayne1.Equals(dayne2);
    }
}
