/*
 * Opens the JPK report conversion wizard through WizardService and returns an IResult; an
 * exception thrown while showing the wizard is caught and added to the result instead of being
 * thrown.
 */
using System;
using PrilaDex.UI;
using Symfonia.Common.Defs;
using Symfonia.Common.DefsUI;
using Symfonia.Common.Users;

namespace PrilaDex.JpkReports.Documents.Services
{
    public static class JpkReportWizardService
    {
        public static IResult ConversionJpkReportWizard()
        {
            var result = new CResult("JpkReportWizardService.ConversionJpkReportWizard");

            try
            {
                WizardService.Show(new ConversionJpkReportWizard());
            }
            catch (Exception e)
            {
                result.Add(e);
            }

            return result;
        }
    }
}
