namespace PrilaDex.ElectronicTaxDeclarations
{
    /// <summary>Role of a subject named on a tax form.</summary>
    public enum TaxPayerRole
    {
        TaxPayer,
        TaxRemitter,
        /// <summary>Neither role (the declaration view's subject of another role).</summary>
        None,
        /// <summary>The declaration view's name for TaxPayer.</summary>
        Taxpayer = TaxPayer
    }

    /// <summary>Kind of a subject named on a tax form.</summary>
    public enum TaxPayerKind
    {
        NaturalPerson,
        Entity
    }

    /// <summary>
    /// A taxpayer or tax remitter read from a tax form or JPK file: its role on the form and whether
    /// it is a natural person or an entity.
    /// </summary>
    public interface ITaxPayer
    {
        TaxPayerRole Role { get; }
        TaxPayerKind Kind { get; }
    }
}
