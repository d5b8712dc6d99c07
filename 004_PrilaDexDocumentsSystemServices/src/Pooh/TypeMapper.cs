/*
 * Maps company, contractor and repository contractor objects onto the contractor payloads sent to
 * the Puchatek service. Every mapping reduces the NIP to digits only. Address and contact fields
 * are copied only when Contact and the relevant sub-object exist, and are otherwise left null. The
 * company and contractor mappings to IContractorData differ only in Email and SageSerialNumber.
 * The company version writes empty strings there, while the contractor version copies Email1 and
 * the contractor's GuidId.
 */
namespace PrilaDex.DocumentsSystem.Services.Pooh
{
    #region Using Directmives
    using PrilaDex.DocumentsSystem.Services;
    using PrilaDex.Puchatek.Core;
    using System.Text.RegularExpressions;
    using PrilaDex.Puchatek.AppClient;
    using Symfonia.Common.Subjects.Contractors;
    using System;
    #endregion

    /// <summary>
    /// Profiler do mapowania dwóch typów danych
    /// </summary>
    internal class TypeMapper : ITypeMapper
    {
        /// <summary>
        /// Tworzy kontratkora dla Poohadek
        /// </summary>
        /// <param name="company"></param>
        /// <returns></returns>
        public IContractorData CompanyToContractorData(Symfonia.Common.Subjects.Company.ICompany company)
        {
            // KRS is always an empty string, and Representatives is always an empty list.
            ContractorDataDTO result = new ContractorDataDTO();
            result.KRS = "";
            result.Name = company.Name;
            // A null NIP makes Regex.Replace throw ArgumentNullException, so the company must have
            // a NIP.
            result.NIP = PrepareNIP(company.NIP);
            result.REGON = company.REGON;

            // Without Contact, the address, phone, email and serial number stay null, while name,
            // NIP, REGON, KRS and Representatives are still filled.
            if (company.Contact != null)
            {
                if (company.Contact.MainPostOfficeAddress != null)
                {
                    result.City = company.Contact.MainPostOfficeAddress.Place;
                    result.FlatNo = company.Contact.MainPostOfficeAddress.ApartmentNo;
                    result.PostCode = company.Contact.MainPostOfficeAddress.PostCode;
                    result.Street = company.Contact.MainPostOfficeAddress.Street;
                    result.StreetNo = company.Contact.MainPostOfficeAddress.HouseNo;
                }

                if (company.Contact.MainTeleITContact != null)
                {
                    // Email and SageSerialNumber become empty strings only when MainTeleITContact
                    // exists; otherwise they stay null.
                    result.Email = "";
                    result.Phone = company.Contact.MainTeleITContact.Telephone1;
                    result.SageSerialNumber = "";
                }
            }

            // Representatives is an empty list rather than null, so readers can iterate over it
            // without a null check.
            result.Representatives = new System.Collections.Generic.List<Representative>();
            return result;
        }
        /// <summary>
        /// Tworzy kontratkora dla Poohadek
        /// </summary>
        /// <param name="contractor"></param>
        /// <returns></returns>
        public IContractorData ContractorToContractorData(Symfonia.Common.Subjects.Contractors.IContractor contractor)
        {
            ContractorDataDTO result = new ContractorDataDTO();
            result.KRS = "";
            result.Name = contractor.Name;
            result.NIP = PrepareNIP(contractor.NIP);
            result.REGON = contractor.REGON;

            // Same null handling as the company mapping: missing Contact leaves address and
            // contact fields null.
            if (contractor.Contact != null)
            {
                if (contractor.Contact.MainPostOfficeAddress != null)
                {
                    result.City = contractor.Contact.MainPostOfficeAddress.Place;
                    result.FlatNo = contractor.Contact.MainPostOfficeAddress.ApartmentNo;
                    result.PostCode = contractor.Contact.MainPostOfficeAddress.PostCode;
                    result.Street = contractor.Contact.MainPostOfficeAddress.Street;
                    result.StreetNo = contractor.Contact.MainPostOfficeAddress.HouseNo;
                }

                if (contractor.Contact.MainTeleITContact != null)
                {
                    result.Email = contractor.Contact.MainTeleITContact.Email1;
                    result.Phone = contractor.Contact.MainTeleITContact.Telephone1;
                    // The serial number is the contractor id's GuidId in default Guid text form,
                    // set only when MainTeleITContact exists.
                    result.SageSerialNumber = contractor.Id.GuidId.ToString();
                }
            }

            result.Representatives = new System.Collections.Generic.List<Representative>();
            return result;
        }

        /// <summary>
        /// Tworzy obiekt do rejestracji kontrahenta w usłudze al-US
        /// </summary>
        /// <param name="contractor"></param>
        /// <returns></returns>
        public ContractorRequest ContractorToContratorRequest(Symfonia.Common.Subjects.Contractors.IContractor contractor)
        {
            // Only NIP, FriendlyName and Email are filled; Email is set only when both Contact and
            // MainTeleITContact are non-null.
            ContractorRequest request = new ContractorRequest();
            request.NIP = PrepareNIP(contractor.NIP);
            request.FriendlyName = contractor.Name;
            if (contractor.Contact != null && contractor.Contact.MainTeleITContact != null)
                request.Email = contractor.Contact.MainTeleITContact.Email1;

            return request;
        }

        public ContractorRequest EdsContractorToContratorRequest(IRepositoryContractor contractor)
        {
            ContractorRequest request = new ContractorRequest();
            // Filters the NIP inline the same way PrepareNIP does, so "PL 123-456-78-90" becomes
            // "1234567890"; a null NIP throws.
            request.NIP = Regex.Replace(contractor.NIP, "[^0-9]", "");
            request.FriendlyName = contractor.Name;
            request.Email = contractor.Email;
            // Individual and the address fields are copied as they stand, with no null handling
            // beyond what the source properties return.
            request.Individual = contractor.NaturalPerson;
            request.City = contractor.City;
            request.FlatNo = contractor.FlatNumber;
            request.PostCode = contractor.PostalCode;
            request.Street = contractor.Street;
            request.StreetNo = contractor.HouseNumber;

            return request;
        }

        /// <summary>
        /// Tworzy obiekt do rejestracji kontrahenta incydentalnego w usłudze al-US
        /// </summary>
        /// <param name="NIP"></param>
        /// <returns></returns>
        public ContractorRequest IncidentalContractor(string NIP)
        {
            // Only the digit-only NIP and a fixed friendly name are set; all other request fields
            // keep their defaults.
            ContractorRequest request = new ContractorRequest();

            request.NIP = PrepareNIP(NIP);
            request.FriendlyName = "Kontrahent incydentalny";

            return request;
        }

        /// <summary>
        /// Usuwa z NIP wszystkie znaki poza cyframi
        /// </summary>
        /// <param name="NIP"></param>
        /// <returns></returns>
        private string PrepareNIP(string NIP)
        {
            // Every non-digit character is removed, so "123-45-67-890" becomes "1234567890", and a
            // string with no digits becomes empty.
            return Regex.Replace(NIP, "[^0-9]", "");
        }
    }
}
