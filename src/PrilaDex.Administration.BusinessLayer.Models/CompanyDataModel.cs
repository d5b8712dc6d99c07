/*
 * Carries the company details entered in the wizard and builds them into a summary tree for the
 * last page. The tree has the company name as its root and one line below it for each filled-in
 * value; the administrator's password is never listed.
 */
using System.Globalization;
using PrilaDex.Administration.Interfaces.Models;

namespace PrilaDex.Administration.BusinessLayer.Models
{
    /// <summary>The company data entered on the company page of the wizard.</summary>
    public class CompanyDataModel : ISummaryModel
    {
        public string CompanyName { get; set; }

        public string ShortCompanyName { get; set; }

        public string NIP { get; set; }

        public bool CompanyLicenced { get; set; }

        public bool CompanyLicencedOptionVisible { get; set; }

        public string LicenceNumber { get; set; }

        public string AdminName { get; set; }

        public string AdminPassword { get; set; }

        public double AccidentInsuranceContribution { get; set; }

        public bool AccidentInsuranceContributionVisible { get; set; }

        public ISummaryNode Summary
        {
            get
            {
                // Add skips empty values. For example, a company with no NIP and no licence number
                // gets only the short name and administrator lines under its name.
                var node = new SummaryNode("Firma", CompanyName)
                    .Add("Nazwa skrócona", ShortCompanyName)
                    .Add("NIP", NIP)
                    .Add("Numer licencji", LicenceNumber)
                    .Add("Administrator", AdminName);
                // Without this test a hidden field's default of 0 would still be listed, because
                // the formatted text "0.00 %" is never empty.
                if (AccidentInsuranceContributionVisible)
                {
                    // A value of 1.5 is shown as "1.50 %" under an English culture and as "1,50 %"
                    // under a Polish one.
                    node.Add("Składka wypadkowa", AccidentInsuranceContribution.ToString("0.00", CultureInfo.CurrentCulture) + " %");
                }

                return node;
            }
        }
    }
}
