// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using PrilaDex.Common.Application;
using System;

namespace PrilaDex.Handel.Interfaces.DTO.AdditionalFields
{
    /// <summary>
    /// An own (additional) field of a document as the repository builds it from its definition in
    /// HM.AdditionalFields; the subclass decides the type of its Value.
    /// </summary>
    public abstract class AdditionalField
    {
        public string Label { get; set; }
        public int ClasificationDefId { get; set; }
        public Guid ClasificationDefGuid { get; set; }
        public int DimensionId { get; set; }
        public Guid DimesionGuid { get; set; }
        public string DimensionSymbol { get; set; }
        public bool IsFavorite { get; set; }
        public bool IsRequired { get; set; }
        public bool IsVisible { get; set; }
        public int Order { get; set; }
        public bool IsAdditionalFieldsAvailable { get; set; }
        public string Tooltip { get; set; }

        /// <summary>The working context of the document view the field is shown in.</summary>
        public WorkingContext WorkingContext { get; private set; }

        public virtual void Initialize(WorkingContext workingContext)
        {
            WorkingContext = workingContext;
        }

        public abstract object GetValue();

        /// <summary>Takes a stored value; null or DBNull empties the field.</summary>
        public abstract void SetValue(object value);

        protected static bool IsEmpty(object value) => value == null || value is DBNull;
    }

    /// <summary>An own field whose value is of type T (empty is null).</summary>
    public abstract class AdditionalField<T> : AdditionalField
    {
        public T Value { get; set; }

        public override object GetValue() => Value;

        public override void SetValue(object value)
        {
            Value = IsEmpty(value) ? default(T) : ConvertValue(value);
        }

        protected virtual T ConvertValue(object value)
        {
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)Convert.ChangeType(value, type);
        }
    }

    public class TextField : AdditionalField<string>
    {
        protected override string ConvertValue(object value) => value.ToString();
    }

    public class ShortField : AdditionalField<short?> { }

    public class IntField : AdditionalField<int?> { }

    public class LongField : AdditionalField<long?> { }

    public class AmountField : AdditionalField<decimal?> { }

    public class DateField : AdditionalField<DateTime?> { }

    public class BoolField : AdditionalField<bool?> { }

    public class DoubleField : AdditionalField<double?> { }
}
