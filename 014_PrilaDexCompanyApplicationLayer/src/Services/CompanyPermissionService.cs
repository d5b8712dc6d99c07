/*
 * Decides whether the current user may change company data, and whether an edited CompanyData
 * passes the platform's company validation. CanModifyCompanyData checks the demo licence first and
 * then asks FCompany for the modify right, reporting refusal through a message instead of
 * throwing. IsCompanyValidated copies the DTO onto the matching stored company object and runs
 * FCompany.ValidateCompany on it. Only a validation error on the Name property makes it fail. Both
 * public methods set their out message to null when they return true.
 */
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Company.Interfaces.Services;
using Symfonia.Common.Defs;
using Symfonia.Common.Licencing;
using Symfonia.Common.Subjects.Company;

using System;
using System.Linq;
using S_BankingInfos = Symfonia.Common.Subjects.BankingInfos;
using Resources = PrilaDex.Company.ApplicationLayer.Properties.Resources;

namespace PrilaDex.Company.ApplicationLayer.Services
{
    public class CompanyPermissionService : ICompanyPermissionService
    {
        #region access

        /// <summary>
        /// Checks run in a fixed order: licence, then query error, then missing right. The first
        /// one that fails supplies the message and the method returns false.
        /// </summary>
        public bool CanModifyCompanyData(out string message)
        {
            if (!IsDemoLicenceSafe(out message))
                return false;

            bool value = false;
            IResult result = FCompany.CanModifyData(out value);

            // A failed query is reported by its short text rather than being treated as a lack of
            // rights.
            if (result.Error)
            {
                message = result.ToStringShort();

                return false;
            }

            if (!value)
            {
                // The exception is created only to reuse its message text. It is never thrown.
                Exception noRightsException = new CompanyDataNoRightsException();
                message = noRightsException.Message;

                return false;
            }

            message = null;

            return true;
        }

        #endregion access

        #region validate

        /// <summary>
        /// Returns false with InvalidCompanyErrorMessage when no stored company has the DTO's Id.
        /// Validation failures on properties other than Name are ignored, and the method then
        /// returns true with a null message.
        /// </summary>
        public bool IsCompanyValidated(CompanyData companyData, out string message)
        {
            ICompany company = TransformCompany(companyData);

            if (company == null)
            {
                message = Properties.Resources.InvalidCompanyErrorMessage;

                return false;
            }

            IResult result = FCompany.ValidateCompany(company);
            if (!result.Success)
            {
                // Only ObjectValidationException errors are requested here, and the cast in the
                // loop below relies on this type filter.
                var exceptions = result.GetErrors(true, typeof(ObjectValidationException));
                if (exceptions != null && exceptions.Length > 0)
                {
                    // For example, errors on NIP and Name yield AddRangeErrorMessage and false. An
                    // error on NIP alone falls through to true.
                    foreach (Exception exception in exceptions)
                        if (((ObjectValidationException)exception).PropertyName == "Name")
                        {
                            message = Properties.Resources.AddRangeErrorMessage;

                            return false;
                        }
                }
            }

            message = null;

            return true;
        }

        /// <summary>
        /// Loads all companies and picks the one whose IntId equals companyData.Id. It then
        /// overwrites that object's fields, main address, main contact and bank accounts from the
        /// DTO and returns it, or returns null when no company matches. The returned object is the
        /// one from the loaded list, changed in place.
        /// </summary>
        private ICompany TransformCompany(CompanyData companyData)
        {
            System.Collections.Generic.List<ICompany> list;
            SCTUtility.Verify(FCompany.GetCompany(out list));

            ICompany company = list.FirstOrDefault(c => c.Id.IntId == companyData.Id);

            if (company != null && company.Id.IntId == companyData.Id)
            {
                company.BeginDate = companyData.BeginDate;
                company.EndDate = companyData.EndDate;
                company.Name = companyData.Name;
                company.PersonFirstName = companyData.PersonFirstName;
                company.PersonSurname = companyData.PersonSurname;
                company.PersonBirthDate = companyData.PersonBirthDate;
                company.NIP = companyData.Nip;
                company.NIP_UE = companyData.NipUE;
                company.NIP_EX = companyData.NipEX;
                company.PESEL = companyData.Pesel;
                company.REGON = companyData.Regon;
                company.ShortName = companyData.ShortName;
                company.VIES = companyData.Vies;
                company.SME = companyData.SME;
                company.BDO = companyData.Bdo;
                company.KRS = companyData.Krs;
                company.CompanyPersonKind = companyData.CompanyPersonKind;
                // Address                
                company.Contact.MainPostOfficeAddress.AddressName = companyData.Address.Name;
                company.Contact.MainPostOfficeAddress.ApartmentNo = companyData.Address.ApartmentNo;
                company.Contact.MainPostOfficeAddress.Commune = companyData.Address.Commune;
                company.Contact.MainPostOfficeAddress.Country = companyData.Address.Country;
                company.Contact.MainPostOfficeAddress.District = companyData.Address.District;
                company.Contact.MainPostOfficeAddress.HouseNo = companyData.Address.HouseNo;
                company.Contact.MainPostOfficeAddress.Place = companyData.Address.City;
                company.Contact.MainPostOfficeAddress.PostCode = companyData.Address.PostCode;
                company.Contact.MainPostOfficeAddress.PostOffice = companyData.Address.PostOffice;
                company.Contact.MainPostOfficeAddress.PostOfficeBox = companyData.Address.PostOfficeBox;
                company.Contact.MainPostOfficeAddress.Province = companyData.Address.Province;
                company.Contact.MainPostOfficeAddress.Street = companyData.Address.Street;
                // Contact
                company.Contact.MainTeleITContact.Description = companyData.TeleITContact.Description;
                // The DTO's Email and Fax1 go to Email1 and Fax on the company contact.
                company.Contact.MainTeleITContact.Email1 = companyData.TeleITContact.Email;
                company.Contact.MainTeleITContact.Fax = companyData.TeleITContact.Fax1;
                company.Contact.MainTeleITContact.Fax2 = companyData.TeleITContact.Fax2;
                company.Contact.MainTeleITContact.Name = companyData.TeleITContact.Name;
                company.Contact.MainTeleITContact.Telephone1 = companyData.TeleITContact.Telephone1;
                company.Contact.MainTeleITContact.Telephone2 = companyData.TeleITContact.Telephone2;
                company.Contact.MainTeleITContact.WWW = companyData.TeleITContact.WWW;

                // BankAccounts
                var accounts = new System.Collections.Generic.List<S_BankingInfos.IAccount>();
                S_BankingInfos.IAccount mainAccount = null;
                // Creating BankingInfo here lets the account lookups and assignments below run on
                // a company that had no banking data.
                if (company.BankingInfo == null)
                {
                    company.BankingInfo = new S_BankingInfos.CBankingInfo();
                }
                // The account list is rebuilt from the DTO alone. Stored accounts whose numbers
                // are absent from companyData.BankAccounts are therefore dropped when the array is
                // replaced below.
                foreach (var bankAccount in companyData.BankAccounts)
                {
                    // Existing accounts are matched by AccountNo. When the company has no
                    // accounts, every DTO entry becomes a new CAccount.
                    S_BankingInfos.IAccount account = company.BankingInfo.Accounts.Count() <= 0
                        ? null
                        : company.BankingInfo.Accounts.DefaultIfEmpty(null).FirstOrDefault(x => x.AccountNo.Equals(bankAccount.AccountNo));

                    if (account == null)
                    {
                        account = new S_BankingInfos.CAccount(bankAccount.AccountName, bankAccount.BankName, bankAccount.AccountNo)
                        {
                            Currency = bankAccount.Currency,
                            Description = bankAccount.Description,
                            SWIFT_BIC = bankAccount.Swift_Bic,
                            Active = bankAccount.IsActive
                        };
                    }
                    else
                    {
                        // A matched account object is reused and updated in place, so it keeps
                        // anything else it holds.
                        account.AccountName = bankAccount.AccountName;
                        account.AccountNo = bankAccount.AccountNo;
                        account.Currency = bankAccount.Currency;
                        account.BankName = bankAccount.BankName;
                        account.Description = bankAccount.Description;
                        account.SWIFT_BIC = bankAccount.Swift_Bic;
                        account.Active = bankAccount.IsActive;
                        account.VatAccount = bankAccount.IsVatAccount;
                    }

                    accounts.Add(account);

                    // If several entries are marked default, the last one in DTO order wins.
                    if (bankAccount.IsDefault)
                        mainAccount = account;
                }

                company.BankingInfo.Accounts = accounts.ToArray();
                // The main account is the default-flagged one, otherwise the first account in DTO
                // order, otherwise null for an empty list. Example: accounts A and B with only B
                // default gives B; with neither default it gives A.
                company.BankingInfo.MainAccount = (accounts.Count > 0) ? ((mainAccount != null) ? mainAccount : accounts[0]) : null;

                return company;
            }

            return null;
        }

        /// <summary>
        /// Returns the inverse of FOnlineLicencing.IsDemoLicenceSafe(). A true result there blocks
        /// modification with the CanNotModifyCompanyDataWhenDemoLicence message.
        /// </summary>
        private bool IsDemoLicenceSafe(out string message)
        {
            if (FOnlineLicencing.IsDemoLicenceSafe())
            {
                message = Properties.Resources.CanNotModifyCompanyDataWhenDemoLicence;

                return false;
            }

            message = null;

            return true;
        }

        #endregion validate
    }
}
