/*
 * Supplies the company name, address and tax number for printouts, and company data lines for an
 * optional date.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.Interfaces.Services;
using System;

namespace PrilaDex.Company.Interfaces.Services
{
    public interface IPrintContextDataSource
    {
        string CompanyName { get; }
        string CompanyAdress { get; }
        string CompanyNip { get; }
        string[] GetCompanyData(DateTime? companyDate);
    }
}
