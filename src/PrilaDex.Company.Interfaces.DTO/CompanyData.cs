using System;
using System.Collections.Generic;

namespace PrilaDex.Company.Interfaces.DTO
{
    /// <summary>
    /// The data of the company (the user of the program) valid from BeginDate to EndDate: names,
    /// tax numbers, address, contact and bank accounts.
    /// </summary>
    public class CompanyData
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string ShortName { get; set; }

        public string Nip { get; set; }

        public string NipUE { get; set; }

        public string NipEX { get; set; }

        public bool Vies { get; set; }

        public string Regon { get; set; }

        public string Krs { get; set; }

        public string Bdo { get; set; }

        public string Pesel { get; set; }

        public CompanyPersonKind CompanyPersonKind { get; set; }

        public string PersonFirstName { get; set; }

        public string PersonSurname { get; set; }

        public DateTime? PersonBirthDate { get; set; }

        public bool SME { get; set; }

        public string ArchCompanyId { get; set; }

        public DateTime BeginDate { get; set; }

        public DateTime EndDate { get; set; }

        public CompanyAddress Address { get; set; } = new CompanyAddress();

        public CompanyTeleITContact TeleITContact { get; set; } = new CompanyTeleITContact();

        public IList<BankAccount> BankAccounts { get; set; } = new List<BankAccount>();

        public BankAccount DefaultBankAccount { get; set; }
    }

    /// <summary>
    /// Whether the company is a legal person or a natural person.
    /// </summary>
    public enum CompanyPersonKind
    {
        Company,
        Person,
    }

    /// <summary>
    /// The address of the company.
    /// </summary>
    public class CompanyAddress
    {
        public string Name { get; set; }

        public string Country { get; set; }

        public string Province { get; set; }

        public string District { get; set; }

        public string Commune { get; set; }

        public string City { get; set; }

        public string Street { get; set; }

        public string HouseNo { get; set; }

        public string ApartmentNo { get; set; }

        public string PostCode { get; set; }

        public string PostOffice { get; set; }

        public string PostOfficeBox { get; set; }
    }

    /// <summary>
    /// The telephones, fax, e-mail and web address of the company.
    /// </summary>
    public class CompanyTeleITContact
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public string Telephone1 { get; set; }

        public string Telephone2 { get; set; }

        public string Fax1 { get; set; }

        public string Fax2 { get; set; }

        public string Email { get; set; }

        public string WWW { get; set; }
    }

    /// <summary>
    /// A bank account of the company.
    /// </summary>
    public class BankAccount
    {
        public int Id { get; set; }

        public string AccountName { get; set; }

        public string BankName { get; set; }

        public string AccountNo { get; set; }

        public string Currency { get; set; }

        public string Description { get; set; }

        public string Swift_Bic { get; set; }

        public bool IsVatAccount { get; set; }

        public bool IsActive { get; set; }

        public bool IsDefault { get; set; }

        public bool IsElectronic { get; set; }
    }
}
