using System.Linq;
using System.Net.NetworkInformation;
using DevExpress.Mvvm;
using PrilaDex.OnlineLicencing.Interfaces.Entities;
using Symfonia.Common.Subjects.Persons;

namespace PrilaDex.OnlineLicencing.SQL.ApplicationLayer.ViewModels
{
    /// <summary>
    /// The form of a licence registration: the company (name, NIP), the customer number and the
    /// licence numbers to register. It gathers and checks the data; the registration itself is
    /// made by whoever receives <see cref="TempRegistrationData"/>.
    /// </summary>
    public class RegistrationDataViewModel : ViewModelBase
    {
        private bool enabled;
        private string companyName;
        private string taxId;
        private string customerNumber;
        private string licenceNumbers;
        private string error;
        private bool isInternetConnectionAvailable;

        /// <summary>Hides the options of a licence kept outside the company database.</summary>
        public bool HideExternalLicenceOptions { get; set; }

        /// <summary>Shows the identifier of the installation the licences are registered for.</summary>
        public bool ShowTargetID { get; set; }

        public bool Enabled
        {
            get => enabled;
            set => SetProperty(ref enabled, value, nameof(Enabled));
        }

        public string CompanyName
        {
            get => companyName;
            set => SetProperty(ref companyName, value, nameof(CompanyName));
        }

        public string TaxId
        {
            get => taxId;
            set => SetProperty(ref taxId, value, nameof(TaxId));
        }

        public string CustomerNumber
        {
            get => customerNumber;
            set => SetProperty(ref customerNumber, value, nameof(CustomerNumber));
        }

        /// <summary>The licence numbers, separated by commas, semicolons or new lines.</summary>
        public string LicenceNumbers
        {
            get => licenceNumbers;
            set => SetProperty(ref licenceNumbers, value, nameof(LicenceNumbers));
        }

        /// <summary>Why the data cannot be registered; empty when they can.</summary>
        public string Error
        {
            get => error;
            private set => SetProperty(ref error, value, nameof(Error));
        }

        public bool IsInternetConnectionAvailable
        {
            get => isInternetConnectionAvailable;
            private set => SetProperty(ref isInternetConnectionAvailable, value, nameof(IsInternetConnectionAvailable));
        }

        /// <summary>The data entered, in the form they are registered in.</summary>
        public RegistrationData TempRegistrationData
        {
            get
            {
                var data = new RegistrationData
                {
                    CompanyData = new RegistrationCompanyData { Name = CompanyName?.Trim(), NIP = TaxId?.Trim() },
                };
                data.LicencesToRegister.CustomerNumber = CustomerNumber?.Trim();
                data.LicencesToRegister.Items.AddRange(
                    (LicenceNumbers ?? string.Empty).Split(new[] { ',', ';', '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries)
                        .Select(n => n.Trim()).Where(n => n.Length > 0).Distinct()
                        .Select(n => new LicenceToRegister { LicenceNumber = n }));
                return data;
            }
        }

        /// <summary>Checks whether a network connection is up (registration goes over the internet).</summary>
        public void InternetConnectionUpdate()
        {
            IsInternetConnectionAvailable = NetworkInterface.GetIsNetworkAvailable();
        }

        /// <summary>Whether the data can be registered: a connection, the company's name, a valid NIP and a licence number.</summary>
        public bool Validate()
        {
            InternetConnectionUpdate();
            if (!IsInternetConnectionAvailable) Error = "Brak połączenia z internetem.";
            else if (string.IsNullOrWhiteSpace(CompanyName)) Error = "Podaj nazwę firmy.";
            else if (string.IsNullOrWhiteSpace(TaxId) || FPersons.CheckNIP(TaxId.Trim(), out bool isNip).Error || !isNip) Error = "Podaj poprawny NIP firmy.";
            else if (TempRegistrationData.LicencesToRegister.Items.Count == 0) Error = "Podaj numer licencji.";
            else Error = string.Empty;
            return string.IsNullOrEmpty(Error);
        }
    }
}
