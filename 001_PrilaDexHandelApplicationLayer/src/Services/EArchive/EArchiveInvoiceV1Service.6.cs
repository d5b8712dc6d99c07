/*
 * Builds the header of an e-archive invoice from a sale document record: it sets the invoice kind,
 * dates, currency, number, gross amount, the FP and TP markers, advance invoice numbers, issue
 * city and inventory documents. GetInvoiceType picks the invoice kind, and AssignNaglowek uses it
 * when it fills the header.
 */
using AutoMapper;
using Newtonsoft.Json;
using PrilaDex.Common.Application.i18n.Base;
using PrilaDex.Common.Metadata.API;
using PrilaDex.Databases.Services;
using PrilaDex.Dictionaries.Internals;
using PrilaDex.Dimensioning.Services;
using PrilaDex.Handel.ApplicationLayer.Commands;
using PrilaDex.Handel.ApplicationLayer.i18n;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.ApplicationLayer.Services.CommercialDocumentService;
using PrilaDex.Handel.ApplicationLayer.Services.DocumentProcesing;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.DBO.Documents.Advance;
using PrilaDex.Handel.Interfaces.ListSource.CommercialDocument;
using PrilaDex.Handel.Interfaces.ListSource.CommercialDocumentItem;
using PrilaDex.Handel.Interfaces.ListSource.Input;
using PrilaDex.Handel.Interfaces.ListSource.Lookup;
using PrilaDex.Handel.Interfaces.ListSource.Output;
using PrilaDex.Handel.Interfaces.Managers;
using PrilaDex.Handel.Interfaces.Services.Contractors;
using PrilaDex.Handel.Interfaces.Services.DocumentProcesing;
using PrilaDex.Handel.Interfaces.Services.InventoryLevel;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using PrilaDex.Handel.Interfaces.Services.Products;
using PrilaDex.Handel.Interfaces.ST2.Objects;
using Symfonia.PL.Common.eArchive.Base;
using Symfonia.PL.Common.eArchive.DTO;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV1Service : IEArchiveInvoiceService
    {
        private void AssignNaglowek(Faktura invoice, SaleDocumentDBO saleDocumentDTO)
        {
            // A new header object is assigned each time, so any header already on the invoice is
            // replaced. A null or empty currency becomes "PLN". Advance invoice numbers are filled
            // only when xDokumentSp.czyKoncowa is non-zero or CzyKorektaKoncowejFaktury returns
            // true; otherwise the field stays null.
            invoice.Naglowek = new Naglowek
            {
                RodzajFaktury = GetInvoiceType(saleDocumentDTO.BaseType),
                DataWystawienia = saleDocumentDTO.IssueDate.Value,
                DataDostawy = saleDocumentDTO.OperationDate.Value,
                KodWaluty = string.IsNullOrEmpty(saleDocumentDTO.Currency) ? "PLN" : saleDocumentDTO.Currency,
                Numer = saleDocumentDTO.DocumentNumber,
                KwotaBrutto = saleDocumentDTO.ValueGrossInCurrency,
                FP = HasJPKDocumentMarker("FP", saleDocumentDTO.JpkV7),
                TP = HasJPKDocumentMarker("TP", saleDocumentDTO.JpkV7),
                NrFaZaliczkowej = (xDokumentSp.czyKoncowa != 0) || (CzyKorektaKoncowejFaktury() == true) ? GetAdvanceInvoices() : null,
                MiejsceWystaw = GetIssueCity(saleDocumentDTO),
                WZ = GetInventoryDocuments(saleDocumentDTO.Id)
            };

            // The description is added only when it is non-empty, as a single entry under the key
            // "Opis".
            if (!string.IsNullOrEmpty(saleDocumentDTO.Description))
                invoice.Naglowek.DodatkowyOpis = new List<DodatkowyOpisType>() { new DodatkowyOpisType() { Key = "Opis", Value = saleDocumentDTO.Description } };
       
        }

        /// <summary>
        /// The kind starts from the template mapping for baseType and changes only when the mapper
        /// reports an advance invoice.
        /// </summary>
        private string GetInvoiceType(short baseType)
        {
            string result = mapper.GetSaleDocumentTemplateToKsefMapping(baseType);
            if (mapper.IsAdvanceInvoice(baseType))
            {
                if (xDokumentSp.czyKoncowa != 0)
                    result = RodzajFaktury.ROZ.ToString();
                // This check runs after the czyKoncowa check, so when both hold the result is
                // KOR_ROZ, not ROZ.
                if (CzyKorektaKoncowejFaktury())
                    result = RodzajFaktury.KOR_ROZ.ToString();
            }
            // For a type that is not an advance invoice, this returns the mapped value unchanged.
            return result;
        }
    }
}
