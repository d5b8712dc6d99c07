using System;

namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    /// <summary>Value of one declaration field, kept in the column of its type.</summary>
    public class DeclarationFieldValueDTO
    {
        public int FieldNumber { get; set; }
        public string StringValue { get; set; }
        public decimal? AmountValue { get; set; }
        public int? IntegerValue { get; set; }
        public DateTime? DateValue { get; set; }
        /// <summary>The value of a choice (check) field: the number of the option ticked.</summary>
        public int? CheckValue { get; set; }

        /// <summary>The value that is set (text, amount, integer, date or check), or null when none is.</summary>
        public object GetValue()
        {
            if (StringValue != null)
                return StringValue;
            if (AmountValue.HasValue)
                return AmountValue.Value;
            if (IntegerValue.HasValue)
                return IntegerValue.Value;
            if (DateValue.HasValue)
                return DateValue.Value;
            if (CheckValue.HasValue)
                return CheckValue.Value;
            return null;
        }
    }
}
