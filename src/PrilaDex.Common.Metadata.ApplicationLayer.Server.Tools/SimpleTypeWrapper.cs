using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools
{
    /// <summary>A field with one value; it remembers the value read from the data to report a change.</summary>
    public class SimpleTypeWrapper<T> : TypeWrapper, ISimpleTypeWrapper<T>
    {
        private T value;
        private bool hasElement;

        public SimpleTypeWrapper()
        {
        }

        public SimpleTypeWrapper(T value)
        {
            this.value = value;
        }

        public T Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public T OriginalValue { get; private set; }

        public object ObjectValue
        {
            get { return value; }
            set { this.value = (T)LightDataRow_Convert(value); }
        }

        public override bool IsChanged
        {
            get { return !EqualityComparer<T>.Default.Equals(value, OriginalValue); }
        }

        public override void AcceptChanges()
        {
            OriginalValue = value;
        }

        public override void ReadXml(XElement element)
        {
            hasElement = element != null;
            ReadUIFlags(element);
            value = element == null || element.IsEmpty && !element.HasAttributes && typeof(T) != typeof(string) ? default(T) : Parse(element.Value);
            OriginalValue = value;
        }

        public override XElement WriteXml(bool addNewProperties)
        {
            if (!hasElement && !addNewProperties && !IsChanged && IsVisible && !IsReadOnly)
                return null;
            var element = new XElement(ElementName, Format(value));
            WriteUIFlags(element);
            return element;
        }

        private static object LightDataRow_Convert(object raw)
        {
            if (raw == null || raw is T)
                return raw ?? default(T);
            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (target.IsEnum)
                return raw is string s ? Enum.Parse(target, s) : Enum.ToObject(target, raw);
            if (target == typeof(Guid))
                return Guid.Parse(raw.ToString());
            return Convert.ChangeType(raw, target, CultureInfo.InvariantCulture);
        }

        internal static T Parse(string text)
        {
            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (target == typeof(string))
                return (T)(object)text;
            if (string.IsNullOrEmpty(text))
                return default(T);
            object result;
            if (target.IsEnum)
                result = Enum.Parse(target, text);
            else if (target == typeof(Guid))
                result = Guid.Parse(text);
            else if (target == typeof(bool))
                result = XmlConvert.ToBoolean(text.ToLowerInvariant());
            else if (target == typeof(DateTime))
                result = XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind);
            else if (target == typeof(TimeSpan))
                result = XmlConvert.ToTimeSpan(text);
            else if (target == typeof(byte[]))
                result = Convert.FromBase64String(text);
            else
                result = Convert.ChangeType(text, target, CultureInfo.InvariantCulture);
            return (T)result;
        }

        internal static string Format(T value)
        {
            object raw = value;
            switch (raw)
            {
                case null: return null;
                case string s: return s;
                case bool b: return XmlConvert.ToString(b);
                case DateTime d: return XmlConvert.ToString(d, XmlDateTimeSerializationMode.RoundtripKind);
                case TimeSpan t: return XmlConvert.ToString(t);
                case byte[] bytes: return Convert.ToBase64String(bytes);
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return raw.ToString();
            }
        }

        public override string ToString()
        {
            return Format(value);
        }
    }
}
