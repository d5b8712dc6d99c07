/*
 * Declares the same members as ICompanyDataRepository: the change event, the current data, data
 * for one date or a date range, the full history, and modification.
 */
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.Interfaces.Events;
using PrilaDex.Company.Interfaces.Repositories;
using PrilaDex.Company.Interfaces.Services;
using System.Collections.Generic;
using System;

namespace PrilaDex.Company.Interfaces.Services
{
    public interface ICompanyDataService
    {
        event EventHandler<CompanyDataChangedEventArgs> CompanyDataChanged;
        CompanyData GetCompanyData();
        void ModifyCompanyData(CompanyData companyData);
        CompanyData GetCompanyData(DateTime date);
        IList<CompanyData> GetCompanyData(DateTime dateFrom, DateTime dateTo);
        IList<CompanyData> GetFullCompanyData();
    }
}
