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

        /// <summary>
        /// The same change with typed values (null for a missing value); a value that cannot be read as T
        /// throws with throwIfTypeNotMatch, else gives null.
        /// </summary>
        public ExecuteEventOperationParams<T> CreateTyped<T>(bool throwIfTypeNotMatch) where T : struct
        {
            return new ExecuteEventOperationParams<T>
            {
                FieldName = FieldName,
                FieldPath = FieldPath,
                OldValue = OldValue,
                NewValue = NewValue,
                OldTypedValue = ConvertValue<T>(OldValue, throwIfTypeNotMatch),
                NewTypedValue = ConvertValue<T>(NewValue, throwIfTypeNotMatch)
            };
        }

        private static T? ConvertValue<T>(object value, bool throwIfTypeNotMatch) where T : struct
        {
            if (value is T typed)
                return typed;
            if (value == null || value is string s && s.Length == 0)
                return null;
            try
            {
                var target = typeof(T);
                if (target.IsEnum)
                    return (T)(value is string name ? Enum.Parse(target, name) : Enum.ToObject(target, value));
                if (target == typeof(Guid))
                    return (T)(object)Guid.Parse(value.ToString());
                return (T)Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception exception) when (!throwIfTypeNotMatch && (exception is FormatException || exception is InvalidCastException || exception is OverflowException || exception is ArgumentException))
            {
                return null;
            }
        }
    }

    public class ExecuteEventOperationParams<T> : ExecuteEventOperationParams where T : struct
    {
        public T? OldTypedValue { get; set; }

        public T? NewTypedValue { get; set; }
    }
}
