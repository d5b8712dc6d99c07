using PrilaDex.Handel.Interfaces.Metadata.DTO;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// Price and value calculations for purchase positions, with overloads for both full and light
    /// positions.
    /// </summary>
    public interface IPurchasePositionCalculationService
    {
        /// <summary>
        /// Metoda służąca do wypełnienia zerowych cen zakupu na pozycjach
        /// </summary>
        /// <param name="doc">Dokument</param>
        /// <param name="pos">Pozycja do której ma zostać przypisana cena</param>
        void InitPrice(PurchaseDocument doc, PurchasePosition pos);

        /// <summary>
        /// Metoda służąca do wypełnienia zerowych cen zakupu na pozycjach
        /// </summary>
        /// <param name="doc">Dokument</param>
        /// <param name="pos">Pozycja do której ma zostać przypisana cena</param>
        void InitPrice(PurchaseDocument doc, PurchasePositionLight pos);

        /// <summary>
        /// Metoda służąca do wyliczenia brakującej ceny zakupu w pozycji
        /// </summary>
        /// <param name="doc">Dokument</param>
        /// <param name="pos">Pozycja dla której ma zostać przypisana cena</param>
        void CalculatePriceNetOrGross(PurchaseDocument doc, PurchasePosition pos);

        /// <summary>
        /// Metoda służąca do wyliczenia brakującej ceny zakupu w pozycji
        /// </summary>
        /// <param name="doc">Dokument</param>
        /// <param name="pos">Pozycja dla której ma zostać przypisana cena</param>
        void CalculatePriceNetOrGross(PurchaseDocument doc, PurchasePositionLight pos);

        /// <summary>
        /// Uaktualnia ceny netto i brutto bazując na ilości / marży / wartości netto / wartości brutto.
        /// </summary>
        /// <param name="purchaseDoc">Dokument zakupu.</param>
        /// <param name="purchasePos">Pozycja zakupu.</param>
        void CalculatePrices(PurchaseDocument purchaseDoc, PurchasePosition purchasePos);

        /// <summary>
        /// Uaktualnia ceny netto i brutto bazując na ilości / marży / wartości netto / wartości brutto. 
        /// <para>Bez wywoływania wysłania zmian na serwer.</para>
        /// </summary>
        /// <param name="purchaseDoc">Dokument zakupu.</param>
        /// <param name="purchasePos">Pozycja zakupu.</param>
        void CalculatePrices(PurchaseDocument purchaseDoc, PurchasePositionLight purchasePos);

        /// <summary>
        /// Przelicza wartości pozycji na podstawie ustalonego algorytmu wyliczeń
        /// </summary>
        /// <param name="doc">Dokument</param>
        /// <param name="position">Pozycja</param>
        void RecalculatePosition(PurchaseDocument doc, PurchasePosition position);

        /// <summary>
        /// Przelicza wartości pozycji na podstawie ustalonego algorytmu wyliczeń, ale pomija przeliczenie metody
        /// kalkulacji. Jest przeznaczone dla przypadków, gdy wartość pozycji została zmodyfikowana bezpośrednio przez
        /// użytkownika.
        /// </summary>
        /// <param name="doc">Dokument</param>
        /// <param name="position">Pozycja</param>
        void RecalculatePositionAfterValueChanged(PurchaseDocument doc, PurchasePosition position);

        /// <summary>
        /// Recalculates every position of the document.
        /// </summary>
        void RecalculatePositions(PurchaseDocument doc);

        /// <summary>
        /// Recalculates only the positions passed in.
        /// </summary>
        void RecalculatePositions(PurchaseDocument doc, IList<PurchasePositionLight> positions);

        /// <summary>
        /// Returns the cost of a single position of the document.
        /// </summary>
        decimal GetCost(PurchaseDocument doc, PurchasePosition position);

        /// <summary>
        /// Oblicza przez mnożenie stawki VAT dla pozycji, które mają ustawioną stawkę do zmiany stawki
        /// </summary>
        /// <param name="positions">Kolekcja pozycji do wyliczenia stawki VAT</param>
        /// <param name="docVatRates">Stawki VAT na dokumencie zakupu</param>
        /// <returns>Zaktualizowane pozycje dokumentu</returns>
        IList<PurchasePositionLight> RecalculateModifiedVatForPositions(IEnumerable<PurchasePositionLight> positions, IEnumerable<VatRateLight> docVatRates);

        /// <summary>
        /// Metoda do wyliczania max wartosci dla zakupu wewnątrz stawek VAT
        /// </summary>
        /// <param name="doc">Dokument</param>
        /// <param name="positions">pozycje do przeliczenia</param>
        void RecalculateMaxValuePositionsInTheirVatRates
            (PurchaseDocument doc, IEnumerable<PurchasePositionLight> positions);
    }
}
