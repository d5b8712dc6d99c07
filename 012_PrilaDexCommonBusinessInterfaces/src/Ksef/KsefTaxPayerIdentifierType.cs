/*
 * Kinds of taxpayer identifier. EnumMember fixes each serialized name to match the member name.
 */
using System.Runtime.Serialization;

namespace PrilaDex.Common.Business.Interfaces.Ksef
{
    public enum KsefTaxPayerIdentifierType
    {
        [EnumMember(Value = "Nip")]
        Nip,
        [EnumMember(Value = "InternalId")]
        InternalId,
        [EnumMember(Value = "NipVatUe")]
        NipVatUe
    }
}
