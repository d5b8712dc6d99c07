using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Core.Interfaces.Services.Inventories
{
    /// <summary>
    /// Serwis do zmiany stanow towarow na magazynie
    /// </summary>
    public interface IInventoryStateService
    {
        /// <summary>
        /// Sprawdza i aktualizuje state dla inventory[+- amount].
        /// </summary>
        /// <param name="inventoryId">Id magazynu</param>
        /// <param name="stateToSale">Czy dotyczy stanu do sprzedaży?</param>
        /// <param name="product">Towar.</param>
        /// <param name="amount">Ilość towaru.</param>
        /// <param name="integerValue">Czy wartość stanu sprzedaży musi być 'integer'?</param>
        /// <param name="availableAmount">Dostępna ilość towaru na magazynie.</param>
        /// <returns>Czy ilość brana z uwzględnieniem dostępności, możliwa w magazynie?</returns>
        bool CheckAndReduceAmountToAvailableInInventory(int inventoryId, bool stateToSale, Product product, double amount, bool integerValue, out double availableAmount);

        /// <summary>
        /// Zwraca stan towarów z magazynu do sprzedaży, zaktualizowany z najnowszymi ilościami dostepnymi i odblokowuje rekord ze stanu
        /// </summary>
        /// <param name="inventoryId">Id magazynu</param>
        /// <param name="product">Towar.</param>
        /// <param name="toSale">stan produktu, jaki należy wziąć: do sprzedaży lub na magazynie</param>
        /// <returns>Stan towaru w magazynie.</returns>
        double GetInventoryAmountWithLock(int inventoryId, Product product, bool toSale);
    }
}
