using System;
using System.Collections.Generic;
using PrilaDex.Common.Interfaces;
using PrilaDex.OnlineLicencing.ApplicationLayer;
using PrilaDex.OnlineLicencing.ApplicationLayer.Interfaces;

namespace PrilaDex.OnlineLicencing.SQL.ApplicationLayer.ViewModels
{
    /// <summary>
    /// The switch of a company's licence source: its own licences, or those of a database of the
    /// multi-company list. Save records the choice and sets DialogResult true; a refused save leaves it
    /// not true.
    /// </summary>
    public class SwitchLicenceSourceViewModel
    {
        private readonly ExternalLicenceConfiguration externalLicenceConfiguration;
        private readonly IShowMessage showMessage;

        public SwitchLicenceSourceViewModel(ExternalLicenceConfiguration externalLicenceConfiguration,
            IMultiCompanyDatabaseList multiCompanyDatabaseList,
            List<MultiCompanyDatabaseRecord> companyWithMultiLicence,
            IShowMessage showMessage)
        {
            this.externalLicenceConfiguration = externalLicenceConfiguration;
            this.showMessage = showMessage;
            Databases = companyWithMultiLicence;
        }

        /// <summary>The databases whose licences the company may use.</summary>
        public List<MultiCompanyDatabaseRecord> Databases { get; }

        public virtual bool UseExternalLicence { get; set; }

        public virtual MultiCompanyDatabaseRecord SelectedDatabase { get; set; }

        public virtual bool? DialogResult { get; set; }

        public void Save()
        {
            if (UseExternalLicence && SelectedDatabase == null)
            {
                showMessage.ShowError("Wybierz bazę danych, z której licencji firma ma korzystać.");
                return;
            }

            try
            {
                externalLicenceConfiguration.Save(UseExternalLicence, SelectedDatabase);
                DialogResult = true;
            }
            catch (Exception e)
            {
                showMessage.ShowError(e.Message);
                DialogResult = false;
            }
        }

        public void Cancel()
        {
            DialogResult = false;
        }
    }
}
