/*
 * Fills an invoice's rows or its order section, either from a linked contract or from the sale
 * document itself. SetDocumentPositionsFromContract acts only when xDokument.idKontraktu is
 * positive. It replaces that id with the one from FindCurrentContractId, reads that contract, and
 * then takes one of three branches. SetDocumentPositionsFromSaleDocument fills Wiersze straight
 * from the trade document.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;
using Symfonia.PL.Common.eArchive.DTO.FA3;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV3Service : IEArchiveInvoiceService
    {
        private void SetDocumentPositionsFromContract(FakturaV3 invoice, SaleDocument saleDocument, bool isBuyerFromPoland, bool isBuyerCountryFromEu, bool isViesBuyer)
        {
            // A document with no positive idKontraktu leaves the invoice untouched.
            if (xDokument.idKontraktu > 0)
            {
                int contractId = xDokument.idKontraktu;
                // The id returned here may differ from the stored one, and the correction branch
                // compares the two.
                var currentContractId = FindCurrentContractId(contractId, (int)xDokument.id);
                if (contractId != currentContractId)
                {
                    contractId = currentContractId;
                }

                var contract = metadataDTOFactory.Empty<SaleDocument>();
                contract.Read(contractId, null);

                if (contract != null)
                {
                    if (xDokument.czyKoncowa != 0 || CzyKorektaKoncowejFaktury())
                    {
                        // The sale document's rates are copied first, so GetPositionsLight values
                        // the contract rows with them rather than with the contract's own.
                        contract.ExchangeRate.Value = saleDocument.ExchangeRate.Value;
                        contract.ExchangeRatePIT.Value = saleDocument.ExchangeRatePIT.Value;
                        invoice.Wiersze = GetPositionsLight(contract, isBuyerFromPoland, isBuyerCountryFromEu, isViesBuyer);
                    }
                    else if (xDokument.czyKorekta != 0 && contractId == xDokument.idKontraktu)
                    {
                        // This branch leaves Wartosc at 0 and passes the same list twice to
                        // GetOrderedForeginOrderRows.
                        invoice.Zamowienie = new ZamowienieV3
                        {
                            Wartosc = 0
                        };
                        var contractPositions = GetContractPositions(contract, isBuyerFromPoland, isBuyerCountryFromEu, isViesBuyer);
                        invoice.Zamowienie.Wiersze = GetOrderedForeginOrderRows(false, contractPositions, contractPositions);
                    }
                    else
                    {
                        var contractPositions = GetContractPositions(contract, isBuyerFromPoland, isBuyerCountryFromEu, isViesBuyer);
                        // Only rows whose StanPrzed is null or false are counted. For example,
                        // gross values 100, 50 (StanPrzed true) and 20 sum to 120 before rounding.
                        // A null list gives 0.
                        var wartosc = contractPositions?.Where(x => !x.StanPrzed.HasValue || (x.StanPrzed.HasValue && !x.StanPrzed.Value))
                                                       .Sum(x => x.WartoscBrutto.Value) ?? 0;

                        invoice.Zamowienie = new ZamowienieV3 { Wartosc = _priceRoundService.RoundPrice(wartosc), Wiersze = contractPositions };
                    }

                    // In the two order branches Wiersze is not set here, so this numbers whatever
                    // Wiersze already holds.
                    EnumeratePostionsOridinalNumbersBySetting(invoice.Wiersze, saleDocument.IsGroupCorrection.Value);
                }
            }
        }

        private void SetDocumentPositionsFromSaleDocument(FakturaV3 invoice, TradeBaseDocument tradeBaseDocument, bool isBuyerFromPoland, bool isBuyerCountryFromEu, bool isViesBuyer)
        {
            // For a bonus correction, Wiersze stays unchanged.
            if (!tradeBaseDocument.IsBonusCorrection.Value)
            {
                invoice.Wiersze = GetPositionsLight(tradeBaseDocument, isBuyerFromPoland, isBuyerCountryFromEu, isViesBuyer);
            }
        }
    }
}
