/*
 * Unwraps Nullable<T> first, so int? counts as numeric, and rejects enums before the switch,
 * because Type.GetTypeCode reports an enum by its underlying integer code.
 */
using System;

namespace PrilaDex.Common.Controls.Helpers
{
    /// <summary>Tells whether a grid column's data type is a number (its nullable form included).</summary>
    public static class GridColumnTypeHelper
    {
        public static bool IsNumericType(Type type)
        {
            if (type == null)
                return false;
            type = Nullable.GetUnderlyingType(type) ?? type;
            // Without this check an enum such as DayOfWeek would map to TypeCode.Int32 and pass as
            // numeric.
            if (type.IsEnum)
                return false;
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return true;
                // Char, Boolean, DateTime, String and Object codes land here.
                default:
                    return false;
            }
        }
    }
}
