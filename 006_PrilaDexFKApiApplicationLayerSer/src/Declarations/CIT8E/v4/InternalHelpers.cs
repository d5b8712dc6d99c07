/*
 * Converts nullable dates and decimals to and from culture-invariant XML text, with null or blank
 * input giving null, and reads a flag field.
 */
namespace PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.CIT8E.v4
{
    using System.Xml;

    internal static class XmlHelper
    {
        /// <summary>
        /// Only null or text that trims to "0" counts as disabled, so " 0 " gives false and "1"
        /// gives true.
        /// </summary>
        public static bool IsSequenceEnabled(string fieldValue)
        {
            return fieldValue is object && fieldValue.Trim() != "0";
        }
    }

    internal static class LocalConverter
    {
        public static string GetDateAsString(System.DateTime? date)
        {
            if(!date.HasValue)
            {
                return null;
            }

            // Writes only the date part; any time of day is dropped.
            return date.Value.ToString("yyyy-MM-dd");
        }

        public static System.DateTime? GetStringAsDate(string s)
        {
            if(string.IsNullOrWhiteSpace(s))
            {
                return null;
            }

            // Local mode shifts a value that carries an offset into the machine's local time.
            return XmlConvert.ToDateTime(s, XmlDateTimeSerializationMode.Local);
        }

        public static string GetDecimalAsString(decimal? value)
        {
            if(!value.HasValue)
            {
                return null;
            }

            return XmlConvert.ToString(value.Value);
        }

        public static decimal? GetStringAsDecimal(string s)
        {
            if(string.IsNullOrWhiteSpace(s))
            {
                return null;
            }

            // A decimal comma becomes a point, so "12,5" parses as 12.5; unreadable text makes
            // XmlConvert throw FormatException.
            return XmlConvert.ToDecimal(s.Replace(',', '.'));
        }
    }
}
