using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Entities;
using static PrilaDex.Handel.BusinessLayer.Entities.KindOwner;
using PrilaDex.Handel.Interfaces.Repositories.Base;

namespace PrilaDex.Handel.Interfaces.Repositories
{
  /// <summary>
  /// Repozytorium rodzaju dokumetów typu zamówienia
  /// </summary>
  public interface IKindOrderRepository : IReadRepository<Kind>
  {
    /// <summary>
    /// Pobranie rodzajów dokumetów typu zamówienia dla wskazanej klasyfikacji
    /// </summary>
    /// <param name="ownerName">Nazwa klasyfikacji</param>
    /// <returns>Listy rodzajów dokumentów </returns>
    IEnumerable<Kind> GetByOwner(KindOwner.OwnerName ownerName);
  }
}
