/*
 * Serves the company's data as dated periods. Each query reads every period again from the core
 * through FCompany.GetCompany, maps each to CompanyData, sorts them oldest first and sets each
 * period's EndDate to the day before the next one begins, so nothing is cached between calls.
 * ModifyCompanyData writes one period straight to SSCommon.STCompanyData with a parameterised
 * UPDATE or INSERT and then raises CompanyDataChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Company.Interfaces.DTO;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;
using Symfonia.Common.Subjects.Company;

namespace PrilaDex.Company.Interfaces.Repositories
{
    /// <summary>
    /// The company's data by periods, kept by the core (FCompany, SSCommon.STCompanyData in the company
    /// database): a period lasts from its BeginDate to the day before the next one begins.
    /// </summary>
    public class CompanyDataRepository : ICompanyDataRepository
    {
        public event EventHandler<CompanyDataChangedEventArgs> CompanyDataChanged;

        public CompanyData GetCompanyData() => GetCompanyData(SCTDateTime.Today);

        /// <summary>
        /// Because the list is oldest first, LastOrDefault picks the latest period that has begun
        /// by the date; with periods beginning in March and July, a May date gets March's. Returns
        /// null for a date before the first period.
        /// </summary>
        public CompanyData GetCompanyData(DateTime date) => GetFullCompanyData().LastOrDefault(d => d.BeginDate <= date);

        /// <summary>
        /// An overlap test: a period counts if it begins by dateTo and ends on or after dateFrom.
        /// The last period keeps the EndDate the core gave it.
        /// </summary>
        public IList<CompanyData> GetCompanyData(DateTime dateFrom, DateTime dateTo) =>
            GetFullCompanyData().Where(d => d.BeginDate <= dateTo && d.EndDate >= dateFrom).ToList();

        /// <summary>All periods, the oldest first.</summary>
        public IList<CompanyData> GetFullCompanyData()
        {
            SCTUtility.Verify(FCompany.GetCompany(out List<ICompany> companies));
            // The sort is required, because the EndDate loop pairs neighbours and the date lookups
            // assume oldest first.
            var periods = companies.OrderBy(c => c.BeginDate).Select(ToCompanyData).ToList();
            // The last period is skipped. A period followed by one that begins on the 10th ends on
            // the 9th.
            for (int i = 0; i < periods.Count - 1; i++)
                periods[i].EndDate = periods[i + 1].BeginDate.AddDays(-1);
            return periods;
        }

        /// <summary>Stores the period (a new one where its Id is not above 0) and tells the listeners.</summary>
        public void ModifyCompanyData(CompanyData d)
        {
            // A missing address or contact becomes an empty one, so the values array gets nulls
            // instead of failing.
            var a = d.Address ?? new CompanyAddress();
            var t = d.TeleITContact ?? new CompanyTeleITContact();
            // The position in this array is the @p number in the SQL. Id is last (@p24) and only
            // the UPDATE's WHERE uses it. VIES is stored as "1" or "0". NipEX, Pesel, Krs, Bdo,
            // SME, the person fields, EndDate and bank accounts are not written.
            var values = new object[] { d.BeginDate, d.Name, d.ShortName, d.Nip, d.NipUE, d.Regon, d.Vies ? "1" : "0", d.ArchCompanyId, a.Street, a.HouseNo, a.ApartmentNo,
                a.PostCode, a.City, a.PostOffice, a.PostOfficeBox, a.Province, a.District, a.Country, t.Telephone1, t.Telephone2, t.Fax1, t.Fax2, t.Email, t.WWW, d.Id };
            // An Id of 0 or less inserts a new row with a Guid from NEWID().
            if (d.Id > 0)
                DALSql.Execute("UPDATE SSCommon.STCompanyData SET BeginDate = @p0, Name = @p1, ShortName = @p2, NIP = @p3, NIP_UE = @p4, REGON = @p5, VIES = @p6, ArchCompanyId = @p7, " +
                    "Street = @p8, HouseNo = @p9, ApartmentNo = @p10, PostCode = @p11, Place = @p12, PostOffice = @p13, PostOfficeBox = @p14, Province = @p15, District = @p16, " +
                    "Country = @p17, Telephone1 = @p18, Telephone2 = @p19, Fax = @p20, Fax2 = @p21, Email1 = @p22, WWW = @p23 WHERE Id = @p24", values);
            else
                DALSql.Execute("INSERT INTO SSCommon.STCompanyData (Guid, BeginDate, Name, ShortName, NIP, NIP_UE, REGON, VIES, ArchCompanyId, Street, HouseNo, ApartmentNo, " +
                    "PostCode, Place, PostOffice, PostOfficeBox, Province, District, Country, Telephone1, Telephone2, Fax, Fax2, Email1, WWW) VALUES (NEWID(), @p0, @p1, @p2, @p3, " +
                    "@p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19, @p20, @p21, @p22, @p23)", values);
            // Raised after either statement, whether or not a row changed.
            CompanyDataChanged?.Invoke(this, new CompanyDataChangedEventArgs());
        }

        private static CompanyData ToCompanyData(ICompany c)
        {
            // A missing contact or address leaves the matching fields null.
            var a = c.Contact?.MainPostOfficeAddress;
            var t = c.Contact?.MainTeleITContact;
            var accounts = c.BankingInfo?.Accounts ?? new Symfonia.Common.Subjects.BankingInfos.IAccount[0];
            // City comes from Place, Fax1 from Fax and Email from Email1. Each account's IsDefault
            // compares the account with MainAccount by reference, and IsElectronic is not set.
            var data = new CompanyData
            {
                Id = c.Id.IntId, BeginDate = c.BeginDate, EndDate = c.EndDate, Name = c.Name, ShortName = c.ShortName, Nip = c.NIP, NipUE = c.NIP_UE, NipEX = c.NIP_EX,
                Regon = c.REGON, Pesel = c.PESEL, Krs = c.KRS, Bdo = c.BDO, Vies = c.VIES, SME = c.SME, CompanyPersonKind = c.CompanyPersonKind,
                PersonFirstName = c.PersonFirstName, PersonSurname = c.PersonSurname, PersonBirthDate = c.PersonBirthDate, ArchCompanyId = c.ArchCompanyId,
                Address = new CompanyAddress
                {
                    Name = a?.AddressName, Country = a?.Country, Province = a?.Province, District = a?.District, Commune = a?.Commune, City = a?.Place, Street = a?.Street,
                    HouseNo = a?.HouseNo, ApartmentNo = a?.ApartmentNo, PostCode = a?.PostCode, PostOffice = a?.PostOffice, PostOfficeBox = a?.PostOfficeBox
                },
                TeleITContact = new CompanyTeleITContact
                {
                    Name = t?.Name, Description = t?.Description, Telephone1 = t?.Telephone1, Telephone2 = t?.Telephone2, Fax1 = t?.Fax, Fax2 = t?.Fax2, Email = t?.Email1, WWW = t?.WWW
                },
                BankAccounts = accounts.Select(x => new BankAccount
                {
                    Id = x.Id?.IntId ?? 0, AccountName = x.AccountName, BankName = x.BankName, AccountNo = x.AccountNo, Currency = x.Currency, Description = x.Description,
                    Swift_Bic = x.SWIFT_BIC, IsActive = x.Active, IsVatAccount = x.VatAccount, IsDefault = x == c.BankingInfo.MainAccount
                }).ToList()
            };
            // Null when no account matches MainAccount.
            data.DefaultBankAccount = data.BankAccounts.FirstOrDefault(b => b.IsDefault);
            return data;
        }
    }
}
