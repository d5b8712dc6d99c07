/*
 * Converts field values to and from their XML text. ToType parses text into a requested type,
 * Format writes a value as text, and ConvertTo joins the two so a value of one type reaches
 * another through its text. Both directions use XmlConvert formats for bool, DateTime and
 * TimeSpan, Base64 for byte arrays and the invariant culture otherwise, so Format's output is what
 * ToType reads back.
 */
using System;
using System.Globalization;
using System.Xml;

namespace PrilaDex.Common.Metadata.API.Tools
{
    /// <summary>Converts field values to and from the text of form data elements (XML formats, invariant culture).</summary>
    public static class XmlConverter
    {
        /// <summary>The text as a value of the type; empty text gives the type's default.</summary>
        public static object ToType(string text, Type type)
        {
            // Nullable types are unwrapped so "int?" parses like "int"; the original type still
            // decides what empty text gives.
            var target = Nullable.GetUnderlyingType(type) ?? type;
            // String and object targets take the text as is, null or empty included, before the
            // empty check below.
            if (target == typeof(string) || target == typeof(object))
                return text;
            // Empty or null text gives 0, false and the like for non-nullable value types, and
            // null for nullable and reference types.
            if (string.IsNullOrEmpty(text))
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            // Numeric text such as "2" maps to the member with that value; other text is taken as
            // a member name.
            if (target.IsEnum)
                return int.TryParse(text, out var number) ? Enum.ToObject(target, number) : Enum.Parse(target, text);
            if (target == typeof(Guid))
                return Guid.Parse(text);
            // Lowercasing lets "True" read as true.
            if (target == typeof(bool))
                return text == "1" || XmlConvert.ToBoolean(text.ToLowerInvariant());
            // RoundtripKind keeps the kind the text states: a trailing "Z" gives a UTC value, text
            // without a zone an unspecified one.
            if (target == typeof(DateTime))
                return XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind);
            // XmlConvert reads the xsd:duration form, e.g. "PT1H30M", which is also what Format
            // writes.
            if (target == typeof(TimeSpan))
                return XmlConvert.ToTimeSpan(text);
            if (target == typeof(byte[]))
                return Convert.FromBase64String(text);
            // Numbers and other convertible types; the invariant culture makes "1.5" read with a
            // decimal point whatever the machine's culture.
            return Convert.ChangeType(text, target, CultureInfo.InvariantCulture);
        }

        public static string Format(object value)
        {
            // Order matters: DateTime, TimeSpan and enums are also IFormattable, so their cases
            // must come before the general IFormattable case.
            switch (value)
            {
                case null: return null;
                case string s: return s;
                case bool b: return XmlConvert.ToString(b);
                case DateTime d: return XmlConvert.ToString(d, XmlDateTimeSerializationMode.RoundtripKind);
                case TimeSpan t: return XmlConvert.ToString(t);
                case byte[] bytes: return Convert.ToBase64String(bytes);
                // Writes the member name, which ToType reads back by name.
                case Enum e: return e.ToString();
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return value.ToString();
            }
        }

        /// <summary>The value as the given type (the conversions a field or row property needs).</summary>
        public static object ConvertTo(object value, Type type)
        {
            // Null, or a value already of the type, skips conversion; null asked as int gives 0.
            if (value == null || type.IsInstanceOfType(value))
                return value ?? (type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null);
            // Other values go through their text, e.g. int 1 to bool formats as "1" and reads back
            // as true, int 3 to an enum gives the member with value 3.
            return ToType(Format(value), type);
        }
    }
}
