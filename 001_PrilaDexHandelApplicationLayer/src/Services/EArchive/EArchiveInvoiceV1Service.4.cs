/*
 * Builds parts of an e-archive invoice from a sale document: negated copies of invoice rows for
 * storno, the annotations block (cash method, self-billing, reverse charge, split payment,
 * exemptions, triangular transaction, margin procedure) and the payment block. Several annotation
 * values are read from the document's own classification fields, held in saleDocumentOwnFields,
 * the kind of dictionary GetDocumentOwnFields returns, and looked up by name through
 * GetDocumentOwnFieldValue. If that field is null, every lookup yields null and those annotations
 * stay false or empty. Payment status compares the amount still to pay with the gross value in
 * currency.
 */
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.BusinessLayer;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.BusinessLayer.Services;
using Symfonia.PL.Common.eArchive.DTO;
using static Symfonia.PL.Common.eArchive.DTO.Platnosc;
using Symfonia.PL.Common.eArchive.DTO.Sprzedawca;
using System;
using System.Collections.Generic;
using System.Linq;
using Wiersz = Symfonia.PL.Common.eArchive.DTO.Wiersz;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    /// <summary>
    /// Service implementation for eArchiveInvoice Version 1
    /// </summary>
    public partial class EArchiveInvoiceV1Service : IEArchiveInvoiceService
    {
        private Wiersz GetInvoiceRowStorno(Wiersz invoiceRow)
        {
            // Multiplier applied to the six amount and price fields below, so a row with
            // WartoscNetto 100 becomes -100; other fields keep their copied values.
            var binary = -1;

            // storno non-cancelled document
            var correctionInvoiceRow = invoiceRow.Copy();
            correctionInvoiceRow.KwotaAkcyzy *= binary;
            correctionInvoiceRow.WartoscBrutto *= binary;
            correctionInvoiceRow.WartoscNetto *= binary;
            correctionInvoiceRow.KwotaOpustu *= binary;
            correctionInvoiceRow.CenaNetto *= binary;
            correctionInvoiceRow.CenaBrutto *= binary;

            return correctionInvoiceRow;
        }

        /// <summary>
        /// Returns the first classification-dimension row as a name-to-value map, or an empty map
        /// when there are no rows; if that row is not an IDictionary, the "as" cast gives null.
        /// </summary>
        private IDictionary<string,object> GetDocumentOwnFields(int id)
        {
            IDictionary<string, object> result = new Dictionary<string, object>();
            var rows = saleDocumentRepository.GetSaleDocumentClassificationsDimensionsValues(id);
            if (rows != null && rows.Count > 0)
            {
                result = rows[0] as IDictionary<string, object>;
            }
            return result;
        }

        private void AssignAdnotations(Faktura invoice, SaleDocumentDBO saleDocumentDTO)
        {
            invoice.Adnotacje = new Adnotacje();

            // Only metodaVAT equal to 1 marks the cash accounting method; any other value gives
            // false.
            invoice.Adnotacje.MetodaKasowa = xDokumentSp.metodaVAT == 1 ? true : false;

            invoice.Adnotacje.Samofakturowanie = mapper.IsSelfBilling((int)saleDocumentDTO.BaseType);

            // With null Positions the count is null and "null > 0" is false, so reverse charge is
            // off.
            invoice.Adnotacje.OdwrotneObciazenie = saleDocumentDTO.Positions?.Count(x => x.ReverseCharge) > 0;
            invoice.Adnotacje.PodzielonaPlatnosc = saleDocumentDTO.SplitPayment;

            // A position counts as exempt when its VAT rate id equals the id of the rate with the
            // Exempted subtype.
            var VatRateZW = GetBySubTyp(VatRateType.Exempted);
            invoice.Adnotacje.ZwolnieniaPodmiotowe = saleDocumentDTO.Positions?.Count(x => x.VatRateId == VatRateZW.Id) > 0;

            if (invoice.Adnotacje.ZwolnieniaPodmiotowe)
            {
                // Each of the three legal grounds comes from its own JPK field and stays null when
                // that field is absent.
                invoice.Adnotacje.PowodZwolnienia = new Adnotacje.TPowodZwolnienia
                {
                    PodstawaZwolnienia = GetDocumentOwnFieldValue("JPK_PrzyczynaZwUstawa")?.ToString(),
                    Dyrektywa = GetDocumentOwnFieldValue("JPK_PrzyczynaZwDyrektywa")?.ToString(),
                    PodstawaPrawna = GetDocumentOwnFieldValue("JPK_PrzyczynaZwInna")?.ToString()
                };
            }

            bool transakcjaTrojstronna = false;
            // TryParse accepts only "true" or "false", ignoring case; a missing or other value
            // leaves the flag false.
            bool.TryParse(GetDocumentOwnFieldValue("JPK_TransakcjaTrojstronna")?.ToString(), out transakcjaTrojstronna);
            invoice.Adnotacje.ProceduraUproszczona = transakcjaTrojstronna;
            invoice.Adnotacje.ProceduraMarzy = mapper.IsMargin((int)saleDocumentDTO.BaseType);

            if (invoice.Adnotacje.ProceduraMarzy)
            {
                bool biuroPodrozy = false;
                bool.TryParse(GetDocumentOwnFieldValue("JPK_MarzaTurystyka")?.ToString(), out biuroPodrozy);

                // The goods kind is matched, ignoring case, against three fixed labels; any other
                // or missing value leaves Antyki, DzieloSztuki and TowarUzywany all false.
                var towary = GetDocumentOwnFieldValue("JPK_MarzaTowary_Val")?.ToString();
                invoice.Adnotacje.Marza = new Adnotacje.TMarza
                {
                    BiuroPodrozy = biuroPodrozy,
                    Antyki = towary != null && towary.Equals("procedura marży - przedmioty kolekcjonerskie i antyki", StringComparison.OrdinalIgnoreCase) ? true : false,
                    DzieloSztuki = towary != null && towary.Equals("procedura marży - dzieła sztuki", StringComparison.OrdinalIgnoreCase) ? true : false,
                    TowarUzywany = towary != null && towary.Equals("procedura marży - towary używane", StringComparison.OrdinalIgnoreCase) ? true : false
                };
            }
        }

        private object GetDocumentOwnFieldValue(string name)
        {
            object result = null;
            // Stored keys carry a "CDim_" prefix, so "JPK_MarzaTurystyka" is looked up as
            // "CDim_JPK_MarzaTurystyka"; a null map or a missing key returns null.
            saleDocumentOwnFields?.TryGetValue("CDim_" + name, out result);
            return result;
        }

        private void AssignPayment(Faktura invoice, SaleDocumentDBO saleDocumentDTO)
        {
            // A document with a zero gross value gets no payment block and no bank account data.
            if (saleDocumentDTO.ValueGrossInCurrency != 0)
            {
                // Example: gross 100 and 0 to pay means paid; 40 to pay means partial; 100 to pay
                // means neither.
                bool paid = saleDocumentDTO.AmountToPay == 0 && saleDocumentDTO.ValueGrossInCurrency != 0; // Czy zapłacono
                bool partialPayment = saleDocumentDTO.AmountToPay != 0 && saleDocumentDTO.AmountToPay != saleDocumentDTO.ValueGrossInCurrency; // Zapłacono części

                // Payment
                invoice.Platnosc = new Platnosc
                {
                    Zaplacono = paid,
                    DataZaplaty = paid ? GetLastPaymentDate() : (DateTime?)null,
                    FormaPlatnosci = GetKsefPaymentForm(saleDocumentDTO.PaymentFormId)?.ToString()
                };

                if (partialPayment)
                    invoice.Platnosc.ZaplataCzesciowa = GetPayments();

                // A deadline becomes a single payment term with an empty description.
                if (saleDocumentDTO.Deadline != null)
                {
                    invoice.Platnosc.TerminPlatnosci = new List<Platnosc.TTerminPlatnosci>()
                    {
                        new Platnosc.TTerminPlatnosci()
                        {
                            TerminPlatnosci = saleDocumentDTO.Deadline.Value,
                            TerminPlatnosciOpis = ""
                        }
                    };
                }
                AssignBankAccountInfo(invoice, saleDocumentDTO);
            }
        }

        private FormaPlatnosci? GetKsefPaymentForm(int? paymentFormId)
        {
            FormaPlatnosci? result = null;
            if (paymentFormId != null)
            {
                var paymentForm = paymentFormsRepository.GetByKlient(paymentFormId.Value);
                // The stored KSeF type is used only if it is a defined FormaPlatnosci value;
                // otherwise the result stays null and no payment form is written.
                if(paymentForm.Typplksef.HasValue && Enum.IsDefined(typeof(FormaPlatnosci), paymentForm.Typplksef))
                {
                    result = (FormaPlatnosci?)paymentForm.Typplksef.Value;
                }
            }
            return result;
        }

        private DateTime? GetLastPaymentDate()
        {
            List<Platnosc.TZaplataCzesciowa> payments = GetPayments();
            // Sorting ascending by date makes the last entry the latest payment; an empty list
            // returns null.
            payments.Sort((x, y) => x.Data.CompareTo(y.Data));
            var last = payments.LastOrDefault();

            if (last != null)
                return last.Data;
            else
                return null;
        }
    }
}
