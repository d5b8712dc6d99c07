/*
 * Holds two text custom-field values of a foreign order and turns the second into a date on
 * request.
 */
using System;

namespace PrilaDex.Handel.Interfaces.DBO.Documents
{
    public class ForeginOrderCustomFieldsValuesDBO
    {
        public int DocumentId { get; set; }

        public string Dim1Value { get; set; }

        public string Dim2Value { get; set; }

        public DateTime? Dim2DateTime { private get; set; }

        /// <summary>
        /// Returns Dim2DateTime when it is set. Otherwise it returns null for an empty or
        /// whitespace Dim2Value, or else Dim2Value parsed with current-culture rules, where text
        /// such as "abc" gives null.
        /// </summary>
        public DateTime? GetFixedDim2DateTime()
        {
            var tempDate = new DateTime();
            if (Dim2DateTime != null)
            {
                return Dim2DateTime;
            }

            if (string.IsNullOrWhiteSpace(Dim2Value))
            {
                return null;
            }
            

            return DateTime.TryParse(Dim2Value, out tempDate) ? tempDate : (DateTime?)null;
        }
    }
}
