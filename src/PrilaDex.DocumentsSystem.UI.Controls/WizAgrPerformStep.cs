using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
    /// <summary>The perform step of the agreement wizards: the progress of the agreements handed on, under the given title.</summary>
    public class WizAgrPerformStep : WizardDocumentsPerformStep
    {
        public WizAgrPerformStep(int agreementsCount, string title) : base(agreementsCount)
        {
            ShowPerform(title);
        }

        public void AddAgreement2Progress(ISendingInvoicesAgreement agreement, IResult result) => AddDocument2Progress(agreement, result);
    }
}
