using System.Collections.Generic;
using PrilaDex.Common.Application;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.DTO.DbLocks;
using PrilaDex.Handel.Interfaces.Enums;

namespace PrilaDex.Handel.Interfaces.Repositories
{
  /// <summary>
  /// Repozytorium do obsługi dokumetnów powiązanych
  /// </summary>
  public interface IRelatedDocumentsRepository
  {
    /// <summary>
    /// Zwraca listę dokumentów powiązanych
    /// </summary>
    /// <param name="Id">Id dokumentu</param>
    /// <param name="tableid">tableid dokumentu</param>
    /// <returns>Listę dokumentów powiązanych</returns>
    List<RelatedDocuments> GetRelatedDocumentsForDocument(int Id, Tables tableid);

    /// <summary>
    /// Blokuje dokument z powiązanymi
    /// </summary>
    /// <param name="id">id dokumentu</param>
    /// <param name="table">obiekt tabel</param>
    /// <param name="workingContext">aktualny kontekst aplikacji</param>
    /// <returns>Listę blokad</returns>
    List<IAppLock> LockDocumentWithRelatedDocuments(int id, Tables table, WorkingContext workingContext);

    /// <summary>
    /// Usuwa blokady na podanych dokumentach
    /// </summary>
    /// <param name="workingContext">aktualny kontekst aplikacji</param>
    /// <param name="appLocks">Blokady</param>
    void ReleaseDocumentsLocks(WorkingContext workingContext, IEnumerable<IAppLock> appLocks);
  }
}
