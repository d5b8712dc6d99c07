using PrilaDex.Subjects.Interfaces.TaxPayer.Enums;

namespace PrilaDex.Subjects.Interfaces.TaxPayer.DTO
{
    /// <summary>
    /// The number a taxpayer is looked up by in a registry, and its kind.
    /// </summary>
    public class TaxPayerId
    {
        public TaxPayerId(TaxPayerIdType type, string value)
        {
            Type = type;
            Value = value;
        }

        public TaxPayerIdType Type { get; }

        public string Value { get; }
    }
}
