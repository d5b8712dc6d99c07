/*
 * Holds the single kod XML element, read and written by XmlSerializer.
 */
using System.Xml.Serialization;

namespace PrilaDex.Handel.Dal.Entities
{
    public class FunduszPr
    {
        [XmlElement("kod")]
        public string Kod { get; set; }
    }
}
