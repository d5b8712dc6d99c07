/*
 * Represents a product batch by its number, once as wrapped values obtained by name through
 * GetProp and once as a flat row whose Props lists its two property names.
 */
using System.Xml.Serialization;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class KsefProductBatches : ComplexTypeWrapper
    {
        [XmlElement("Id")]
        public virtual ISimpleTypeWrapper<int> Id => GetProp("Id",
            () => new SimpleTypeWrapper<int>());
        
        [XmlElement("ProductBatchNumber")]
        public virtual ISimpleTypeWrapper<string> ProductBatchNumber => GetProp("ProductBatchNumber",
            () => new SimpleTypeWrapper<string>());
        
    }
    
    public class KsefProductBatchesLight : LightDataRow
    {
        public int Id { get; set; }
        public string? ProductBatchNumber { get; set; }
        


        public static string[] Props => LocalProps;

        /// <summary>
        /// Holds just the two names, which match the properties of both classes declared here.
        /// </summary>
        protected static readonly string[] LocalProps =
        [
            "Id",
            "ProductBatchNumber",
        ];
    }
}
