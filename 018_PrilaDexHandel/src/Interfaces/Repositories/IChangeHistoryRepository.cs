using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Entities.History;

namespace PrilaDex.Handel.Interfaces.Repositories
{
    /// <summary>
    /// Interfejs repozytorium do obsługi historii zmian wykonywanych w dokumencie.
    /// </summary>
    public interface IChangeHistoryRepository
    {
        /// <summary>
        /// Pobranie obiektu ChangeHistory po jego id.
        /// </summary>
        /// <param name="historyId">Id obiektu ChangeHistory</param>
        /// <returns>Obiekt ChangeHistory.</returns>
        ChangeHistory GetById(int historyId);

        /// <summary>
        /// Pobranie wpisów z historii zmian po id obiektu albo dokumentu, którego dotyczy historia.
        /// </summary>
        /// <param name="entityId">Id, którego dotyczy historia. Id towaru, kontrahenta, dokumentu itd.</param>
        /// <param name="dataName">Nazwa obiektu na poziomie bazy danych. Dostęna po getterem IBusinessObjectAttribute.</param>
        /// <returns>Lista obiektów ChangeHistory.</returns>
        IList<ChangeHistory> GetByEntityId(int entityId, string dataName);

        /// <summary>
        /// Pobiera jeden poprzedni wpis w historii.
        /// </summary>
        /// <param name="historyId">Id historii, którego dotyczy historia. Id towaru, kontrahenta, dokumentu itd.</param>
        /// <param name="entityId">Id historii, którego dotyczy historia. Id towaru, kontrahenta, dokumentu itd.</param>
        /// <param name="dataName">Nazwa obiektu na poziomie bazy danych. Dostęna po getterem IBusinessObjectAttribute.</param>
        /// <returns>Obiekt ChangeHistory</returns>
        ChangeHistory GetPrevious(int historyId, int entityId, string dataName);

        /// <summary>
        /// Pobiera jeden następny wpis w historii.
        /// </summary>
        /// <param name="historyId">Id historii, którego dotyczy historia. Id towaru, kontrahenta, dokumentu itd.</param>
        /// <param name="entityId">Id historii, którego dotyczy historia. Id towaru, kontrahenta, dokumentu itd.</param>
        /// <param name="dataName">Nazwa obiektu na poziomie bazy danych. Dostęna po getterem IBusinessObjectAttribute.</param>
        /// <returns>Obiekt ChangeHistory</returns>
        ChangeHistory GetNext(int historyId, int entityId, string dataName);

        /// <summary>
        /// Pobranie dodatkowych detali wpisu historii, np. jeżeli historia zmiany statusu dokumentu zawiera także informacje o tym,
        /// jaki numer osiągną dokument.
        /// </summary>
        /// <param name="historyId">Id wpisu</param>
        /// <param name="detailType">Typ obiektu ChangeHistoryDetail np. wpis dotyczy numeracji lub wersji dokumentu.</param>
        /// <returns>Lista detalów dla podanego wpisu.</returns>
        IList<ChangeHistoryDetail> GetHistoryDetails(int historyId, short? detailType = null);

        /// <summary>
        /// Dodanie nowego obketu ChangeHistory.
        /// </summary>
        /// <param name="changeHistory">Obiekt ChangeHistory</param>
        void AddHistory(ChangeHistory changeHistory);
    }
}
