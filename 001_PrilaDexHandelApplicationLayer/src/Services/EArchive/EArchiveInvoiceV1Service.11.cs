/*
 * Fills parts of a KSeF invoice from a sale document: per-position delivery dates read from the
 * bindings of the xDokumentSp positions, the payment bank account reached through the document's
 * payment register, and the buyer. Positions are matched to sale document positions by their KSeF
 * position number.
 */
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using Symfonia.PL.Common.eArchive.API.Tools;
using Symfonia.PL.Common.eArchive.DTO;
using static Symfonia.PL.Common.eArchive.DTO.Platnosc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV1Service : IEArchiveInvoiceService
    {
        private Dictionary<Guid, DateTime?> GetDeliveryDatesForPositions(SaleDocumentDBO saleDocument, List<Wiersz> positions)
        {
            var deliveryDates = new Dictionary<Guid, DateTime?>();
            // Walks the xDokumentSp positions 1-based, so index i pairs with the sale position
            // whose KsefPositionNumber equals i.
            for (int i = 1; i <= xDokumentSp.pozycje.count; i++)
            {
                var position = saleDocument.Positions.First(predicate: x => x.KsefPositionNumber == i);
                // Every position starts with a null date and keeps it unless it has bindings; Add
                // throws if two positions share a Guid.
                deliveryDates.Add(key: position.Guid, value: null);
                // Only positions with a nonzero rozliczonaIlosciowo are searched for source
                // documents.
                if (xDokumentSp.pozycje.item(i).operacja.rozliczonaIlosciowo != 0)
                {
                    dynamic sourceDocumentBindings = xDokumentSp.pozycje.item(i).Powiazania("BPowiazanieTw");
                    for (int j = 1; j <= sourceDocumentBindings.count; j++)
                    {
                        // Dates must be exactly yyyy-MM-dd, or ParseExact throws FormatException.
                        DateTime date = DateTime.ParseExact(sourceDocumentBindings.item(j).data, "yyyy-MM-dd", null);
                        // Keeps the latest binding date, so three bindings leave the newest of the
                        // three.
                        if(deliveryDates[position.Guid] == null || deliveryDates[position.Guid] < date)
                        {
                            deliveryDates[position.Guid] = date;
                        }
                    }
                }
            }
            return deliveryDates;
        }

        private void AssignBankAccountInfo(Faktura invoice, SaleDocumentDBO saledocument)
        {
            // Without a payment register, Platnosc is left untouched.
            if(!saledocument.PaymentRegisterId.HasValue)
            {
                return;
            }

            var cashRegistry = cashRegistryRepository
                .GetAll()
                .FirstOrDefault(predicate: registry => registry.Id == saledocument.PaymentRegisterId);
            // A missing registry or a BankAccountId of zero or less adds no account.
            if (cashRegistry is not null && cashRegistry.BankAccountId > 0)
            {
                var bankAccount = bankAccountsRepository.GetById(cashRegistry.BankAccountId);
                var isPolishBank = KsefContractFormater.IsDomesticBank(bankAccount.SWIFT);
                // Replaces any existing account list, so the invoice ends with exactly one
                // account.
                invoice.Platnosc.RachunekBankowy = new List<TRachunekBankowy> { };
                // Domestic banks, judged by SWIFT, get a formatted NrRBPL; others get the raw
                // number in NrRBZagr plus SWIFT.
                if (isPolishBank)
                {
                    invoice.Platnosc.RachunekBankowy.Add(new TRachunekBankowy
                    {
                        NrRBPL = KsefContractFormater.FormatAccountNumber(isPolishBank, bankAccount.AccountNumber),
                        NazwaBanku = bankAccount?.BankName
                    });
                }
                else
                {
                    invoice.Platnosc.RachunekBankowy.Add(new TRachunekBankowy
                    {
                        NrRBZagr = bankAccount.AccountNumber,
                        SWIFT = bankAccount.SWIFT,
                        NazwaBanku = bankAccount?.BankName
                    });
                }
            }
        }

        private void AssignContractorToNabywca(Faktura invoice, SaleDocumentDBO saledocument)
        {
            invoice.Nabywca = GetBuyerFromSaleDocument(saledocument);
        }
    }
}
