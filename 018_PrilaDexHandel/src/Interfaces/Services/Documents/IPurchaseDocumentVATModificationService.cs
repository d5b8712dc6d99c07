using PrilaDex.Handel.Interfaces.Metadata.DTO;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// Changes VAT rates on purchase documents. The methods for the multiplication method and the
    /// summative method take different dialog data.
    /// </summary>
    public interface IPurchaseDocumentVATModificationService
    {
        /// <summary>
        /// Modyfikuje stawkę VAT w zależności od ustawień
        /// </summary>
        /// <param name="doc">dokument</param>
        /// <returns>Zmieniony dokument</returns>
        PurchaseBaseDocument ModifyVAT(PurchaseBaseDocument doc);

        /// <summary>
        /// Ustawia wszystkim pozycjom odpowiadającym stawce VAT "Do zmiany stawki"
        /// odpowiadającą im stawkę VAT powstałą metodą mnożenia.
        /// <para>
        /// Pozycje mają wyzerowane wartości VAT i brutto oraz
        /// ustawioną tylko cenę brutto.
        /// </para>
        /// </summary>
        /// <param name="doc">Dokument otwierany w oknie</param>
        /// <param name="dlg">Widok służący do ustawiania stopy procentowej </param>
        /// <returns>Lista zaktualizowanch dokumentów.</returns>
        IList<PurchasePositionLight> ModifyPositionsForMultiplicationMethod(PurchaseDocument doc, ModifiedVatRates dlg);

        /// <summary>
        /// Ustawia wszystkim pozycjom odpowiadającym stawce VAT "Do zmiany stawki"
        /// odpowiadającą im stawkę VAT powstałą metodą mnożenia.
        /// <para>
        /// Pozycje mają wyzerowane wartości VAT i brutto oraz
        /// ustawioną tylko cenę brutto.
        /// </para>
        /// </summary>
        /// <param name="doc">Dokument otwierany w oknie</param>
        /// <param name="dlg">Widok służący do ustawiania wartości VAT </param>
        /// <returns>Lista zaktualizowanch dokumentów.</returns>
        IList<PurchasePositionLight> ModifyPositionsForSummativeMethod(PurchaseDocument doc, ModifiedPositionVatValues dlg);
    }
}
