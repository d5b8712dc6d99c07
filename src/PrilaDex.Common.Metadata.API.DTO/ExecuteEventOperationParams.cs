using System;

namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>What changed on a form: the field, its path in the data and the old and new values.</summary>
    public class ExecuteEventOperationParams
    {
        public string FieldName { get; set; }

        public string FieldPath { get; set; }

        public object OldValue { get; set; }

        public object NewValue { get; set; }

        /// <summary>True when the field was cleared (no new value, or empty text).</summary>
        public bool IsNewValueEmpty
        {
            get { return NewValue == null || NewValue is string text && text.Length == 0; }
        }

        /// <summary>The same change with typed values; with convertNulls a missing value becomes the default of T.</summary>
        public ExecuteEventOperationParams<T> CreateTyped<T>(bool convertNulls)
        {
            return new ExecuteEventOperationParams<T>
            {
                FieldName = FieldName,
                FieldPath = FieldPath,
                OldValue = OldValue,
                NewValue = NewValue,
                OldTypedValue = ConvertValue<T>(OldValue, convertNulls),
                NewTypedValue = ConvertValue<T>(NewValue, convertNulls)
            };
        }

        private static T ConvertValue<T>(object value, bool convertNulls)
        {
            if (value is T typed)
                return typed;
            if (value == null || value is string s && s.Length == 0)
            {
                if (convertNulls || default(T) == null)
                    return default(T);
                throw new InvalidCastException("Brak wartości typu " + typeof(T).Name);
            }
            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (target.IsEnum)
                return (T)(value is string name ? Enum.Parse(target, name) : Enum.ToObject(target, value));
            if (target == typeof(Guid))
                return (T)(object)Guid.Parse(value.ToString());
            return (T)Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public class ExecuteEventOperationParams<T> : ExecuteEventOperationParams
    {
        public T OldTypedValue { get; set; }

        public T NewTypedValue { get; set; }
    }
}
