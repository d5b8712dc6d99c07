/*
 * Holds the add-company settings: the constructor offers four operations (demo, by licence, join
 * company, from backup) and makes the licensed option visible. The operations set can be edited
 * but never replaced.
 */
using PrilaDex.Administration.Interfaces;
using System.Collections.Generic;

namespace PrilaDex.Administration.ApplicationLayer
{
    public class AddCompanyConfiguration : IAddCompanyConfiguration
    {
        public AddCompanyConfiguration()
        {
            AddCompanyAvailableOperations = new HashSet<OperationType>
	        {
                OperationType.Demo,
                OperationType.OperationByLicence,
                OperationType.JoinCompany,
                OperationType.CreateFromBackup
	        };
            CompanyLicencedOptionVisible = true;
        }
        public HashSet<OperationType> AddCompanyAvailableOperations { get; }
        public bool CompanyLicencedOptionVisible { get; set; }
    }
}
