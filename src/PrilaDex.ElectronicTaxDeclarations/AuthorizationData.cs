using System;

namespace PrilaDex.ElectronicTaxDeclarations
{
    /// <summary>Which identifier the taxpayer gives in the authorization data.</summary>
    public enum IdentifierType
    {
        Nip,
        Pesel
    }

    /// <summary>
    /// The data that authorize a declaration sent without a qualified signature: the taxpayer's identifier (NIP or
    /// PESEL), names, date of birth and the amount of income of the year before last.
    /// </summary>
    public class AuthorizationData
    {
        public IdentifierType IdentifierType { get; set; }
        public string Nip { get; set; }
        public string Pesel { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public DateTime DateOfBirth { get; set; }
        public decimal AmountOfIncome { get; set; }
    }
}
