using PrilaDex.Handel.BusinessLayer.DTO;
using PrilaDex.Handel.Interfaces.Enums;

namespace PrilaDex.Handel.Interfaces.Repositories.Inventories
{
  /// <summary>
  /// Repozytorium pozycji dokumentu RW/PZ.
  /// </summary>
  public interface IInventoryPositionsRepository
  {
    /// <summary>
    /// Pobiera zestawienie rozrachunków dla pozycji MZ/RW.
    /// </summary>
    /// <param name="positionId">Id pozycji MZ/RW</param>
    /// <param name="tableId">Tabela pozycji MZ/RW. Domyślnie <see cref="Tables.MZ"/></param>
    /// <returns>Zestawieniu rozrachunków dla pozycji MZ/RW.</returns>
    InventoryPositionSettlementDTO GetInventoryPositionSettlement(int positionId, Tables tableId = Tables.MZ);

    /// <summary>
    /// Pobranie ilości zwolnienia dostawy dla pozycji dokumentu.
    /// </summary>
    /// <param name="positionId">Id pozycji dokumentu</param>
    /// <param name="deliveryId">Id dostawy</param>
    /// <returns>Ilość zwolnienia dostawy dla pozycji dokumentu.</returns>
    decimal GetReleasedDeliveryQuantityForPosition(int positionId, int deliveryId);
  }
}
