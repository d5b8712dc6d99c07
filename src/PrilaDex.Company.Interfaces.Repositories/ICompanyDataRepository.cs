using System;
using System.Collections.Generic;
using PrilaDex.Company.Interfaces.DTO;

namespace PrilaDex.Company.Interfaces.Repositories
{
    /// <summary>
    /// Reads and writes the company's data and its history of periods.
    /// </summary>
    public interface ICompanyDataRepository
    {
        event EventHandler<CompanyDataChangedEventArgs> CompanyDataChanged;

        CompanyData GetCompanyData();

        CompanyData GetCompanyData(DateTime date);

        IList<CompanyData> GetCompanyData(DateTime dateFrom, DateTime dateTo);

        IList<CompanyData> GetFullCompanyData();

        void ModifyCompanyData(CompanyData companyData);
    }
}
