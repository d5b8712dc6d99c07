/*
 * Anonymizes the selected contractors by calling a stored procedure once per contractor, then
 * reports a summary. The action is enabled only for users holding the persons Anonymization
 * operation right. Before any database call it stops in these cases: the selection is empty, any
 * contractor already carries the anonymized feature, the current user id cannot be resolved, or
 * the user cancels the confirmation. Each call returns how many related documents stayed not
 * anonymized, and these counts drive the final message. Explicit interface members route the
 * type-level action to the inherited Perform and AllowEmptyAction.
 */
using PrilaDex.DocumentsSystem.Services.Resources;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;
using Symfonia.Common.Users;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;

namespace PrilaDex.DocumentsSystem.Services
{

    /// <summary>
    /// Anonimizacja kontrahenta
    /// </summary>
    public class ContractorAnonymizeAction : ContractorActionSensitive4Anonymized, IListedDetailedElementTypeAction, IListedDetailedElementAction
    {
        #region IListedDetailedElementAction members

        public string Name
        {
            get { return SubjectTextResource.Anonymize; }
        }
        public string ButtonName
        {
            get { return Name; }
        }
        public Image ContextMenuImage
        {
            get { return PrilaDex.Resources.PublicImageResource.Role_16; }
        }
        public Image ButtonImage
        {
            get { return ContextMenuImage; }
        }
        public override bool Enabled
        {
            get { return PrilaDex.Tools.SecurityManager.GetCurrentUserOperationRight(Symfonia.Common.Subjects.Persons.FPersons.OperationsGuids.Anonymization.ToString()); }
        }

        protected override IResult _Perform(List<ContractorElement> elements)
        {
            CResult mResult = new CResult("ContractorInvertActivityAction.Perform");
            // A null or empty selection returns the untouched result without any prompt.
            if ((elements.IsNull()) || elements.Count == 0) return mResult;
            // ContractorElement returns a non-null value for this feature only when the contractor
            // is marked anonymized, so one such contractor stops the whole batch.
            if (elements.Any(e => e.GetFeatureValue(ContractorAnonymizedFeature.ID) != null))
            {               
                PrilaDex.Messenger.ShowMessage("Kontrahenci zanonimizowani nie podlegają ponownej anonimizacji.");
                return mResult;
            }
            IIdentifier mUserID;
            // Without a user id no procedure call is made, and the error stays in the returned
            // result.
            if ((mResult.Add(FLoginService.GetCurrentUserIdWithoutLogon(out mUserID))).Error)
                return mResult;
            // The wording switches between singular and plural by selection size. Answering Cancel
            // leaves every contractor untouched.
            if (PrilaDex.Messenger.AskYesNoWarning(string.Concat(elements.Count() > 1 ? "Czy chcesz wykonać anonimizację wybranych kontrahentów?" : "Czy chcesz wykonać anonimizację wybranego kontrahenta?", Environment.NewLine, elements.Count() > 1 ? "Po anonimizacji dane kontrahentów i powiązanych dokumentów nie będą dostępne." : "Po anonimizacji dane kontrahenta i powiązanych dokumentów nie będą dostępne.")) == PrilaDex.MessengerResult.Cancel)
                return mResult; 
                       
            List<Int32> mResults = new List<Int32> { };
            foreach (ContractorElement _data in elements)
            {
                // Output parameter through which the procedure reports the count of this
                // contractor's documents it could not anonymize.
                var mOutNotAnonymizedDocCount = new DALParameter("not_anonymized_count", DbType.Int32, mUserID.IntId, ParameterDirection.Output);
                var _request = new CDALRequest("sp_NonQueryAnonymizeContractor",
                                               new DataTable("SCTReservedAnyEntity"),
                                               new DALParameter("in_contractor_id", DbType.Int32, _data.ContractorData.Id.IntId, ParameterDirection.Input),
                                               new DALParameter("in_user_id", DbType.Int32, mUserID.IntId, ParameterDirection.Input),
                                               mOutNotAnonymizedDocCount)
                {
                    CreateParametersForColumns = false
                };
                var _result = DALFExec.ExecuteCmd(_request);
                // Failures are merged into the overall result but the loop goes on, so the
                // remaining contractors are still processed.
                mResult.Check(_result);
                // Only successful calls add a count, so having fewer counts than selected
                // contractors means that many calls failed.
                if (_result.Success)
                    mResults.Add((Int32)mOutNotAnonymizedDocCount.Value);
            }
            string messageText = string.Empty;
            // The all-clear message needs overall success and a zero count for every selected
            // contractor.
            if (mResult.Success && mResults.Count(r => r == 0) == elements.Count)
                PrilaDex.Messenger.ShowMessage(elements.Count == 1 ? "Kontrahent został zanonimizowny." : "Wszyscy wybrani kontrahenci zostali zanonimizowani");
            else
            {
                // Example: five contractors are selected and one call fails, leaving counts
                // [0,0,0,2]. That gives mCount 4, mCountOK 3 and mCountErrorDoc 1, and the message
                // has three lines, the last reporting 1 failure (5 - 4).
                Int32 mCount = mResults.Count;
                Int32 mCountOK = mResults.Count(r => r == 0);
                Int32 mCountErrorDoc = mResults.Count(r => r > 0);
                if (elements.Count == 1)
                {
                    if (mCountOK == 1)
                        messageText = "Kontrahent został zanonimizowny.";
                    else if (mCountErrorDoc == 1)
                        messageText = "Kontrahent posiada jeszcze dokumenty które nie mogą być zanonimizowane.";
                    else
                        messageText = "Błąd anonimizacji kontrahenta";
                }
                else
                {
                    StringBuilder mString = new StringBuilder();
                    if (mCountOK > 0)
                        mString.AppendLine(string.Format("{0} kontrahentów zostało zanonimizowanych.", mCountOK));
                    if (mCountErrorDoc > 0)
                        mString.AppendLine(string.Format("{0} kontrahentów posiada jeszcze dokumenty które nie mogą być zanonimizowane.", mCountErrorDoc));
                    if (mCount < elements.Count)
                        mString.AppendLine(string.Format("Dla {0} kontrahentów anonimizacja zakończyła się błędem", elements.Count-mCount));
                    messageText = mString.ToString();
                }

                PrilaDex.Messenger.ShowMessage(messageText);
            }
           
            return mResult;
        }

        IResult IListedDetailedElementTypeAction.Perform()
        {
            return Perform();
        }

        bool IListedDetailedElementTypeAction.AllowEmptyAction
        {
            get { return AllowEmptyAction; }
        }

        #endregion

    }

}
