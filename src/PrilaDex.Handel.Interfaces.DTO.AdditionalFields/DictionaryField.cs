// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using PrilaDex.Forte.Dictionaries.Interfaces.Repositories;

namespace PrilaDex.Handel.Interfaces.DTO.AdditionalFields
{
    /// <summary>An own field whose value is an element of a common dictionary (its text).</summary>
    public class DictionaryField : AdditionalField<string>
    {
        public int DictionaryId { get; set; }

        public ICmnDictionaryRepository DictionaryRepository { get; set; }

        protected override string ConvertValue(object value) => value.ToString();
    }
}
