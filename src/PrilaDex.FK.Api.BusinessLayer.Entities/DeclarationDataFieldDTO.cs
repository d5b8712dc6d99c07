using System;

namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>One stored field of a declaration: its number on the form and its typed value.</summary>
    public class DeclarationDataFieldDTO
    {
        public int FieldNumber { get; set; }
        public string StringValue { get; set; }
        public decimal? AmountValue { get; set; }
        public int? IntegerValue { get; set; }
        public DateTime? DateValue { get; set; }
        /// <summary>The value of a choice (check) field: the number of the option ticked.</summary>
        public int CheckValue { get; set; }
        /// <summary>Extra data of the field; for list fields, the XML of one row.</summary>
        public string ExtendedFields { get; set; }
        /// <summary>The text of a descriptive field.</summary>
        public string Description { get; set; }
    }
}
