// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.DTO
{
    public class AdditionalFieldDefinition
    {
        public int ClasificationDefId { get; set; }
        public int DimensionId { get; set; }
        public Guid ClasificationGuid { get; set; }
        public Guid ClasificationDefGuid { get; set; }
        public Guid DimensionGuid { get; set; }
        public string DimensionName { get; set; }
        public string DimensionSymbol { get; set; }
        /// <summary>Assembly-qualified name of the value type (System.String, System.Int32 ...).</summary>
        public string DimensionType { get; set; }
        public int? DictionaryId { get; set; }
        public bool IsActive { get; set; }
        public bool IsFavorite { get; set; }
        public bool IsRequired { get; set; }
        public bool IsVisible { get; set; }
        public int Order { get; set; }
    }
}
