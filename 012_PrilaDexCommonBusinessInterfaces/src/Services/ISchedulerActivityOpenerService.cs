using System.Collections.Generic;

namespace PrilaDex.Common.Business.Interfaces.Services
{
    /// <summary>
    /// Ma za zadanie otwórzyć nowe czynności lub podgląd z danymi czynnościami
    /// </summary>
    public interface ISchedulerActivityOpenerService
    {
        /// <summary>
        /// Sprawdza czy moduł jest dostępny i otwiera nowe czynności
        /// </summary>
        void OpenSchedulerActivity();

        /// <summary>
        /// Sprawdza czy moduł jest dostępny i otwiera podgląd czynności
        /// </summary>
        /// <param name="contactsIds">Identyfikatory kontaktów do czynności</param>
        void OpenSchedulerActivity(IEnumerable<int> contactsIds);
    }
}
