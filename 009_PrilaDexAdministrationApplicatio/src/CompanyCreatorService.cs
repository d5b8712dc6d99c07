/*
 * Static steps behind the add-company operations. Create and demo only rebuild the summary. Join
 * calls DBAdministrator.JoinCompany, and create-from-backup restores the database first and then
 * runs the same join. On a failed call the formatted result goes into the summary model's LogText
 * and false is returned.
 */
using PrilaDex.Administration.BusinessLayer.Models;
using PrilaDex.Administration.Interfaces.Models;
using Symfonia.Common.Defs;
using System.Collections.ObjectModel;
using Unity;

namespace PrilaDex.Administration.ApplicationLayer
{
    public class CompanyCreatorService
    {
        /// <summary>
        /// Makes no database call; it only refreshes the summary and always reports success.
        /// </summary>
        public static bool CompanyCreate(AddCompanyData data)
        {
            SetSummary(data);
            return true;
        }
        
        /// <summary>
        /// Restore comes first; if it fails, Add is never called, so no join is attempted on a
        /// database that was not restored.
        /// </summary>
        public static bool CreateFromBackup(AddCompanyData data, IUnityContainer container)
        {
            
            Symfonia.Common.Defs.CResult result = DBAdministrator.RestoreDatabase(
                data.DServerDataModel.ServerName,
                data.DServerDataModel.UserName,
                data.DServerDataModel.UserPassword,
                data.DServerDataModel.LoggingChecked,
                data.DBackupDataModel.CopyName,
                data.DServerDataModel.DatabaseName,
                false);

            if (!result.Success)
            {
                data.DCompanySummaryModel.LogText = DBAdministrator.GetResult(result);                             
                return false;
            }

            if (!Add(data))
                return false;

            return true;
        }

        /// <summary>
        /// Joins the company using the server model's login and the log-parameter admin and user
        /// credentials; the summary is rebuilt only after a successful join.
        /// </summary>
        public static bool Add(AddCompanyData data)
        {
            Symfonia.Common.Defs.CResult result = DBAdministrator.JoinCompany(data.DServerDataModel.ServerName, data.DServerDataModel.DatabaseName,
                                                                                data.DServerDataModel.UserName, data.DServerDataModel.UserPassword, data.DServerDataModel.LoggingChecked,
                                                                                data.DLogParametersModel.DBAdminName, data.DLogParametersModel.DBAdminPassword, data.DLogParametersModel.DBUserName,
                                                                                data.DLogParametersModel.DBUserPassword);

            if (!result.Success)
            {
                data.DCompanySummaryModel.LogText = DBAdministrator.GetResult(result);                           
                return false;
            }

            SetSummary(data);
            return true;
        }

        /// <summary>
        /// Same as CompanyCreate: summary only, always true.
        /// </summary>
        public static bool CreateDemo(AddCompanyData data)
        {
            SetSummary(data);
            return true;
        }

        /// <summary>
        /// With a null company list the existing summary is left as is; otherwise it is replaced by
        /// a new collection holding each entry's Summary in list order.
        /// </summary>
        public static void SetSummary(IAddCompanyData data)
        {
            if (data.CompanyDataList == null)
                return;
            data.DCompanySummaryModel.CompanyDataSummary = new ObservableCollection<ISummaryNode>();
            data.CompanyDataList.ForEach(c => data.DCompanySummaryModel.CompanyDataSummary.Add(c.Summary));
        }
    }
}
