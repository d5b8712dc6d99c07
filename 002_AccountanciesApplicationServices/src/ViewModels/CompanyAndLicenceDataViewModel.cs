/*
 * Collects company name, short name and NIP, with validation attributes on each property whose
 * results surface through Error. TemporarySave stores the values as a CompanyData in the
 * process-wide MemoryCache.Default under the key "TemporaryCompanyData", so other code in the
 * process can read it, then raises OnSaveSucceed. Licence number and activation code are held as
 * bindable properties. Helpers join them into one string and check them against licenceService.
 */
using System;
using System.Runtime.Caching;
using PrilaDex.Common.Wpf.ViewModel;
using System.Windows.Input;
using PrilaDex.Common.Wpf.Commands;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Licences.Interfaces.Services;
using System.Text;
using PrilaDex.App.Interfaces;
using Accountancies.BusinessServices.Resources;

namespace Accountancies.ApplicationServices.ViewModels
{
    public class CompanyAndLicenceDataViewModel : ViewModelBase
    {
        private CompanyData companyData;
        private IShellNavigator navigator;
        private string companyName;
        private string shortCompanyName;
        private string nip;
        private ILicenceService licenceService;
        private string licenceNumber;
        private string activationCode;
        /// <summary>
        /// The start a licence number must have in checkLicenceString; an empty prefix would turn
        /// that check off.
        /// </summary>
        private string _LicencePrefix = "ACC270";

        public CompanyAndLicenceDataViewModel(IShellNavigator navigator)
        {
            this.navigator = navigator;
        }

        public string HeaderInfo
        {
            get { return "Dane firmy i licencja"; }
        }

        public event Action OnSaveSucceed;

        /// <summary>
        /// Invokes OnSaveSucceed only when at least one handler is attached; with none, nothing
        /// happens.
        /// </summary>
        private void SaveSucceed()
        {
            if (this.OnSaveSucceed != null)
            {
                this.OnSaveSucceed();
            }
        }

        public ICommand TemporarySaveDataCommand
        {
            get
            {
                return new RelayCommand(
                    o => this.TemporarySave(),
                    p => this.CanSave()
                    );
            }
        }

        /// <summary>
        /// Returns false without touching the cache while Error is non-blank. Otherwise it builds a
        /// fresh CompanyData from the three bound properties, replaces any earlier cache entry
        /// under the same key and notifies subscribers. The licence fields are not part of the
        /// cached data.
        /// </summary>
        public bool TemporarySave()
        {
            if (!string.IsNullOrWhiteSpace(Error))
            {
                return false;
            }

            ObjectCache cache = MemoryCache.Default;
            companyData = new CompanyData();
            companyData.Name = CompanyName;
            companyData.ShortName = ShortCompanyName;
            companyData.Nip = NIP;

            if (companyData != null)
            {
                cache["TemporaryCompanyData"] = companyData;
            }

            SaveSucceed();
            return true;
        }

        public bool CanSave()
        {
            return true;
        }

        /// <summary>
        /// Passes the base error text through, trimmed of the newline AppendLine adds. An empty
        /// base error yields an empty string, which TemporarySave treats as valid.
        /// </summary>
        public override string Error
        {
            get
            {
                StringBuilder errorMessageBuilder = new StringBuilder();

                if (!string.IsNullOrWhiteSpace(base.Error))
                {
                    errorMessageBuilder.AppendLine(base.Error);                   
                }

                return errorMessageBuilder.ToString().TrimEnd();
            }
        }

        /// <summary>
        /// Empty input counts as valid. Otherwise a missing prefix throws before the service is
        /// asked; for example, "XYZ123" fails against "ACC270". A prefixed value is valid only if
        /// licenceService.IsValid agrees, otherwise a format exception is thrown. Failure is
        /// therefore always reported by exception, never by returning false.
        /// </summary>
        private bool checkLicenceString(String str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return true;
            }
            if (!string.IsNullOrEmpty(this._LicencePrefix) && !str.StartsWith(this._LicencePrefix))
            {
                throw new Exception(string.Format("Oczekiwany jest numer licencji o prefiksie {0}.", this._LicencePrefix));
            }
            if (licenceService.IsValid(str))
            {
                return true;
            }
            throw new Exception("Nieprawidłowy format danych");
        }

        /// <summary>
        /// Joins the two parts with a backslash only when both are non-empty; for example,
        /// "ACC270-1" and "ABC" give "ACC270-1\ABC". If either part is missing it returns an empty
        /// string.
        /// </summary>
        private String WholeLicenceNumber()
        {
            if ((!string.IsNullOrEmpty(this.LicenceNumber)) && (!string.IsNullOrEmpty(this.ActivationCode)))
            {
                return this.LicenceNumber + @"\" + this.ActivationCode;
            }
            return "";
        }


        /// <summary>
        /// Unlike LicenceNumber and ActivationCode, these setters raise PropertyChanged even when
        /// the value is unchanged.
        /// </summary>
        [PrilaDex.Common.Wpf.Validation.Attributes.Required(ErrorMessage = "Nazwa firmy nie może być pusta.")]
        [PrilaDex.Common.Wpf.Validation.Attributes.CompanyName(ErrorMessage = "Nazwa firmy musi zawierać co najmniej 3 znaki alfanumeryczne.")]
        public string CompanyName
        {
            get
            {
                return this.companyName;
            }
            set
            {
                this.companyName = value;
                OnPropertyChanged("CompanyName");
            }
        }

        [PrilaDex.Common.Wpf.Validation.Attributes.Required(ErrorMessage = "Skrót firmy nie może być pusty.")]
        public string ShortCompanyName
        {
            get
            {
                return this.shortCompanyName;
            }
            set
            {
                this.shortCompanyName = value;
                OnPropertyChanged("ShortCompanyName");
            }
        }

        [PrilaDex.Common.Wpf.Validation.Attributes.NIP(ErrorMessage = "Nieprawidłowy NIP.")]
        public string NIP
        {
            get
            {
                return this.nip;
            }
            set
            {
                this.nip = value;
                OnPropertyChanged("NIP");
            }
        }

        public string LicenceNumber
        {
            get
            {
                return this.licenceNumber;
            }
            set
            {
                if (this.licenceNumber != value)
                {
                    this.licenceNumber = value;
                    OnPropertyChanged("LicenceNumber");
                }
            }
        }
        public string ActivationCode
        {
            get
            {
                return this.activationCode;
            }
            set
            {
                if (this.activationCode != value)
                {
                    this.activationCode = value;
                    OnPropertyChanged("ActivationCode");
                }
            }
        }

        /// <summary>
        /// Three cases. With both parts present, the result is the service's verdict on the pair
        /// together with the company name and NIP. With exactly one part present, it returns false.
        /// With neither present, it returns true, so a blank licence is accepted.
        /// </summary>
        private bool IsValidLicenceNumber()
        {
            if (!string.IsNullOrEmpty(this.licenceNumber) && !string.IsNullOrEmpty(this.activationCode))
            {
                if (this.licenceService.ValidateLicence(licenceNumber, activationCode, companyName, nip))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if ((!string.IsNullOrEmpty(this.licenceNumber) && string.IsNullOrEmpty(this.activationCode)) ||
                      (string.IsNullOrEmpty(this.licenceNumber) && !string.IsNullOrEmpty(this.activationCode)))
            {
                return false;
            }

            return true;
        }
    }
}
