/*
 * Gives an enum value's display text from its Description attribute through reflection;
 * DocumentPattern.VATRC yields "VAT RC".
 */
using System;
using System.ComponentModel;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Helpers
{
    public static class EnumHelper
    {
        /// <summary>The [Description] text of the enum value, else its member name.</summary>
        public static string GetDescriptionFromEnumValue(Enum value)
        {
            // A value with no named member, such as (DocumentPattern)5, has no field, so its
            // ToString text ("5" here) comes back.
            var field = value.GetType().GetField(value.ToString());
            var attributes = field == null ? null : (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attributes != null && attributes.Length > 0 ? attributes[0].Description : value.ToString();
        }
    }
}
