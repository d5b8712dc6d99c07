using System.Collections.Generic;

namespace PrilaDex.Common.Business.Interfaces.ContactPerson
{
    /// <summary>
    /// Serwis dostarcza interfejs do ustawienia opiekuna kontaktu.
    /// </summary>
    public interface IContactPersonSupervisorSelectorService
    {
        /// <summary>
        /// Sets a supervisor for the selected contacts; false when nothing was set.
        /// </summary>
        bool SelectSupervisor(IEnumerable<int> selectedIds);
    }
}
