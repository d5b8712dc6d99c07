/*
 * Attaches display text to enum values and reads it back. EnumHelper.GetDescription finds the
 * value's field by reflection and returns its EnumDescriptionAttribute text, or the value's name
 * if there is none. ToList pairs every value of an enum type with that text. EnumConverter lets
 * WPF bindings show the description in place of the raw value.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.ComponentModel;
using System.Reflection;
using System.Collections;

namespace PrilaDex.Manufacturing.Core.Enums
{
    /// <summary>
    /// AllowMultiple is false, so a field carries at most one description; GetDescription reads the
    /// first one found.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class EnumDescriptionAttribute : Attribute
    {
        private string description;
        public string Description
        {
            get { return description;}
        }

        public EnumDescriptionAttribute(String description)
        {
            this.description = description;
        }
    }

    public class EnumConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value returns DependencyProperty.UnsetValue, which makes the binding fall
            // back to its fallback value. A value that is not an Enum fails the cast below.
            if (value == null)
                return DependencyProperty.UnsetValue;

            return ((Enum)value).GetDescription();
        }

        /// <summary>
        /// Returns the value unchanged and does not map a description back to an enum member.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
        #endregion
    }

    public static class EnumHelper
    {
        public static string GetDescription(this Enum value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Example: a member named Open with [EnumDescription("Open order")] returns "Open
            // order". Without the attribute it returns "Open", the result of ToString.
            string description = value.ToString();
            FieldInfo fieldInfo = value.GetType().GetField(description);
            EnumDescriptionAttribute[] attributes = (EnumDescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(EnumDescriptionAttribute), false);

            if (attributes != null && attributes.Length > 0)
            {
                description = attributes[0].Description;
            }
            return description;
        }

        /// <summary>
        /// Entries are KeyValuePair&lt;Enum, string&gt; in the order Enum.GetValues returns, which
        /// is sorted by underlying value. A Type that is not an enum makes Enum.GetValues throw
        /// ArgumentException.
        /// </summary>
        public static IList ToList(this Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            ArrayList list = new ArrayList();
            Array enumValues = Enum.GetValues(type);
            foreach (Enum value in enumValues)
            {
                list.Add(new KeyValuePair<Enum, string>(value, value.GetDescription()));
            }
            return list;
        }
    }
}
