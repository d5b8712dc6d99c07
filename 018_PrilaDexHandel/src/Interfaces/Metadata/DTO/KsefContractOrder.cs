/*
 * Represents a dated reference number for a contract or order in two forms. KsefContractOrder
 * wraps each field in a wrapper obtained by name through GetProp. KsefContractOrderLight holds
 * plain values with a Props list of its three property names.
 */
using System;
using System.Xml.Serialization;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class KsefContractOrder : ComplexTypeWrapper
    {
        [XmlElement("Id")]
        public virtual ISimpleTypeWrapper<int> Id => GetProp("Id",
            () => new SimpleTypeWrapper<int>());
        
        /// <summary>
        /// The date is nullable, so a reference can carry a number without a date.
        /// </summary>
        [XmlElement("ReferenceDate")]
        public virtual ISimpleTypeWrapper<DateTime?> ReferenceDate => GetProp("ReferenceDate",
            () => new SimpleTypeWrapper<DateTime?>());

    
        [XmlElement("ReferenceNumber")]
        public virtual ISimpleTypeWrapper<string> ReferenceNumber => GetProp("ReferenceNumber",
            () => new SimpleTypeWrapper<string>());
    }
    
    public class KsefContractOrderLight : LightDataRow
    {
        public int Id { get; set; }
        public DateTime? ReferenceDate { get; set; }
        public string? ReferenceNumber { get; set; }


        public static string[] Props => LocalProps;

        /// <summary>
        /// The order and spelling follow the property declarations above.
        /// </summary>
        protected static readonly string[] LocalProps =
        [
            "Id",
            "ReferenceDate",
            "ReferenceNumber",
        ];
    }
}
