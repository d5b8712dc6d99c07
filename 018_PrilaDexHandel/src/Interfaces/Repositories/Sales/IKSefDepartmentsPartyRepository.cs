/*
 * Declares KSeF department party lookup by one id or by a list of ids.
 */
using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Interfaces.Repositories.Sales
{
    public interface IKSefDepartmentsPartyRepository
    {
        KsefDepartmentParty GetKsefDepartment(int id);
        /// <summary>
        /// When ids is omitted it is null.
        /// </summary>
        List<KsefDepartmentParty> GetKsefDepartments(IList<int> ids = null);
    }
}
