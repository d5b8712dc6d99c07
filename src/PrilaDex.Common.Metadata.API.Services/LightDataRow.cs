using System;
using System.Linq;
using System.Reflection;

namespace PrilaDex.Common.Metadata.API.Services
{
    /// <summary>
    /// The flat (row) shape of a metadata DTO: plain properties named like the DTO's fields, used for
    /// lists and grids.
    /// </summary>
    public abstract class LightDataRow
    {
        /// <summary>The 0-based position of the row in its collection; -1 for a new row (added after the last item).</summary>
        public int _Index { get; set; } = -1;

        /// <summary>Set by the code that changed the row; SetItems writes back only the rows marked so.</summary>
        public bool _Modified { get; set; }

        /// <summary>The list the row was read from or added to (a field, not a property, so that rows copy only their values).</summary>
        internal ICollectionTypeWrapper sourceList;

        /// <summary>The list the row belongs to; its Parent is the DTO holding the list.</summary>
        public ICollectionTypeWrapper _Parent
        {
            get { return sourceList; }
        }

        /// <summary>The DTO of the list item this row stands for.</summary>
        public T GetXSourceRow<T>() where T : class, IComplexTypeWrapper, new()
        {
            return sourceList?.Get<T>(_Index);
        }

        /// <summary>The field names of a derived row: its own, then those of its base row, each once.</summary>
        public static string[] MergeProps(string[] localProps, string[] baseProps)
        {
            var merged = new System.Collections.Generic.List<string>();
            foreach (var name in (localProps ?? new string[0]).Concat(baseProps ?? new string[0]))
                if (!merged.Contains(name))
                    merged.Add(name);
            return merged.ToArray();
        }

        public object GetValue(string propertyName)
        {
            var property = GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
            return property?.GetValue(this, null);
        }

        public bool SetValue(string propertyName, object value)
        {
            var property = GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
            if (property == null || !property.CanWrite)
                return false;
            property.SetValue(this, ConvertValue(value, property.PropertyType), null);
            return true;
        }

        internal static object ConvertValue(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
                return value;
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsEnum)
                return value is string s ? Enum.Parse(target, s) : Enum.ToObject(target, value);
            if (target == typeof(Guid))
                return Guid.Parse(value.ToString());
            return Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
