/*
 * Adapts the company data service to the print context. The name, address and tax-number
 * properties read one snapshot fetched in the constructor, while GetCompanyData queries the
 * service again for the given date on every call.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.Interfaces.Services;
using System;

namespace PrilaDex.Company.ApplicationLayer
{
    public class PrintContextDataSourceAdapter: IPrintContextDataSource
    {
        private readonly ICompanyDataService companyDataService;
        private CompanyData companyData;

        public PrintContextDataSourceAdapter(ICompanyDataService companyDataService)
        {
            this.companyDataService = companyDataService;
            companyData = this.companyDataService.GetCompanyData();
        }

        public string CompanyName
        {
            get { return companyData.Name; }
        }

        /// <summary>
        /// Built as postcode, city, "ul." with street, house number, then "/apartment" if one is
        /// set. Example: "00-001", "City", "Main", "5", "2" gives "00-001 City ul. Main 5 /2".
        /// Without an apartment the string ends in "5 ".
        /// </summary>
        public string CompanyAdress
        { 
            get
            {
                return
                    companyData.Address.PostCode + " " +
                    companyData.Address.City + " " +
                    "ul. " + companyData.Address.Street + " " +
                    companyData.Address.HouseNo + " " +
                    (string.IsNullOrEmpty(companyData.Address.ApartmentNo) ? "" : "/" + companyData.Address.ApartmentNo);
            }
        }

        public string CompanyNip
        {
            get { return companyData.Nip; }
        }

        /// <summary>
        /// Returns name, address and tax number at indexes 0, 1 and 2; a null date returns the
        /// array with all three elements null and makes no service call.
        /// </summary>
        public string[] GetCompanyData(DateTime? companyDate)
        {
            string[] result = new string[3];
            if (companyDate.HasValue)
            {
                CompanyData companyData = companyDataService.GetCompanyData(companyDate.Value);
                result[0] = companyData.Name;
                result[1] = companyData.Address.PostCode + " " +
                    companyData.Address.City + " " +
                    "ul. " + companyData.Address.Street + " " +
                    companyData.Address.HouseNo + " " +
                    (string.IsNullOrEmpty(companyData.Address.ApartmentNo) ? "" : "/" + companyData.Address.ApartmentNo);
                result[2] = companyData.Nip;
            }

            return result;
        }

    }
}
