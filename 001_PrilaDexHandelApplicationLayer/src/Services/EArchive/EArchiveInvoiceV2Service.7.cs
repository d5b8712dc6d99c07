/*
 * Copies the contract linked to the current document into the invoice. The contract is read by id,
 * then either its light positions become the invoice rows, or an order section is built from its
 * positions. A correction still on the original contract gets a storno row before each position
 * and a zero order value. Otherwise the order carries the contract's gross value rounded to two
 * decimals.
 */
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;
using Symfonia.PL.Common.eArchive.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
	public partial class EArchiveInvoiceV2Service : PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive.IEArchiveInvoiceService
	{

        private void SetDocumentPositionsFromContract(FakturaV2 invoice, PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument saleDocument)
        {
            // A document with no positive contract id leaves the invoice unchanged.
            if (xDokument.idKontraktu > 0)
            {
                int idKontraktu = xDokument.idKontraktu;
                // Corrections and final invoices use the id from FindCurrentContractId instead of
                // the stored one.
                if ((xDokument.czyKorekta != 0) || (xDokument.czyKoncowa == 1))
                    idKontraktu = FindCurrentContractId(idKontraktu);
                var contractRef = metadataDTOFactory.Empty<PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument>();
                contractRef.Read(idKontraktu);
                if (contractRef != null)
                {
                    if ((xDokument.czyKoncowa != 0) || CzyKorektaKoncowejFaktury())
                    {
                        // Final invoices and corrections of final invoices fill the invoice rows
                        // directly and get no order section.
                        invoice.Wiersze = GetPositionsLight(contractRef);
                        return;
                    }
                    // The id comparison holds only when FindCurrentContractId returned the stored
                    // id unchanged.
                    if (xDokument.czyKorekta != 0 && idKontraktu == xDokument.idKontraktu)
                    {
                        invoice.Zamowienie = new ZamowienieV2
                        {
                            Wartosc = 0,
                            Wiersze = new List<ZamowienieV2.ZamowienieWierszV2>()
                        };
                        foreach (ZamowienieV2.ZamowienieWierszV2 positionDTO in GetContractPositions(contractRef))
                        {
                            // Each storno row comes just before its position, so the list holds
                            // storno/position pairs.
                            invoice.Zamowienie.Wiersze.Add(GetInvoiceRowStorno(positionDTO));
                            invoice.Zamowienie.Wiersze.Add(positionDTO);
                        }
                    }
                    else
                    {
                        invoice.Zamowienie = new ZamowienieV2
                        {
                            Wartosc = _priceRoundService.RoundPrice((decimal)contractRef.ValueGross.Value, PrilaDex.Handel.Interfaces.Services.Documents.PriceRounding.TwoDecimalPlaces),
                            Wiersze = GetContractPositions(contractRef)
                        };
                    }
                }
            }
        }
	}
}
