using System.Collections.Generic;
using PrilaDex.Common.Business.Interfaces.CloudToDesktopUsers.DTO;

namespace PrilaDex.Common.Business.Interfaces.CloudToDesktopUsers
{
    /// <summary>
    /// Repozytorium do obsługi mapowań użytkowników Cloud na użytkowników Desktop
    /// </summary>
    public interface ICloudToDesktopUsersRepository
    {
        /// <summary>
        /// Looks up the mapping by cloud email; each cloud email maps to one desktop user.
        /// </summary>
        CloudToDesktopUser GetByCloudEmail(string cloudEmail);
        CloudToDesktopUser GetByDesktopUserId(int desktopUserId);
        /// <summary>
        /// Lets a caller check for a mapping before adding, to avoid a duplicate email.
        /// </summary>
        bool ExistsByCloudEmail(string cloudEmail);
        bool ExistsByDesktopUserId(int desktopUserId);
        CloudToDesktopUser Add(CloudToDesktopUser mapping);
        void AddRange(IEnumerable<CloudToDesktopUser> mappings);
        CloudToDesktopUser Update(CloudToDesktopUser mapping);
        /// <summary>
        /// Matches mappings by desktop user id, not by mapping id.
        /// </summary>
        void UpdateRangeByUserId(IEnumerable<CloudToDesktopUser> mappings);
        bool Delete(int id);
        /// <summary>
        /// The ids here are desktop user ids.
        /// </summary>
        void DeleteByUserIds(IEnumerable<int> ids);
        /// <summary>
        /// Pobiera wszystkie mapowania z bazy danych
        /// </summary>
        /// <returns>Lista wszystkich mapowań</returns>
        List<CloudToDesktopUser> GetAllMappings();
    }
}
