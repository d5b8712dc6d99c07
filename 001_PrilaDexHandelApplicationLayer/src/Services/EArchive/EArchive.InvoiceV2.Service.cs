/*
 * Works out two values for an invoice in the e-archive service: its invoice kind string and its
 * city of issue. GetInvoiceType starts from the mapper's translation of the document's base type
 * and may replace it with ROZ or KOR_ROZ. CzyKorektaKoncowejFaktury loads the corrected document
 * into the shared field xDokumentSpKorygowany on first use and reuses it afterwards. GetIssueCity
 * prefers the department's city over the company's.
 */
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.Interfaces.Repositories.Departments;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Common.Application;
using PrilaDex.Common.Interfaces.CommonServices;
using PrilaDex.Common.Interfaces.Options;
using PrilaDex.Common.Subjects.AddressAndOffices.Interfaces;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.OutsideAPIConstants;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using PrilaDex.Handel.Interfaces.Stores;
using PrilaDex.Subjects.Interfaces.Menagers;
using Symfonia.Common.Clasifications.Data;
using Symfonia.PL.Common.eArchive.API.DTO.Biling;
using Symfonia.PL.Common.eArchive.API.Services;
using Symfonia.PL.Common.eArchive.DTO;
using Symfonia.PL.Vindication.ApplicationLayer.Consts;
using System;
using AutoMapper;
using ApplicationSingleton = PrilaDex.Common.Application.ApplicationSingleton;
using TypeOfLocation = PrilaDex.Handel.Interfaces.Services.KSeF.TypeOfLocation;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV2Service : IEArchiveInvoiceService
    {
        private string GetInvoiceType(short baseType, bool advanceInvoiceSettlementExitst, bool isCorrection)
        {


            string result = mapper.GetSaleDocumentTemplateToKsefMapping(baseType);

            //gdy faktura rozlicza towary zakupiona na fakturze zaliczkowej to nie koryguj faktury zaliczkowej tylko jest typ ROZ
            if (advanceInvoiceSettlementExitst)
            {
                // An existing advance settlement overrides the mapped kind, with corrections
                // getting KOR_ROZ.
                result = isCorrection ? RodzajFaktury.KOR_ROZ.ToString() : RodzajFaktury.ROZ.ToString();
            }
            //jesli faktura zaliczkowa - ok
            if (mapper.IsAdvanceInvoice(baseType))
            {
                // This check runs after the settlement check, so for advance-type documents it can
                // overwrite that result.
                if (xDokument.czyKoncowa != 0)
                {
                    result = RodzajFaktury.ROZ.ToString();
                }

                // Runs last, so KOR_ROZ wins when both hold. For example, an advance-type document
                // with czyKoncowa = 1 that also corrects a final invoice ends as KOR_ROZ.
                if (CzyKorektaKoncowejFaktury())
                {
                    result = RodzajFaktury.KOR_ROZ.ToString();
                }
            }
            return result;
        }
        /// <summary>
        /// Zwraca prawdę w sytuacji,gdy dokument korygowany przez bieżący dokument jest fakturą końcową (czyKoncowa!=0).
        /// </summary>
        /// <returns></returns>
        private bool CzyKorektaKoncowejFaktury()
        {
            // Only correction documents look up the corrected document; any other document returns
            // false.
            if (xDokument.czyKorekta != 0)
            {
                // The corrected document is loaded only while the field is null, and later calls
                // reuse it.
                if (xDokumentSpKorygowany == null)
                {
                    xDokumentSpKorygowany = xFactory.NewObject("BDokumentSp");
                    xDokumentSpKorygowany.Load($"id={xDokument.idKorygowany}");
                }
                // A non-positive id is treated as no corrected document found.
                if (xDokumentSpKorygowany.id > 0 && xDokumentSpKorygowany.czyKoncowa != 0)
                    return true;
            }
            return false;
        }

        private string GetIssueCity(TradeBaseDocument tradeBaseDocument, CompanyData companyData)
        {
            string issueCity = "";
            if (tradeBaseDocument.DepartmentId != null)
            {
                // Value is read only after the null check above.
                issueCity = departmentRepository.GetById(tradeBaseDocument.DepartmentId.Value).DepartmentCity;
            }
            // A null or empty department city falls back to the company's address city.
            if (String.IsNullOrEmpty(issueCity)) issueCity = companyData.Address.City;
            return issueCity;
        }
    }
}
