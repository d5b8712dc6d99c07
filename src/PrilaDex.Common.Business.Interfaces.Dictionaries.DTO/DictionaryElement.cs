using System.Collections.Generic;

namespace PrilaDex.Common.Business.Interfaces.Dictionaries.DTO
{
    /// <summary>
    /// An element of a common (company) dictionary as the dictionary repository reads it; the same
    /// element the metadata dictionaries serve, so the trade dictionaries can hand it on.
    /// </summary>
    public class DictionaryElement : PrilaDex.Common.Metadata.API.DTO.DictionaryElement
    {
        /// <summary>
        /// The element's extended attributes (e.g. "kraj.czyUE" of a country); null when the
        /// repository was asked not to read them.
        /// </summary>
        public List<DictionaryElementAttribute> ExtendedAttributes { get; set; }
    }

    /// <summary>
    /// An extended attribute of a dictionary element: its name and value of the attribute's type.
    /// </summary>
    public class DictionaryElementAttribute
    {
        public string Name { get; set; }

        public dynamic Value { get; set; }
    }
}
