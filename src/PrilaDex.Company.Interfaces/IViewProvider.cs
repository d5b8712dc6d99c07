/*
 * Declares view calls that return a currency, a new company-data range, and a bank account for the
 * given company data.
 */
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.App.Interfaces;
using PrilaDex.Company.Interfaces.DTO;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace PrilaDex.Company.Interfaces
{
    public interface IViewProvider
    {
        Currency AddCurrency();
        CompanyData GetNewRange();
        BankAccount ShowBankAccounts(CompanyData companyData);
    }
}
