using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Entities;
using static PrilaDex.Handel.BusinessLayer.Entities.AccountingSchemeOwner;
using PrilaDex.Handel.Interfaces.Repositories.Base;

namespace PrilaDex.Handel.Interfaces.Repositories
{
  /// <summary>
  /// Repozytorium schematów księgowych
  /// </summary>
  public interface IAccountingSchemeRepository : IReadRepository<AccountingScheme>
  {
    /// <summary>
    /// Pobrania schematów księgowych dla wskazanego właściciela
    /// </summary>
    /// <param name="ownerName">Właściciel schamatu księgowego</param>
    /// <returns>Kolekcja schematów księgowych</returns>
    IEnumerable<AccountingScheme> GetByOwner(AccountingSchemeOwnerName ownerName);
  }
}
