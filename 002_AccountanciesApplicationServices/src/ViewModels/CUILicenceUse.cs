/*
 * Holds a licence-use entry and company data for a row in the licence list. ShowInformationInfo is
 * worked out from the company data each time it is read.
 */
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.LicenceUse.Interfaces;

namespace Accountancies.ApplicationServices.ViewModels
{
    public class CUILicenceUse
    {
        private LicenceUseItem licenceUse;

        private CompanyData companyData;

        private bool showInformationInfo = true;

        /// <summary>
        /// The getter recomputes the flag, true only when both name and NIP are null or empty, so a
        /// value assigned through the setter is overwritten on the next read.
        /// </summary>
        public bool ShowInformationInfo
        {
            get
            {
                if (string.IsNullOrEmpty(companyData.Name) && string.IsNullOrEmpty(companyData.Nip))
                    showInformationInfo = true;
                else
                    showInformationInfo = false;
                return showInformationInfo;
            }
            set
            {
                showInformationInfo = value;
            }
        }

        /// <summary>
        /// Returns null for every row.
        /// </summary>
        public string UILicenceKind
        {
            get
            {
                return null;
            }
        }
    }
}
