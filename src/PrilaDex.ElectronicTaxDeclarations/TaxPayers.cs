/*
 * Immutable records for the two subject kinds EtdXmlParser builds: NaturalPerson from an
 * OsobaFizyczna element and LegalEntity from an OsobaNiefizyczna element. Each constructor stores
 * its arguments unchanged, including nulls for elements absent from the XML. Kind is fixed by the
 * class, so callers can switch on Kind and then cast.
 */
using System;

namespace PrilaDex.ElectronicTaxDeclarations
{
    /// <summary>A natural person named in a tax declaration (payer or remitter).</summary>
    public class NaturalPerson : ITaxPayer
    {
        /// <summary>
        /// The argument order differs from the property order: NIP comes before the names and PESEL
        /// comes last.
        /// </summary>
        public NaturalPerson(TaxPayerRole role, string nip, string firstName, string familyName, DateTime? dateOfBirth, string pesel)
        {
            Role = role;
            NIP = nip;
            FirstName = firstName;
            FamilyName = familyName;
            DateOfBirth = dateOfBirth;
            PESEL = pesel;
        }

        public TaxPayerRole Role { get; }
        public TaxPayerKind Kind => TaxPayerKind.NaturalPerson;
        public string NIP { get; }
        public string FirstName { get; }
        public string FamilyName { get; }
        public DateTime? DateOfBirth { get; }
        public string PESEL { get; }
    }

    /// <summary>An entity (not a natural person) named in a tax declaration (payer or remitter).</summary>
    public class LegalEntity : ITaxPayer
    {
        public LegalEntity(TaxPayerRole role, string nip, string fullName, string regon)
        {
            Role = role;
            NIP = nip;
            FullName = fullName;
            REGON = regon;
        }

        public TaxPayerRole Role { get; }
        public TaxPayerKind Kind => TaxPayerKind.Entity;
        public string NIP { get; }
        public string FullName { get; }
        public string REGON { get; }
    }
}
