/*
 * Describes a stored report definition with audit fields, catalog, version and raw file bytes,
 * plus the document types it applies to as RepXSubType entries.
 */
using System.Xml.Serialization;
using System;
using System.Runtime;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.DTO.Reports
{
    public class RepXReport
    {
        public int Id { get; set; }
        public int BaseReportId { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public int CreatedBy { get; set; }
        public System.DateTime ModifiedDate { get; set; }
        public int ModifiedBy { get; set; }
        public bool Active { get; set; }
        public string Name { get; set; }
        public int Type { get; set; }
        public Guid Catalog { get; set; }
        public bool Irremovable { get; set; }
        public string Version { get; set; }
        public int NeedsSchemaRebuild { get; set; }

        /// <summary>
        /// XmlIgnore leaves the raw bytes out when this object is serialized to XML.
        /// </summary>
        [XmlIgnore]
        public byte[] File { get; set; }
        /// <summary>
        /// Starts as an empty list, so a new report has no subtypes rather than null.
        /// </summary>
        public List<RepXSubType> SubTypes {get; set;}=new List<RepXSubType>();
    }
    public class RepXSubType
    {
        public int Id { get; set; }
        public int DocumentTypeId { get; set; }
    }
}
