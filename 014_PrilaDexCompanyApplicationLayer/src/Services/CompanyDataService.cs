/*
 * Forwards company data reads and modifications unchanged to an ICompanyDataRepository. It also
 * re-raises the repository's change notifications as its own CompanyDataChanged event. The
 * subscription is made once in the constructor and this class never removes it, so the repository
 * keeps a reference to the service through its event.
 */
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.Interfaces.Events;
using PrilaDex.Company.Interfaces.Repositories;
using PrilaDex.Company.Interfaces.Services;
using System;
using System.Collections.Generic;

namespace PrilaDex.Company.ApplicationLayer.Services
{
    public class CompanyDataService : ICompanyDataService
    {
        private ICompanyDataRepository repository;

        public event EventHandler<CompanyDataChangedEventArgs> CompanyDataChanged;

        public CompanyDataService(ICompanyDataRepository repository)
        {
            this.repository = repository;
            // Whatever the repository reports through its event reaches this service's listeners,
            // not only the changes made through ModifyCompanyData.
            this.repository.CompanyDataChanged += RepositoryCompanyDataChanged;
        }

        #region ICompanyDataService

        public CompanyData GetCompanyData()
        {
            return repository.GetCompanyData();
        }

        public void ModifyCompanyData(CompanyData companyData)
        {
            repository.ModifyCompanyData(companyData);
        }

        public CompanyData GetCompanyData(DateTime date)
        {
            return repository.GetCompanyData(date);
        }

        public IList<CompanyData> GetCompanyData(DateTime dateFrom, DateTime dateTo)
        {
            return repository.GetCompanyData(dateFrom, dateTo);
        }

        public IList<CompanyData> GetFullCompanyData()
        {
            return repository.GetFullCompanyData();
        }

        private void RepositoryCompanyDataChanged(object sender, CompanyDataChangedEventArgs e)
        {
            // The event args pass through unchanged. Only the sender is replaced by this service,
            // so listeners never receive the repository as sender.
            var handler = CompanyDataChanged;

            handler?.Invoke(this, e);
        }

        #endregion ICompanyDataService
    }
}
