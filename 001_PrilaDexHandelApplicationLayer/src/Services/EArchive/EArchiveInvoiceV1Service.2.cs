using System.Collections.Generic;
using Symfonia.PL.Common.eArchive.DTO;
using Symfonia.PL.Common.eArchive.API;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.Interfaces;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using PrilaDex.Handel.Interfaces.DBO.Documents;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public partial class EArchiveInvoiceV1Service : IEArchiveInvoiceService
    {
        /// <summary>
        /// Metoda ma za zadanie przypisać informacje o kontrakcie dla eArchive wysyłki faktury protokołem v1 
        /// </summary>
        private void AssignContractInformation(Faktura invoice, SaleDocumentDBO saleDocumentDTO)
        
        {

            // Contract data is filled only when the document points at a contract; an id of zero
            // or below leaves the invoice unchanged.
            if (xDokumentSp.idKontraktu > 0)
            {

                int documentId = xDokumentSp.idKontraktu;

                // For a correction the stored contract id is replaced by the current one, which
                // decides the branch at the correction check below.
                if (xDokumentSp.czyKorekta != 0)
                {
                    // Pobierz id aktualnego kontraktu
                    documentId = FindCurrentContractId(documentId);
                }
                // Pobierz instancje kontraktu
                SaleDocumentDBO saleDocumentContract = saleDocumentRepository.Get(documentId);

                // If no contract is found for the id, the invoice is left without contract rows or
                // order.
                if (saleDocumentContract != null)
                {
                    var czyZakonczonyKontrakt = xDokumentSp.czyKoncowa != 0;

                    if (czyZakonczonyKontrakt || CzyKorektaKoncowejFaktury())
                    {
                        // 1.
                        // Jeżeli wystawiamy fakturę końcową kontraktu
                        // NIE zwracaj stanu na posicji kontraktowej tylko fakturę
                        invoice.Wiersze = GetInvoiceItems(saleDocumentContract);
                    }
                    else
                    {


                        // A correction whose current contract id equals its own contract id gets
                        // each contract row twice: a reversing row first, then the row itself, so
                        // the pair returns the state to the contract position.
                        if (xDokumentSp.czyKorekta != 0 && documentId == xDokumentSp.idKontraktu)
                        {



                            //2.
                            // Jezeli dokument ma być rozliczony na kontrakcie, A NIE JEST fakturą końcową kontraktu
                            // zwróć stan do pozycji kontraktu
                            invoice.Zamowienie = new Zamowienie() { Wartosc = 0M, Wiersze = new List<Wiersz>() };

                            foreach (var row in GetInvoiceItems(saleDocumentContract))
                            {
                                // Dodaj wiersz ze storno

                                invoice.Zamowienie.Wiersze.Add(GetInvoiceRowStorno(row));

                                // Dodaj wiersz
                                invoice.Zamowienie.Wiersze.Add(row);
                            }
                        }
                        else
                        {
                            // Any other case attaches the contract as an order carrying its gross
                            // value in currency.
                            invoice.Zamowienie = new Zamowienie()
                            {
                                Wartosc = saleDocumentContract.ValueGrossInCurrency,
                                Wiersze = GetInvoiceItems(saleDocumentContract)
                            };
                        }
                    }

                }
            }
        }
    }
}
