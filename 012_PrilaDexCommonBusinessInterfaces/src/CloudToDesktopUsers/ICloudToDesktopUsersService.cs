/*
 * Service over mappings from cloud users to desktop users. It resolves a cloud email to a desktop
 * login with a success flag, adds, updates and deletes mappings in batches, and lists them all.
 */
using System.Collections.Generic;
using PrilaDex.Common.Business.Interfaces.CloudToDesktopUsers.DTO;

namespace PrilaDex.Common.Business.Interfaces.CloudToDesktopUsers
{
    /// <summary>
    /// Serwis do obsługi mapowań użytkowników Cloud na użytkowników Desktop
    /// </summary>
    public interface ICloudToDesktopUsersService
    {
        (string login, bool success) GetDesktopUser(string cloudEmail);
        void AddMappings(IEnumerable<CloudToDesktopUser> mappings);
        void UpdateMappings(IEnumerable<CloudToDesktopUser> mappings);
        /// <summary>
        /// Deletion takes integer ids, not mapping objects.
        /// </summary>
        void DeleteMappings(IEnumerable<int> ids);
        bool MappingExists(string cloudEmail);
        CloudToDesktopUser GetByDesktopUserId(int desktopUserId);
        /// <summary>
        /// A Dictionary holds at most one mapping per int key.
        /// </summary>
        Dictionary<int, CloudToDesktopUser> GetAllMappingsByUserId();
    }
}
