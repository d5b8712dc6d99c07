/*
 * Declares the dialogs that the company list code calls. Most members return bool?, a dialog
 * result, so callers compare it with true rather than use it as a plain bool.
 */
using System.Collections.Generic;
using PrilaDex.Administration.Interfaces.Models;

namespace PrilaDex.Administration.Interfaces.Services
{
    /// <summary>
    /// The dialogs of the company list and the launch flow (company list, log-on, main frame),
    /// implemented by CompanyListUIService.
    /// </summary>
    public interface ICompanyListUIService
    {
        void CanChangeLicenceGroup(bool visible);

        /// <summary>
        /// The optional parameters default to no credentials, no path and no integrated login; the
        /// overload below takes only changeUser.
        /// </summary>
        bool? OpenLaunchWindow(bool changeUser, bool bKeepLoggedOn, string userName = null, string userPass = null, string path = null, bool integratedLogin = false);

        bool? OpenLaunchWindow(bool changeUser);

        bool? ShowDisconnectCompanyDialog(List<ICompanyInfo> selectedCompanies);

        void ShowInfoDialog(string info);

        void ShowErrorDialog(string errorMsg);

        bool? ShowEditDialog(ICompanyInfo selectedCompany);

        bool? ShowNewCompanyWizard();

        /// <summary>
        /// details and companies are optional and default to null.
        /// </summary>
        bool? ShowDialogForResults(string dialogTitle, string icon, string message, string details = null, string companies = null);

        bool? ShowDictionaryDialog();

        bool? ShowDictionaryAddDialog();

        bool? ShowLicencesDialog();

        /// <summary>
        /// Gives the entered login and password together with Result, which tells whether the
        /// dialog was confirmed.
        /// </summary>
        ILoginParams ShowAuthenticationDialog();

        void ShowChangeLicenceWindow(IList<ICompanyInfo> companies);
    }
}
