using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using PrilaDex.Handel.BusinessLayer.Entities.Reservations;

namespace PrilaDex.Handel.Core.Interfaces.Services.Inventories
{
    /// <summary>
    /// Serwis do operacji na rezerwacjach
    /// </summary>
    public interface IReservationService
    {
        /// <summary>
        /// Tworzy i zwraca rezerwacje zczytując je ze źródeł przypisanych do tej pozycji dokumentu
        /// </summary>
        /// <param name="inventoryId">Id magazynu</param>
        /// <param name="productId">Id produktu</param>
        /// <param name="amount">Ilość produktu</param>
        /// <param name="positionIdentity">Identyfikator pozycji</param>
        /// <param name="contractor">Kontrahent</param>
        /// <param name="offerAmount">(out) ilość brana z oferty</param>
        /// <returns>Lista rezerwacji odpowiednich na tą pozycję</returns>
		List<AmountReservation> CreateAmountReservation(int inventoryId, int productId, double amount,
			DocumentPositionIdentity positionIdentity, Contractor contractor, out double offerAmount);

        /// <summary>
        /// Tworzy i zwraca rezerwacje zczytując je ze źródeł przypisanych do tego zamówienia
        /// </summary>
        /// <param name="orderDocument">Zamówienie</param>
        /// <param name="inventoryId">Id magazynu</param>
        /// <param name="productId">Id produktu</param>
        /// <param name="amount">Ilość produktu</param>
        /// <param name="positionIdentity">Identyfikator pozycji</param>
        /// <param name="contractor">Kontrahent</param>
        /// <param name="offerAmount">(out) ilość brana z oferty</param>
        /// <returns>Lista rezerwacji odpowiednich na tą pozycję</returns>
		List<AmountReservation> CreateAmountReservation(OrderDocument orderDocument, int inventoryId, int productId,
			double amount, DocumentPositionIdentity positionIdentity, Contractor contractor, out double offerAmount);

        /// <summary>
        /// Przenosi rezerwacje z magazynu na rezerwację
        /// </summary>
        /// <param name="orderDocument">Zamówienie</param>
        /// <param name="existingReservation">Rezerwacja na magazynie</param>
        /// <param name="amount">ilość zarezerwowana</param>
        /// <param name="positionIdentity">Identyfikator pozycji</param>
        /// <param name="contractor">Kontrahent</param>
        /// <returns>Lista rezerwacji odpowiednich na tą pozycję</returns>
        AmountReservation MoveAmountReservationToOrderPosition(OrderDocument orderDocument,
			AmountReservation existingReservation, double amount, DocumentPositionIdentity positionIdentity, Contractor contractor);

        /// <summary>
        /// Aktualizuje ilości produktów w rezerwacjach ilościowych tak, by ilość ogólna wszystkich rezerwacji zgadzała się z przekazaną wartością.
        /// Ilości te nie są zmieniane jeżeli rezerwacje są z przyjęcia w stan.
        /// </summary>
        /// <param name="positionIdentity">Identyfikator pozycji</param>
        /// <param name="newAmount">Nowa wartość ilości produktu</param>
		/// <param name="product">Towar.</param>
		/// <param name="offerAmount">(out) ilość brana z oferty</param>
        /// <returns>Lista rezerwacji odpowiednich na tą pozycję</returns>
		List<AmountReservation> ModifyAmountReservation(DocumentPositionIdentity positionIdentity, double newAmount, Product product, out double offerAmount);

        /// <summary>
        /// Usuwa ilościowe rezerwacje wszystkich rezerwacji dla tej pozycji
        /// </summary>
        /// <param name="positionIdentity">Identyfikator pozycji</param>
        void DeleteAmountReservation(DocumentPositionIdentity positionIdentity);
    }
}
