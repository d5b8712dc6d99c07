using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Text.RegularExpressions;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;

namespace Symfonia.Common.Subjects.BankingInfos
{
    /// <summary>A bank account (a row of SSCommon.STAccounts).</summary>
    public interface IAccount : IIdentifiable
    {
        new IIdentifier Id { get; set; }
        string AccountName { get; set; }
        string BankName { get; set; }
        string AccountNo { get; set; }
        string Currency { get; set; }
        string Description { get; set; }
        string SWIFT_BIC { get; set; }
        bool Active { get; set; }
        /// <summary>Whether the account is the VAT account of a split payment.</summary>
        bool VatAccount { get; set; }
    }

    public class CAccount : IAccount
    {
        public CAccount(string name, string bankName, string accountNo)
        {
            AccountName = name;
            BankName = bankName;
            AccountNo = accountNo;
        }

        public CAccount(string name, string bankName, string accountNo, string currency, string description)
            : this(name, bankName, accountNo)
        {
            Currency = currency;
            Description = description;
        }

        public IIdentifier Id { get; set; } = CIdentifier.Empty;
        public string AccountName { get; set; }
        public string BankName { get; set; }
        public string AccountNo { get; set; }
        public string Currency { get; set; }
        public string Description { get; set; }
        public string SWIFT_BIC { get; set; }
        public bool Active { get; set; } = true;
        public bool VatAccount { get; set; }
        /// <summary>Whether the account is served by electronic banking.</summary>
        public bool Electronic { get; set; }
    }

    /// <summary>The bank accounts of a subject, one of them the main one.</summary>
    public interface IBankingInfo
    {
        IIdentifier Id { get; set; }
        IAccount[] Accounts { get; set; }
        IAccount MainAccount { get; set; }
    }

    public class CBankingInfo : IBankingInfo
    {
        public CBankingInfo() : this(string.Empty, null) { }

        public CBankingInfo(string name, IAccount[] accounts)
        {
            Name = name;
            Accounts = accounts ?? new IAccount[0];
            MainAccount = Accounts.FirstOrDefault();
        }

        public string Name { get; }
        public IIdentifier Id { get; set; } = CIdentifier.Empty;
        public IAccount[] Accounts { get; set; }
        public IAccount MainAccount { get; set; }
    }

    /// <summary>Bank accounts: Polish NRB and IBAN numbers checked (mod 97), formatted and looked up.</summary>
    public static class FBankingInfos
    {
        public const string PlnShorcut = "PLN";

        private static string Clean(string accountNo) => Regex.Replace(accountNo ?? string.Empty, @"[\s-]", string.Empty).ToUpperInvariant();

        /// <summary>Whether the number starts with a two-letter country code.</summary>
        public static bool HasIBANCountryCode(string accountNo)
        {
            string n = Clean(accountNo);
            return n.Length > 2 && char.IsLetter(n[0]) && char.IsLetter(n[1]);
        }

        public static string RemoveIBANCountryCode(string accountNo)
            => HasIBANCountryCode(accountNo) ? Clean(accountNo).Substring(2) : Clean(accountNo);

        /// <summary>The number in groups of four digits ("PL61 1090 ..." or "61 1090 ...").</summary>
        public static string DecorateAccountNo(string accountNo)
        {
            string n = Clean(accountNo);
            string head = HasIBANCountryCode(n) ? n.Substring(0, 4) : n.Length >= 2 ? n.Substring(0, 2) : n;
            string rest = n.Substring(head.Length);
            var groups = Enumerable.Range(0, (rest.Length + 3) / 4).Select(i => rest.Substring(i * 4, Math.Min(4, rest.Length - i * 4)));
            return string.Join(" ", new[] { head }.Concat(groups)).Trim();
        }

        public static string UndecorateAccountNo(string accountNo) => Clean(accountNo);

        private static bool Mod97(string iban)
        {
            string moved = iban.Substring(4) + iban.Substring(0, 4);
            string digits = string.Concat(moved.Select(c => char.IsLetter(c) ? (c - 'A' + 10).ToString() : c.ToString()));
            return digits.All(char.IsDigit) && BigInteger.Parse(digits) % 97 == 1;
        }

        /// <summary>An error unless the number is an IBAN with a valid check sum.</summary>
        public static IResult ValidateAccountIsIBAN(string accountNo)
        {
            var result = new CResult("FBankingInfos.ValidateAccountIsIBAN");
            string n = Clean(accountNo);
            if (!Regex.IsMatch(n, @"^[A-Z]{2}\d{2}[A-Z0-9]{10,30}$") || !Mod97(n))
                result.Add(new FormatException("Niepoprawny numer rachunku IBAN: " + accountNo));
            return result;
        }

        /// <summary>An error unless the number is a Polish NRB (26 digits) with a valid check sum.</summary>
        public static IResult ValidateAccountIsNRB(string accountNo)
        {
            var result = new CResult("FBankingInfos.ValidateAccountIsNRB");
            string n = RemoveIBANCountryCode(accountNo);
            if (!Regex.IsMatch(n, @"^\d{26}$") || !Mod97("PL" + n))
                result.Add(new FormatException("Niepoprawny numer rachunku NRB: " + accountNo));
            return result;
        }

        /// <summary>An NRB when the number has no country code or a Polish one, else an IBAN.</summary>
        public static IResult ValidateBankAccount(string accountNo)
            => !HasIBANCountryCode(accountNo) || Clean(accountNo).StartsWith("PL") ? ValidateAccountIsNRB(accountNo) : ValidateAccountIsIBAN(accountNo);

        /// <summary>
        /// The accounts of one subject: each number a valid NRB or IBAN, and no number twice. The errors are
        /// <see cref="ObjectValidationException"/>s on AccountNo, the kind its callers show to the user.
        /// </summary>
        public static IResult ValidateBankingInfo(IBankingInfo bankingInfo)
        {
            var result = new CResult("FBankingInfos.ValidateBankingInfo");
            var numbers = new HashSet<string>();
            foreach (var a in bankingInfo?.Accounts ?? new IAccount[0])
            {
                if (string.IsNullOrWhiteSpace(a.AccountNo)) continue;
                foreach (var error in ValidateBankAccount(a.AccountNo).GetErrors(true))
                    result.Add(new ObjectValidationException(nameof(IAccount.AccountNo), error.Message));
                string number = Clean(a.AccountNo);
                if (!numbers.Add(number.StartsWith("PL") ? number.Substring(2) : number))
                    result.Add(new ObjectValidationException(nameof(IAccount.AccountNo), "Rachunek " + a.AccountNo + " występuje więcej niż raz."));
            }
            return result;
        }

        /// <summary>The number as an NRB (26 digits, no country code, no separators).</summary>
        public static IResult NormalizeToNRBAccount(string accountNo, out string nrb)
        {
            nrb = RemoveIBANCountryCode(accountNo);
            return ValidateAccountIsNRB(nrb);
        }

        /// <summary>An error unless the code has the form of a SWIFT/BIC code (8 or 11 characters).</summary>
        public static IResult ValidateSwiftBicCode(string swiftBic)
        {
            var result = new CResult("FBankingInfos.ValidateSwiftBicCode");
            if (!Regex.IsMatch((swiftBic ?? string.Empty).Trim().ToUpperInvariant(), @"^[A-Z]{4}[A-Z]{2}[A-Z0-9]{2}([A-Z0-9]{3})?$"))
                result.Add(new FormatException("Niepoprawny kod SWIFT/BIC: " + swiftBic));
            return result;
        }

        public static string GetCountryCodeFromSwiftBicCode(string swiftBic)
        {
            string s = (swiftBic ?? string.Empty).Trim().ToUpperInvariant();
            return s.Length >= 6 ? s.Substring(4, 2) : string.Empty;
        }

        private static string BankSortCode(string accountNo)
        {
            string n = RemoveIBANCountryCode(accountNo);
            return n.Length == 26 ? n.Substring(2, 8) : null;
        }

        private static IResult LookUpBank(string accountNo, string column, out string value)
        {
            var result = new CResult("FBankingInfos.LookUpBank");
            value = null;
            string code = BankSortCode(accountNo);
            if (code == null) return result.Add(new FormatException("Numer rachunku nie zawiera numeru rozliczeniowego banku: " + accountNo));
            try
            {
                value = DALSql.Scalar("IF OBJECT_ID('SSCommon.STBanks') IS NOT NULL SELECT TOP 1 " + column + " FROM SSCommon.STBanks WHERE SortCode = @p0", code) as string;
                if (value == null) result.Add(new KeyNotFoundException("Nie znaleziono banku o numerze rozliczeniowym " + code + "."));
            }
            catch (Exception e) { result.Add(e); }
            return result;
        }

        /// <summary>The bank's name, from the bank directory SSCommon.STBanks by the sort code in the NRB.</summary>
        public static IResult GetBankNameFromAccountNo(string accountNo, out string bankName) => LookUpBank(accountNo, "Name", out bankName);

        public static IResult GetSwiftBicFromAccountNo(string accountNo, out string swiftBic) => LookUpBank(accountNo, "SwiftBic", out swiftBic);

        public static IResult NewBankingInfo(out IBankingInfo bankingInfo)
        {
            bankingInfo = new CBankingInfo(string.Empty, new IAccount[0]) { Id = new CIdentifier(Guid.NewGuid()) };
            return new CResult("FBankingInfos.NewBankingInfo");
        }

        public static IResult GetAccount(IIdentifier id, out IAccount account)
        {
            IAccount found = null;
            var result = new CResult("FBankingInfos.GetAccount");
            try
            {
                found = DALSql.Query("SELECT Id, Guid, AccountNo, BankName FROM SSCommon.STAccounts WHERE Guid = @p0 OR (@p0 = '00000000-0000-0000-0000-000000000000' AND Id = @p1)",
                    r => (IAccount)new CAccount(string.Empty, r["BankName"] as string, r["AccountNo"] as string) { Id = new CIdentifier(Convert.ToInt32(r["Id"]), (Guid)r["Guid"]) },
                    id.GuidId, id.IntId).FirstOrDefault();
            }
            catch (Exception e) { result.Add(e); }
            account = found;
            return result;
        }

        /// <summary>
        /// Whether the account may be edited: an error when it cannot be read; a change of an
        /// account marked default for KSeF needs confirming.
        /// </summary>
        public static IResult MayEditAccount(IIdentifier id, out IAccount account, out bool dataChangeRequiresConfirmation)
        {
            dataChangeRequiresConfirmation = false;
            var result = new CResult("FBankingInfos.MayEditAccount");
            if (result.Check(GetAccount(id, out account)).Error) return result;
            if (account == null) return result.Add(new KeyNotFoundException("Nie znaleziono rachunku " + id + "."));
            try
            {
                dataChangeRequiresConfirmation = Convert.ToInt32(DALSql.Scalar("SELECT COUNT(*) FROM SSCommon.STAccounts WHERE Guid = @p0 AND IsDefaultForKsef = 1", account.Id.GuidId)) > 0;
            }
            catch (Exception e) { result.Add(e); }
            return result;
        }
    }
}
