using System.Net;

namespace Accountancies.ApplicationServices.ViewModels
{
    public partial class AudytorConfigurationViewModel
    {
        /// <summary>
        /// Tests the typed credential without the success message and, when it logs on an
        /// organisation administrator, stores it as the company's e-Audytor credential.
        /// </summary>
        private void SaveChanges()
        {
            saveTarget = true;
            try
            {
                if (!TestConnection())
                {
                    return;
                }
            }
            finally
            {
                saveTarget = false;
            }

            OldCredential = new NetworkCredential(Email, Password);
            companiesConfiguration.AudytorOrganizationSuperUserCredential = OldCredential;
            HasChanges = false;
        }
    }
}
