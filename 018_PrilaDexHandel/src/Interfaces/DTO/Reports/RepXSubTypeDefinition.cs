/*
 * Describes a document type that a report can use: id, shortcut, name and sub-catalog.
 */
using PrilaDex.Common.Interfaces.Serializable;

namespace PrilaDex.Handel.Interfaces.DTO.Reports
{
    /// <summary>
    /// DTO for RepX report DocumentsTypes
    /// </summary>
    public class RepXSubTypeDefinition
    {
        public int Id { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
        public string SubCatalog { get; set; }
    }
}
